using System.IO;

namespace TorveRex.Bizlogic.Common
{
    public static class DirectoryOpi
    {
        /// <summary>
        /// 目录是否存在；create 为 true 时不存在就建立，并返回 true。
        /// </summary>
        public static bool Exists(string path, bool create)
        {
            if (Directory.Exists(path))
            {
                return true;
            }
            if (create)
            {
                Directory.CreateDirectory(path);
                return true;
            }
            return false;
        }
    }
}
