/*
 * Static helpers over System.IO that check, create and empty directories.
 */
using System.IO;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 目录操作
    /// </summary>
    public class DirectoryOpi
    {
        /// <summary>
        /// 目录是否存在
        /// </summary>
        /// <param name="dirPath">目录</param>
        /// <param name="create">不存在时是否创建</param>
        /// <returns>调用前目录是否存在</returns>
        public static bool Exists(string dirPath, bool create = false)
        {
            if (Directory.Exists(dirPath))
            {
                return true;
            }
            if (create)
            {
                Directory.CreateDirectory(dirPath);
            }
            // This line is also reached right after the folder is created, so false means the
            // folder did not exist before this call, even though it exists now.
            return false;
        }

        /// <summary>
        /// 清空目录
        /// </summary>
        /// <param name="dirPath">目录</param>
        /// <param name="deleteSelf">是否连目录本身一起删除</param>
        public static void TruncateDirPath(string dirPath, bool deleteSelf = false)
        {
            if (!Directory.Exists(dirPath))
            {
                return;
            }
            DirectoryInfo dir = new DirectoryInfo(dirPath);
            foreach (FileInfo file in dir.GetFiles())
            {
                // Resetting the attributes first lets read-only or hidden files be deleted,
                // because FileInfo.Delete throws on a read-only file.
                file.Attributes = FileAttributes.Normal;
                file.Delete();
            }
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                // Subfolders are emptied and then removed, while the top folder survives unless
                // deleteSelf is true.
                TruncateDirPath(sub.FullName, true);
            }
            if (deleteSelf)
            {
                dir.Delete(true);
            }
        }
    }
}
