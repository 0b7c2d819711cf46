// 替身：PDF 加密模块内嵌的密码库（ns7，类 BouncyCastle）里的 MD5 摘要（PdfEncryptor 以 BlockCipher 之名调用）。
// 交给 System.Security.Cryptography.MD5。
using System.Security.Cryptography;

namespace ns7
{
    public class BlockCipher
    {
        private MD5 md5 = MD5.Create();

        /// <summary>
        /// 返回整个数组的 MD5 摘要（16 字节）。
        /// </summary>
        public byte[] Digest(byte[] data)
        {
            return md5.ComputeHash(data);
        }

        public void Initialize()
        {
            md5.Initialize();
        }
    }
}
