// 替身：PDF 加密模块内嵌密码库（ns7）的 AES 分组引擎：AesEngine 为无填充的 CBC（各次调用之间保持链），
// AesKeyEngine 为 ECB。分组运算交给 System.Security.Cryptography.Aes。
using System.Security.Cryptography;

namespace ns7
{
    public class AesKeyEngine
    {
        private ICryptoTransform transform;

        public void Init(bool forEncryption, byte[] key)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.None;
            aes.Key = key;
            transform = forEncryption ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        /// <summary>
        /// 处理一个 16 字节的分组，返回处理的字节数。
        /// </summary>
        public int ProcessBlock(byte[] input, int inOff, byte[] output, int outOff)
        {
            return transform.TransformBlock(input, inOff, 16, output, outOff);
        }
    }

    public class AesEngine
    {
        private readonly AesKeyEngine engine = new AesKeyEngine();
        private bool forEncryption;
        private byte[] chain = new byte[16];

        public void Init(bool forEncryption, byte[] iv, byte[] key)
        {
            this.forEncryption = forEncryption;
            System.Array.Copy(iv, chain, 16);
            engine.Init(forEncryption, key);
        }

        public int ProcessBlock(byte[] input, int inOff, byte[] output, int outOff)
        {
            byte[] block = new byte[16];
            if (forEncryption)
            {
                for (int i = 0; i < 16; i++)
                {
                    block[i] = (byte)(input[inOff + i] ^ chain[i]);
                }
                engine.ProcessBlock(block, 0, output, outOff);
                System.Array.Copy(output, outOff, chain, 0, 16);
            }
            else
            {
                System.Array.Copy(input, inOff, block, 0, 16);
                engine.ProcessBlock(block, 0, output, outOff);
                for (int i = 0; i < 16; i++)
                {
                    output[outOff + i] ^= chain[i];
                }
                chain = block;
            }
            return 16;
        }
    }
}
