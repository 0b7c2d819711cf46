// 替身：Xceed Zip 的 COM 组件 XceedZipLib.XceedZipClass（外部组件，无法获得）。
// 目前只到编译层面：Unzip() 报告未实现，解压由后续替身补上。
using System;

namespace XceedZipLib
{
    public class XceedZipClass
    {
        public string ZipFilename { get; set; }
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

        public void ListZipContents()
        {
            throw new NotSupportedException("XceedZipClass stand-in: ListZipContents is not implemented yet");
        }

        public void Unzip()
        {
            throw new NotSupportedException("XceedZipClass stand-in: Unzip is not implemented yet");
        }
    }
}
