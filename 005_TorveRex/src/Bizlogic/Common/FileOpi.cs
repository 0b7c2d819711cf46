using System.IO;

namespace TorveRex.Bizlogic.Common
{
    public class FileOpi
    {
        public static bool Exists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// 复制文件，目标目录不存在时先建立。
        /// </summary>
        public void Copy(string source, string target, bool overwrite)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(target));
            DirectoryOpi.Exists(dir, true);
            File.Copy(source, target, overwrite);
        }
    }
}
