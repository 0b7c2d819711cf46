// 替身：PDF 加密模块内嵌密码库的带填充缓冲分组密码（CBC-AES + PKCS#7，Decryptor 以 CipherEngine 之名调用）。
// 按缓冲分组密码的约定：更新时总留下最后一个分组，结束（method_5）时加填充或去填充。
namespace Pdf.Security
{
    public class CipherEngine
    {
        private const int BlockSize = 16;
        private readonly ns7.AesEngine engine = new ns7.AesEngine();
        private readonly byte[] buffer = new byte[BlockSize];
        private int bufferOffset;
        private bool forEncryption;

        /// <summary>
        /// 初始化：方向、初始向量与密钥。
        /// </summary>
        public void method_0(bool forEncryption, byte[] iv, byte[] key)
        {
            this.forEncryption = forEncryption;
            this.bufferOffset = 0;
            engine.Init(forEncryption, iv, key);
        }

        /// <summary>
        /// 再送入 length 字节并结束时输出的总长度。
        /// </summary>
        public int method_1(int length)
        {
            int total = length + bufferOffset;
            int leftOver = total % BlockSize;
            if (leftOver == 0)
            {
                return forEncryption ? total + BlockSize : total;
            }
            return total - leftOver + BlockSize;
        }

        /// <summary>
        /// 送入 length 字节时 method_4 输出的长度（最后一个分组留到结束时）。
        /// </summary>
        public int method_2(int length)
        {
            int total = length + bufferOffset;
            int leftOver = total % BlockSize;
            if (leftOver == 0)
            {
                return System.Math.Max(0, total - BlockSize);
            }
            return total - leftOver;
        }

        public int method_4(byte[] input, int inOff, int length, byte[] output, int outOff)
        {
            int written = 0;
            int gap = BlockSize - bufferOffset;
            if (length > gap)
            {
                System.Array.Copy(input, inOff, buffer, bufferOffset, gap);
                written += engine.ProcessBlock(buffer, 0, output, outOff);
                bufferOffset = 0;
                length -= gap;
                inOff += gap;
                while (length > BlockSize)
                {
                    written += engine.ProcessBlock(input, inOff, output, outOff + written);
                    length -= BlockSize;
                    inOff += BlockSize;
                }
            }
            System.Array.Copy(input, inOff, buffer, bufferOffset, length);
            bufferOffset += length;
            return written;
        }

        public int method_5(byte[] output, int outOff)
        {
            int written = 0;
            if (forEncryption)
            {
                if (bufferOffset == BlockSize)
                {
                    written = engine.ProcessBlock(buffer, 0, output, outOff);
                    bufferOffset = 0;
                }
                byte pad = (byte)(BlockSize - bufferOffset);
                for (int i = bufferOffset; i < BlockSize; i++)
                {
                    buffer[i] = pad;
                }
                written += engine.ProcessBlock(buffer, 0, output, outOff + written);
            }
            else
            {
                if (bufferOffset != BlockSize)
                {
                    throw new System.Security.Cryptography.CryptographicException("last block incomplete in decryption");
                }
                byte[] block = new byte[BlockSize];
                engine.ProcessBlock(buffer, 0, block, 0);
                int pad = block[BlockSize - 1];
                if (pad < 1 || pad > BlockSize)
                {
                    throw new System.Security.Cryptography.CryptographicException("pad block corrupted");
                }
                written = BlockSize - pad;
                System.Array.Copy(block, 0, output, outOff, written);
            }
            bufferOffset = 0;
            return written;
        }
    }
}
