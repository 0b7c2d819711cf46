/*
 * Extracts a whole zip archive into a folder with SharpZipLib's FastZip, using a password only
 * when one is given.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// Zip解压
    /// </summary>
    public class ZipFile
    {
        /// <summary>
        /// 解压zip文件到目录
        /// </summary>
        /// <param name="zipFilePath">zip文件</param>
        /// <param name="unZipDir">解压目录(不存在时创建)</param>
        /// <param name="password">密码，为空时不用密码</param>
        public void UnZipFile(string zipFilePath, string unZipDir, string password = "")
        {
            // CreateDirectory does nothing when the folder already exists, so extraction into an
            // existing folder goes ahead.
            Directory.CreateDirectory(unZipDir);
            FastZip fastZip = new FastZip();
            // With a null or empty password, FastZip is left without one.
            if (!string.IsNullOrEmpty(password))
            {
                fastZip.Password = password;
            }
            fastZip.ExtractZip(zipFilePath, unZipDir, null);
        }
    }
}
