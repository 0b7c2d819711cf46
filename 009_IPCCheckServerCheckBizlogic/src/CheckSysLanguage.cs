/*
 * Checks, for some signature check types only, that the current user's International settings pair
 * the zh-CN locale name with the expected Locale value, and rewrites Locale when it differs. Every
 * path, including exceptions, reports a pass. The only visible difference is the reboot tip in
 * rtnExtends that is returned after a rewrite.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using MessageObject;

/// <summary>
/// 计算机系统语言检测
/// </summary>
namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 计算机系统语言检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测, Des_CN = "计算机系统语言检测", Xh = 28)]
    public class CheckSysLanguage : CheckBase
    {
        /// <summary>
        /// 计算机系统语言检测
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public override ChkMsg Check(object param)
        {
            // Only these three SignatureCheckType values run the registry check; any other value
            // passes at once without touching the registry.
            if (DetectionContext.Instance.SignatureCheckType != "9" &&
                DetectionContext.Instance.SignatureCheckType != "28" &&
                DetectionContext.Instance.SignatureCheckType != "38")
            {
                return new ChkMsg { rtnResut = true };
            }

            try
            {
                // The key is opened writable so that SetValue below can rewrite Locale.
                RegistryKey RegObj = Registry.CurrentUser.OpenSubKey(@"Control Panel\International", true);
                if (RegObj == null)
                {
                    // A freshly created key holds no values, so GetValue returns null and ToString
                    // throws, which the catch turns into a pass.
                    RegObj = Registry.CurrentUser.CreateSubKey(@"Control Panel\International");
                }
                if (RegObj.GetValue("LocaleName").ToString() == "zh-CN")
                {
                    if (RegObj.GetValue("Locale").ToString() == "00000804")
                        return new ChkMsg { rtnResut = true };
                    else
                    {
                        // Locale is corrected in place and the check still passes; the tip is the
                        // only signal that a change was made.
                        RegObj.SetValue("Locale", "00000804");
                        return new ChkMsg { rtnResut = true, rtnExtends = new Dictionary<string, string>() { { "CheckMsgTip", "#检测到系统异常，若当前环境无法签章，请重启电脑后重试。" } } };
                    }
                }
                else
                    return new ChkMsg { rtnResut = true };
            }
            catch (Exception ex)
            {
                return new ChkMsg { rtnResut = true };
            }
        }
    }
}
