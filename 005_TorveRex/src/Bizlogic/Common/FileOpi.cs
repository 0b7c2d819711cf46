/*
 * Adds Copy to the engine's FileOpi: the target is made absolute so a bare file name still yields
 * a directory, that directory goes to DirectoryOpi.Exists with true, and then File.Copy runs.
 */
using System.IO;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 文件操作：Exists 即清标引擎（QingBiao.dll）的 FileOpi.Exists。
    /// </summary>
    public class FileOpi : Alvorio.ZTB.QingBiao.Common.FileOpi
    {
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
