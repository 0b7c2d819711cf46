/*
 * Writes per-user Internet Explorer settings. InitActiveX sets the trusted sites zone values and
 * returns the open PreApproved key; the caller passes that key to SetActiveX once per control and
 * disposes it.
 */
using Microsoft.Win32;

namespace MessageObject.Bizlogic
{
    /// <summary>
    /// IE 安全级别：可信站点区域允许 ActiveX 控件，并预先批准指定的控件
    /// </summary>
    public static class IESafeSet
    {
        private const string Zones = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Zones\2";
        private const string PreApproved = @"Software\Microsoft\Windows\CurrentVersion\Ext\PreApproved";

        /// <summary>
        /// 可信站点区域（2）启用 ActiveX 的各项设置（0 为启用），返回可写的预先批准控件键
        /// </summary>
        public static RegistryKey InitActiveX()
        {
            using (RegistryKey zone = Registry.CurrentUser.CreateSubKey(Zones))
            {
                // 1001 下载已签名控件，1004 下载未签名控件，1200 运行控件，1201 初始化未标记为安全的控件，1405 对标记为安全的控件执行脚本
                foreach (string action in new[] { "1001", "1004", "1200", "1201", "1405" })
                {
                    // CreateSubKey opens the key if it already exists, so existing values are
                    // overwritten with DWORD 0.
                    zone.SetValue(action, 0, RegistryValueKind.DWord);
                }
            }
            return Registry.CurrentUser.CreateSubKey(PreApproved);
        }

        /// <summary>
        /// 预先批准一个控件
        /// </summary>
        public static void SetActiveX(RegistryKey preApproved, string clsid)
        {
            // Braces are added here, so clsid is passed without them. The empty subkey is closed
            // at once because nothing is written into it.
            preApproved.CreateSubKey("{" + clsid + "}").Close();
        }
    }
}
