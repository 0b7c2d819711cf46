/*
 * Two mobile-certificate checks that inspect the client environment and always report a pass, so a
 * CheckMsgTip entry in rtnExtends is their only warning. The IE check reads the version of the
 * WebBrowser control. It warns when the major version is below 11 and chrome.exe is registered
 * under App Paths for neither the machine nor the current user. The OS check warns when
 * Environment.OSVersion reports major version 5, and also when reading the version throws.
 */
using Microsoft.Win32;
using MessageObject;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// 操作系统版本和IE版本检测
/// </summary>
namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// IE版本检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.f手机证书检测, Des_CN = "当前IE版本检测", Xh = 75, AreaFlag = "MobileCert")]
    public class CheckIEVersion_mpca : CheckBase
    {
        public override ChkMsg Check(object obj)
        {
            try
            {
                // 用完即释放：Mono 下未释放的 WebBrowser 在终结时抛出异常，使进程崩溃
                string ieversion;
                int ieMajor;
                using (WebBrowser browser = new WebBrowser())
                {
                    ieversion = browser.Version.ToString();
                    ieMajor = browser.Version.Major;
                }

                // Finding chrome.exe under either hive suppresses the warning; for example, IE 9
                // with no Chrome entry gives the tip "版本号：IE9", while IE 9 with Chrome under the
                // current user gives a plain pass.
                if (ieMajor < 11)
                {
                    string chromeExe = @"Software\Microsoft\Windows\CurrentVersion\App Paths\chrome.exe";
                    object chromeRegObjLM = Registry.LocalMachine.OpenSubKey(chromeExe);
                    object chromeRegObjCU = Registry.CurrentUser.OpenSubKey(chromeExe);
                    if (chromeRegObjLM == null && chromeRegObjCU == null)
                        return new ChkMsg { rtnResut = true, rtnExtends = new Dictionary<string, string>() { { "CheckMsgTip", "版本号：IE" + ieMajor } } };
                }
                return new ChkMsg { rtnResut = true };
            }
            catch (Exception ex)
            {
                // Any failure here, such as the WebBrowser control not being creatable, still
                // yields a pass with no tip.
                return new ChkMsg { rtnResut = true };
            }
        }
    }

    /// <summary>
    /// 操作系统版本检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.f手机证书检测, Des_CN = "操作系统版本检测", Xh = 76, AreaFlag = "MobileCert")]
    public class CheckSysVersion_mpca : CheckBase
    {
        public override ChkMsg Check(object obj)
        {
            string Win32_OS_Caption = "";
            try
            {
                OperatingSystem os = Environment.OSVersion;
                Win32_OS_Caption = os.Version.Major.ToString();
                // The major version is turned into text and compared with "5"; for example, 6 or
                // 10 pass silently, while 5 adds the end-of-support tip.
                if (Win32_OS_Caption == "" || Win32_OS_Caption == "5")
                {
                    return new ChkMsg { rtnResut = true, rtnExtends = new Dictionary<string, string>() { { "CheckMsgTip", "当前操作系统已停止更新，为减少问题，请尽快升级系统！" } } };
                }
                return new ChkMsg { rtnResut = true };
            }
            catch (Exception ex)
            {
                // An exception returns the same tip as major version 5, so the warning also
                // appears when the version cannot be read.
                return new ChkMsg { rtnResut = true, rtnExtends = new Dictionary<string, string>() { { "CheckMsgTip", "当前操作系统已停止更新，为减少问题，请尽快升级系统！" } } };
            }
        }
    }
}
