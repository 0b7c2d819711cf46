using System;
using MessageObject;
using System.Windows.Forms;
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// 证书控件版本检查
    /// </summary>
    public class CheckAlvorioCAVersion:CheckBase {
        /// <summary>
        /// Same rule as the base control check, applied to c.a.win32.dll and the "CheckAlvorioCA"
        /// entry.
        /// </summary>
        public override ChkMsg Check(object param)
        {
            string msgVer = DetectionContext.Instance.Versions["CheckAlvorioCA"].ToString();
            string fileVer = SysHelper.GetFileVersion(Application.StartupPath + "\\c.a.win32.dll");
            if (string.IsNullOrEmpty(fileVer) == true || new System.Version(fileVer) < new Version(msgVer))
            {
                return new ChkMsg() { rtnResut = false };
            }
            return new ChkMsg() { rtnResut = true };
        }
    }
}
