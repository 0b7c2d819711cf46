/*
 * Takes a file that wraps a password-protected zip archive between 256 bytes of leading and 256
 * bytes of trailing padding, and extracts the single entry "zip.txt" from it. FileDecode strips
 * the padding, writes the archive into tempPath as temp.zip, then passes it to UnZipFile.
 * UnZipFile runs the Xceed component and extracts that one entry into the same folder.
 */
using System;
using System.IO;
using XceedZipLib;

namespace Alvorio.ZTB.QingBiao.Common
{
    public class Zip
    {
        /// <summary>
        /// 压缩解密
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string FileDecode(string filePath,string tempPath)
        {
            // The input must be at least 512 bytes long, or the array length goes negative and the
            // allocation throws. For example, a 10,000-byte file gives 9,488 bytes, copied from
            // offsets 256 to 9,743.
            byte[] bufuFileRead = File.ReadAllBytes(@filePath);
            byte[] buffCodeReadRand = new byte[bufuFileRead.Length - 256-256];
            Array.Copy(bufuFileRead,256, buffCodeReadRand, 0, buffCodeReadRand.Length);
            String path = tempPath;
            File.WriteAllBytes(path + @"\temp.zip", buffCodeReadRand);
            // Removes any zip.txt left by an earlier call, so the returned path cannot point at
            // stale content if extraction produces nothing.
            File.Delete(path + @"\zip.txt");
            UnZipFile(path + @"\temp.zip", path, "zip.txt", "alvorio");
            path += @"\zip.txt";
            return path;
        }

        //压缩解密
        public static void UnZipFile(string ZipFile, string PathTo, string FileName, string password)
        {
            XceedZipClass xceedZip1 = new XceedZipClass();
            xceedZip1.License("XCEED-LICENSE-KEY-PLACEHOLDER");
            xceedZip1.ZipFilename = ZipFile;
            xceedZip1.FilesToProcess = "";
            xceedZip1.ListZipContents();
            xceedZip1.UnzipToFolder = PathTo;

            xceedZip1.FilesToProcess = FileName;
            xceedZip1.ProcessSubfolders = false;
            xceedZip1.PreservePaths = false;
            xceedZip1.SkipIfExisting = false;
            xceedZip1.SkipIfExisting = false;
            xceedZip1.SkipIfNotExisting = false;
            xceedZip1.SkipIfOlderDate = false;
            xceedZip1.SkipIfOlderVersion = false;
            xceedZip1.EncryptionPassword = password;
            xceedZip1.Unzip();
        }
    }
}
