// 替身：Xceed Zip 的 COM 组件 XceedZipLib.XceedZipClass（外部组件，无法获得），只有 Common/Zip.cs 调用的成员。
// 解压（含密码）交给 SharpZipLib；License 不授予任何许可，也不拦任何操作。
using System;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace XceedZipLib
{
    public class XceedZipClass
    {
        public string ZipFilename { get; set; }
        /// <summary>要处理的文件（可带 * ? 通配符，多个用空格分开），空为全部</summary>
        public string FilesToProcess { get; set; }
        public string UnzipToFolder { get; set; }
        public bool ProcessSubfolders { get; set; }
        public bool PreservePaths { get; set; }
        public bool SkipIfExisting { get; set; }
        public bool SkipIfNotExisting { get; set; }
        public bool SkipIfOlderDate { get; set; }
        public bool SkipIfOlderVersion { get; set; }
        public string EncryptionPassword { get; set; }

        public bool License(string license)
        {
            return false;
        }

        /// <summary>读一遍压缩包的目录（打开时即读）：不是 zip 文件时抛出异常</summary>
        public void ListZipContents()
        {
            using (new ICSharpCode.SharpZipLib.Zip.ZipFile(ZipFilename))
            {
            }
        }

        public void Unzip()
        {
            using (ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(ZipFilename))
            {
                zip.Password = string.IsNullOrEmpty(EncryptionPassword) ? null : EncryptionPassword;
                foreach (ZipEntry entry in zip)
                {
                    if (!entry.IsFile || !Selected(entry.Name))
                    {
                        continue;
                    }
                    string target = Path.Combine(UnzipToFolder, PreservePaths ? entry.Name : Path.GetFileName(entry.Name));
                    bool exists = File.Exists(target);
                    if ((exists && SkipIfExisting) || (!exists && SkipIfNotExisting)
                        || (exists && SkipIfOlderDate && entry.DateTime < File.GetLastWriteTime(target)))
                    {
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream source = zip.GetInputStream(entry))
                    using (FileStream output = File.Create(target))
                    {
                        source.CopyTo(output);
                    }
                }
            }
        }

        private bool Selected(string entryName)
        {
            string name = Path.GetFileName(entryName);
            if (!ProcessSubfolders && name != entryName)
            {
                return false;
            }
            if (string.IsNullOrEmpty(FilesToProcess))
            {
                return true;
            }
            foreach (string mask in FilesToProcess.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pattern = "^" + Regex.Escape(mask).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                if (Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
