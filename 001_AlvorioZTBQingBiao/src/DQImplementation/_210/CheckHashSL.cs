/*
 * Turns protected list files into readable XML at QDTemp.xml in the system temp folder. One path
 * decrypts with the native func3 routine and an embedded key, then inflates the result with zlib.
 * The other path treats the file as zlib data followed by a 128-byte RSA signature. It
 * decompresses the data and, unless ztbFlag is 1, checks SHA-1 digests against that signature
 * through the native EPVerify. Both paths write the same temp name, so each call replaces earlier
 * output; failures show a message box and return an empty string.
 */
using Alvorio.ZTB.QingBiao.Properties;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._210
{
    /// <summary>
    /// 水利清单文件的解密与签名校验
    /// </summary>
    public class CheckHashSL
    {
        private const string MessageCaption = "提示";
        private const string VerifyFailedMessage = "清单文件校验失败！";
        private const string ReadFailedMessage = "清单文件读取失败！";
        private const string TempXmlName = "QDTemp.xml";
        private const string HexFormat = "x2";

        [DllImport("EP_WPF_ZJ_NET_32.dll", EntryPoint = "EPVerify")]
        private static extern uint Verify(int digestAlgorithm, byte[] plain, uint plainLen, byte[] signature, uint signatureLen, ref R_RSA_PUBLIC_KEY publicKey);

        [DllImport("EP_WPF_ZJ_32.dll", EntryPoint = "func3")]
        private static extern int Decrypt(string filePath, [MarshalAs(UnmanagedType.LPArray)] byte[] outBuffer, [MarshalAs(UnmanagedType.LPArray)] byte[] keyData, int keyLength, ref int outLength, ref int rawLength, int ztbFlag);

        [DllImport("zlib.dll", EntryPoint = "uncompress")]
        private static extern int uncompress([MarshalAs(UnmanagedType.LPArray)] byte[] dest, ref int destLen, [MarshalAs(UnmanagedType.LPArray)] byte[] source, int sourceLen);

        /// <summary>
        /// 解密清单文件并解压到临时文件
        /// </summary>
        public static string GetXmlFromFileNew(string filePath, int ztbFlag = 1)
        {
            return DecryptToTempFile(filePath, ztbFlag, Resources.Dog_xml);
        }

        /// <summary>
        /// 解密清单文件并解压到临时文件（新版密钥）
        /// </summary>
        public string GetXmlFromFileNew6(string filePath, int ztbFlag = 1)
        {
            return DecryptToTempFile(filePath, ztbFlag, Resources.Dog6_xml);
        }

        private static string DecryptToTempFile(string filePath, int ztbFlag, byte[] keyResource)
        {
            // The output buffer is as large as the encrypted file. Open errors from GetFileData
            // are not caught here and reach the caller.
            byte[] outBuffer = new byte[GetFileData(filePath).Length];
            Stream keyStream = new MemoryStream(keyResource);
            BinaryReader keyReader = new BinaryReader(keyStream);
            keyReader.BaseStream.Seek(0L, SeekOrigin.Begin);
            // The whole key resource is passed as key data.
            int keyLength = (int)keyStream.Length;
            byte[] keyData = keyReader.ReadBytes(keyLength);

            int outLength = 0;
            int rawLength = 0;
            // A non-zero return counts as failure. On success, outLength holds the compressed byte
            // count and rawLength the inflated size.
            if (Decrypt(filePath, outBuffer, keyData, keyLength, ref outLength, ref rawLength, ztbFlag) != 0)
            {
                MessageBox.Show(VerifyFailedMessage, MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }

            string tempFile = Path.Combine(Path.GetTempPath(), TempXmlName);
            byte[] compressed = new byte[outLength];
            // Only the first outLength bytes of the larger buffer are compressed data.
            Array.Copy(outBuffer, 0, compressed, 0, outLength);
            byte[] raw = new byte[rawLength];
            // rawLength goes in as the destination capacity and zlib updates it to the bytes
            // written.
            uncompress(raw, ref rawLength, compressed, outLength);
            File.WriteAllBytes(tempFile, raw);

            keyReader.Close();
            keyStream.Close();
            keyStream.Dispose();
            return tempFile;
        }

        /// <summary>
        /// 解压清单文件，ztbFlag不为1时校验文件末尾的签名
        /// </summary>
        public string GetXmlFromFile(string file, int ztbFlag)
        {
            try
            {
                byte[] fileData = GetFileData(file);
                // Arrays are sized for a 128-byte trailer even when ztbFlag is 1. A file under 128
                // bytes makes the size negative, and the read-failure catch handles it.
                byte[] body = new byte[fileData.Length - 128];
                byte[] signature = new byte[128];
                if (ztbFlag != 1)
                {
                    Array.Copy(fileData, 0, body, 0, fileData.Length - 128);
                    Array.Copy(fileData, body.Length, signature, 0, 128);
                    // The source file on disk is rewritten with the body before decompression, and
                    // WriteByteToFile's result is not checked.
                    WriteByteToFile(body, file);
                }

                string tempFile = Path.Combine(Path.GetTempPath(), TempXmlName);
                DelSole.DotZLibCompressor.DotZLib.Decompress(file, tempFile);
                if (!File.Exists(tempFile))
                {
                    return "";
                }
                // Flag 1 skips signature checking and returns the decompressed file.
                if (ztbFlag == 1)
                {
                    return tempFile;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(tempFile);
                XmlNode root = doc.SelectSingleNode("//Root");
                string rootValue = root.Attributes.GetNamedItem("Guid").Value;
                string nodeValue;
                // Flag 2 uses the TBInfo value and other flags use ZBInfo, each from the first
                // matching element.
                if (ztbFlag == 2)
                {
                    nodeValue = (root.SelectNodes("//TBInfo").Item(0) as XmlElement).GetAttribute("Value");
                }
                else
                {
                    nodeValue = (root.SelectNodes("//ZBInfo").Item(0) as XmlElement).GetAttribute("Value");
                }

                // Each SHA-1 digest is 20 bytes, i.e. 40 hex characters, so this builds the
                // 80-character text CheckHash verifies. The first digest covers Guid plus the info
                // value as UTF-8, the second the body bytes.
                string hash = Sha1(rootValue + nodeValue) + Sha1(body);
                if (CheckHash(hash, signature))
                {
                    return tempFile;
                }
                MessageBox.Show(VerifyFailedMessage, MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }
            catch (Exception)
            {
                MessageBox.Show(ReadFailedMessage, MessageCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }
        }

        protected static byte[] GetFileData(string fileUrl)
        {
            FileStream stream = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
            try
            {
                // One Read call takes the whole file. The constructor sits outside the try, so a
                // missing file throws instead of returning null.
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, (int)stream.Length);
                return data;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                stream.Close();
            }
        }

        public static bool WriteByteToFile(byte[] pReadByte, string fileName)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(fileName, FileMode.OpenOrCreate);
                stream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                // False only if opening or writing throws; the stream is closed either way.
                return false;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return true;
        }

        protected static string Sha1(string str)
        {
            return Sha1(Encoding.UTF8.GetBytes(str));
        }

        protected static string Sha1(byte[] fileInfo)
        {
            byte[] hash = SHA1.Create().ComputeHash(fileInfo);
            StringBuilder builder = new StringBuilder();
            foreach (byte b in hash)
            {
                // "x2" gives two lowercase hex digits per byte, so 0x0A becomes "0a".
                builder.Append(b.ToString(HexFormat));
            }
            return builder.ToString();
        }

        public static bool CheckHash(string hash, byte[] outBuff)
        {
            byte[] hashBytes = Encoding.Default.GetBytes(hash);
            byte[] plain = new byte[80];
            // Array.Copy needs at least 80 bytes, which the 80 hex characters from GetXmlFromFile
            // supply.
            Array.Copy(hashBytes, 0, plain, 0, 80);

            byte[] keyData;
            using (MemoryStream keyStream = new MemoryStream(Resources.PublicKey))
            using (BinaryReader keyReader = new BinaryReader(keyStream))
            {
                keyReader.BaseStream.Seek(0L, SeekOrigin.Begin);
                keyData = keyReader.ReadBytes((int)keyReader.BaseStream.Length);
            }

            R_RSA_PUBLIC_KEY publicKey;
            publicKey.bits = 1024u;
            publicKey.modulus = new byte[128];
            publicKey.exponent = new byte[128];
            // The key resource holds a 128-byte modulus followed by a 128-byte exponent; 1024 bits
            // matches that modulus size.
            Array.Copy(keyData, 0, publicKey.modulus, 0, 128);
            Array.Copy(keyData, 128, publicKey.exponent, 0, 128);

            // The native verifier reports a valid signature by returning zero.
            return Verify(26, plain, 80u, outBuff, 128u, ref publicKey) == 0u;
        }

        /// <summary>
        /// Mirrors the native key layout: a 32-bit bit count, then two inline 128-byte arrays. Both
        /// arrays must hold 128 bytes before the call.
        /// </summary>
        public struct R_RSA_PUBLIC_KEY
        {
            public uint bits;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] modulus;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public byte[] exponent;
        }
    }
}
