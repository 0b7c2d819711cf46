/*
 * Null-tolerant file checks and deletes: a null or empty path counts as missing, so Delete(null)
 * does nothing.
 */
using System.IO;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 文件操作
    /// </summary>
    public class FileOpi
    {
        /// <summary>
        /// 文件是否存在
        /// </summary>
        public static bool Exists(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
        }

        /// <summary>
        /// 删除文件(不存在时不做处理)
        /// </summary>
        public static void Delete(string filePath)
        {
            if (Exists(filePath))
            {
                // Clears the read-only and other attributes so that File.Delete does not fail on a
                // read-only file.
                File.SetAttributes(filePath, FileAttributes.Normal);
                File.Delete(filePath);
            }
        }
    }
}
