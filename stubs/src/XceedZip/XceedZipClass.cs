// 替身：Xceed Zip 的 COM 组件 XceedZipLib.XceedZipClass（外部组件，无法获得），只有 Common/Zip.cs 调用的成员。
// 组件要许可：License 不授予任何许可（没有密钥），未获许可的组件 ListZipContents、Unzip 都拒绝（抛出异常）。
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
            throw NotLicensed();
        }

        public void Unzip()
        {
            throw NotLicensed();
        }

        private static Exception NotLicensed()
        {
            return new InvalidOperationException("Xceed Zip 组件未获许可 (the component is not licensed)");
        }
    }
}
