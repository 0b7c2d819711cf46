/*
 * Turns a packaged data file into a plain XML file in the temp folder and returns its path; on
 * failure it shows a message box and returns an empty string. GetXmlFromFileNew hands the file to
 * a native decrypt routine with an embedded certificate resource, then zlib-inflates the result.
 * GetXmlFromFile inflates the file directly and, unless ztbFlag is 1, checks a 128-byte trailing
 * RSA signature against SHA-1 hashes of the XML's names and of the file body, using CheckHash.
 * Both write to the same fixed path, 1.xml in the temp folder, so each call overwrites the
 * previous output.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Windows.Forms;
using Alvorio.Data;
using System.Xml;
using System.Runtime.InteropServices;
namespace Alvorio.ZTB.QingBiao.Common
{
    public class CheckHashQD
    {
        /// <summary>
        /// Selects which embedded certificate resource GetXmlFromFileNew passes to the native
        /// decryptor: Fifth uses Dog_xml and Sixth uses Dog6_xml.
        /// </summary>
        public enum EncryptGeneration {Fifth, Sixth}

        /// <summary>
        /// Marshalled with sequential layout as a 4-byte bit count followed by two inline 128-byte
        /// arrays. The arrays assigned must be exactly 128 bytes long to match SizeConst, which
        /// CheckHash ensures for a 1024-bit key.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct R_RSA_PUBLIC_KEY
        {
            public UInt32 bits;

            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 128)]
            public byte[] modulus;
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.U1, SizeConst = 128)]
            public byte[] exponent;

        }

        /// <summary>
        /// CheckHash treats a return of 0 as a matching signature and every other value as a
        /// failure.
        /// </summary>
        [DllImport("EP_WPF_ZJ_NET_32.dll", EntryPoint = "EPVerify")]
        static extern uint Verify(
            int digestAlgorithm, byte[] plain, uint plainLen, byte[] signature, uint signatureLen,
            ref R_RSA_PUBLIC_KEY publicKey
          );
        /// <summary>
        /// As called here, the arguments are the file path, an output buffer, the certificate bytes
        /// and their length, then two out lengths (compressed XML size and inflated size) and the
        /// ztbFlag. A nonzero return means failure.
        /// </summary>
        [DllImport("EP_WPF_ZJ_32.dll", EntryPoint = "func3")]
        static extern int Decrypt(string a, [MarshalAs(UnmanagedType.LPArray)] byte[] b,
        [MarshalAs(UnmanagedType.LPArray)] byte[] c, int d, ref int e, ref int f, int g);

        /// <summary>
        /// This is zlib's uncompress. It inflates the source buffer (last two arguments) into the
        /// destination, and the ref length gives the destination capacity on entry and the produced
        /// length on exit.
        /// </summary>
        [DllImport("zlib.dll")]
        static extern int uncompress([MarshalAs(UnmanagedType.LPArray)] byte[] a, ref int b, [MarshalAs(UnmanagedType.LPArray)] byte[] c, int d);
        public static string GetXmlFromFileNew(string @filePath, int ztbFlag=1, EncryptGeneration encryptGen=EncryptGeneration.Fifth)
        {
            // The output buffer is sized to the whole input file, and the check below rejects any
            // reported XML length larger than this buffer.
            byte[] DecryptedXML = new byte[GetFileData(filePath).Length];
            Stream s = null;
            if (encryptGen == EncryptGeneration.Fifth)
            { s = new MemoryStream(Alvorio.ZTB.QingBiao.Properties.Resources.Dog_xml); }
            else if (encryptGen == EncryptGeneration.Sixth)
            { s = new MemoryStream(Alvorio.ZTB.QingBiao.Properties.Resources.Dog6_xml); }
            BinaryReader bin = new BinaryReader(s);
            bin.BaseStream.Seek(0, SeekOrigin.Begin);
            // Reads the entire certificate resource; the same length is passed to Decrypt so the
            // native side knows how many bytes are valid.
            byte[] certInfo = bin.ReadBytes(int.Parse(s.Length.ToString()));
            int xmlLengthDoc = 0;
            int xmlLengthReturn = 0;
            if (Decrypt(filePath, DecryptedXML, certInfo, int.Parse(s.Length.ToString()), ref xmlLengthDoc, ref xmlLengthReturn, ztbFlag) != 0)
            {
                System.Windows.Forms.MessageBox.Show("解压错误，请联系数梦小助手!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }
            // Guards the steps below: a negative or oversized compressed length would make
            // Array.Copy throw, and a negative inflated size would fail the allocation.
            if (xmlLengthDoc < 0 || xmlLengthDoc > DecryptedXML.Length || xmlLengthReturn < 0)
            {
                System.Windows.Forms.MessageBox.Show("解压错误，请联系数梦小助手!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }
            string tempDeFilePath = Path.Combine(Path.GetTempPath(), "1.xml");
            byte[] jieyaxmldata1 = new byte[xmlLengthDoc];
            Array.Copy(DecryptedXML, 0, jieyaxmldata1, 0, xmlLengthDoc);

            // Example: if Decrypt reports 500 compressed bytes and 2000 inflated bytes, the first
            // 500 bytes of the buffer are copied out and inflated into a 2000-byte array, which is
            // written to 1.xml.
            byte[] jiemabyte = new byte[xmlLengthReturn];
            uncompress(jiemabyte, ref xmlLengthReturn, jieyaxmldata1, xmlLengthDoc);
            File.WriteAllBytes(tempDeFilePath, jiemabyte);
            bin.Close();
            bin = null;
            s.Close();
            s.Dispose();
            s = null;
            return tempDeFilePath;

        }

        /// <summary>
        /// 获取工程量清单数据文件中生成的xml文件
        /// </summary>
        /// <param name="file">工程量清单数据文件</param>
        /// <returns>1.xml的绝对路径</returns>
        public string GetXmlFromFile(string @file, int ztbFlag)
        {
            try
            {
                byte[] readbyte = GetFileData(@file);
                // The last 128 bytes are treated as the signature. A file shorter than 128 bytes
                // gives a negative array size, which throws and ends in the catch below with the
                // invalid-format message.
                byte[] body = new byte[readbyte.Length - 128];
                byte[] signature = new byte[128];
                string srcFile = @file;
                // ztbFlag 1 means the whole file is inflated as is and no signature is checked.
                // Any other flag writes the body without its signature to a temp file so that only
                // the body is inflated.
                if (ztbFlag != 1)
                {
                     Array.Copy(readbyte, 0, body, 0, readbyte.Length - 128);
                     Array.Copy(readbyte, body.Length, signature, 0, 128);
                    srcFile = Path.GetTempFileName();
                    WriteByteToFile(body, srcFile);
                }
                string tempDeFilePath = Path.Combine(Path.GetTempPath(), "1.xml");
                DelSole.DotZLibCompressor.DotZLib.Decompress(srcFile, tempDeFilePath);
                // Deletes the temp body file, but only when one was created.
                if (srcFile != @file)
                    File.Delete(srcFile);
                if (File.Exists(tempDeFilePath))
                {
                    if (ztbFlag != 1)
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.Load(tempDeFilePath);
                        // The signed text is ProductName from Tender/Package joined with
                        // ProjectNameForShort. That value comes from the ZhuangTaiMiaoShu element
                        // when ztbFlag is 2, otherwise from QingBiao. A missing Package node,
                        // ProductName attribute or child element throws, and the catch reports it.
                        XmlNode element = doc.SelectSingleNode("Tender/Package");
                        string productName = element.Attributes.GetNamedItem("ProductName").Value;
                        string OtherName = "";
                        if (ztbFlag == 2)
                            OtherName = (element.SelectNodes("ZhuangTaiMiaoShu").Item(0) as XmlElement).GetAttribute("ProjectNameForShort");
                        else
                            OtherName = (element.SelectNodes("QingBiao").Item(0) as XmlElement).GetAttribute("ProjectNameForShort");
                        // Example: each Sha1 call yields 40 lowercase hex characters, so
                        // hashBefore + fileHash is the 80-character string that CheckHash expects.
                        string hashBefore = Sha1(productName + OtherName);

                        string fileHash = Sha1(body);

                        if (CheckHash(hashBefore + fileHash, signature))
                        {
                            return tempDeFilePath;
                        }
                        else
                        {
                            MessageBox.Show("解压错误，请联系数梦小助手!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return "";
                        }
                    }
                    else
                    {
                        return tempDeFilePath;
                    }
                }
                else
                {
                    // Inflation produced no file, so an empty path is returned without a message.
                    return "";
                }
            }
            catch (Exception)
            {
                // Any exception while reading, inflating, parsing or hashing is reported as an
                // invalid file format rather than rethrown.
                MessageBox.Show("非法的标书文件格式", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return "";
            }

        }

        #region 计算Hash值

        protected static byte[] GetFileData(string fileUrl)
        {
            // The stream is opened outside the try, so a missing or locked file throws to the
            // caller; only failures while reading return null.
            FileStream fs = new FileStream(fileUrl, FileMode.Open, FileAccess.Read);
            try
            {
                byte[] buffur = new byte[fs.Length];
                fs.Read(buffur, 0, (int)fs.Length);

                return buffur;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }
        }

        /// <summary>
        /// FileMode.Create replaces any existing file. Any write error returns false instead of
        /// throwing, and the stream is closed in either case.
        /// </summary>
        public static bool WriteByteToFile(byte[] pReadByte, string fileName)
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(fileName, FileMode.Create);
                fs.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the string and returns 40 lowercase hex digits, two per byte
        /// via "x2".
        /// </summary>
        public static string Sha1(string str)
        {
            byte[] utf8 = Encoding.UTF8.GetBytes(str);
            byte[] cryPB = SHA1.Create().ComputeHash(utf8);

            StringBuilder sb = new StringBuilder();
            foreach (byte b in cryPB)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>
        /// Same hex formatting as the string overload, applied to raw bytes such as the file body.
        /// </summary>
        protected static string Sha1(byte[] fileInfo)
        {
            byte[] cryPB = SHA1.Create().ComputeHash(fileInfo);

            StringBuilder sb = new StringBuilder();
            foreach (byte b in cryPB)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        #endregion

        public static bool CheckHash(string hash, byte[] outBuff)
        {
            // The hash string must encode to at least 80 bytes. Two 40-character hex digests do,
            // since each hex digit is one byte in the default encoding.
            byte[] bufHash = Encoding.Default.GetBytes(hash);
            byte[] inbytes = new byte[81];
            inbytes[0] = 0;
            for (int i = 1; i <= 80; i++)
            {
                inbytes[i] = bufHash[i - 1];
            }

            System.IO.MemoryStream s = new System.IO.MemoryStream(Alvorio.ZTB.QingBiao.Properties.Resources.PublicKey);
            System.IO.BinaryReader bin = new System.IO.BinaryReader(s);
            bin.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
            // The resource must hold at least 256 bytes: bytes 0–127 become the modulus and bytes
            // 128–255 the exponent.
            byte[] pubStr = new byte[bin.BaseStream.Length - 1 + 1];
            pubStr = bin.ReadBytes(int.Parse(bin.BaseStream.Length.ToString()));
            bin.Close();
            s.Close();
            s.Dispose();

            R_RSA_PUBLIC_KEY m_Pub;
            m_Pub.bits = 1024;
            m_Pub.modulus = new byte[128];
            m_Pub.exponent = new byte[128];

            for (int i = 0; i <= 127; i++)
            {
                m_Pub.modulus[i] = pubStr[i];
            }
            for (int i = 128; i <= 255; i++)
            {
                m_Pub.exponent[i - 128] = pubStr[i];
            }
           
            // Shifts the 80 hash bytes from positions 1–80 down to 0–79, so the first 80 bytes of
            // inbytes equal the hash string's bytes. Only those 80 bytes are passed to Verify.
            for (int i = 1; i <= 80; i++)
            {
                inbytes[i - 1] = inbytes[i];
            }

          
            // The plain length is fixed at 80 and the signature length at 128, matching the sizes
            // built above and the bytes cut from the file tail.
            UInt32 status = Verify(
                   26,
                    inbytes,
                    80,
                   outBuff,
                   128,
                   ref m_Pub
                   );

            // Any nonzero status counts as a failed verification.
            if (status == 0 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
