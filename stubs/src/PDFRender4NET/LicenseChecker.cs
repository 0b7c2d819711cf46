// 替身：PDF 引擎的授权校验 LicenseChecker（PDFFile.SerialNumber 调用）。
// 授权文件与校验服务都不可得，故总是拒绝：PDFFile 保持未授权模式（每页绘制水印）。
namespace ah
{
    public static class LicenseChecker
    {
        /// <summary>
        /// 判断序列号是否授权桌面版使用；替身总是返回 false。
        /// </summary>
        public static bool IsDesktop(string serialNumber, string licenseResource, string keyResource)
        {
            return false;
        }
    }
}
