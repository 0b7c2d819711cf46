/*
 * Compares the file version of AlvorioCaDotNet.dll in the startup folder with the minimum stored
 * under "CheckAlvorioCaDotNet" in DetectionContext. It fails when the file version is missing or
 * lower.
 */
using System;
using MessageObject;
using System.Windows.Forms;
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// 基础控件版本号检查
    /// </summary>
    public class CheckAlvorioCaDotNetVersion:CheckBase {
        public override ChkMsg Check(object param)
        {
            string msgVer = DetectionContext.Instance.Versions["CheckAlvorioCaDotNet"].ToString();
            string fileVer = SysHelper.GetFileVersion(Application.StartupPath + "\\AlvorioCaDotNet.dll");
            // An empty file version fails before any Version is parsed. Otherwise the parts
            // compare one by one, so 1.10.0 passes a minimum of 1.9.0, and an equal version
            // passes.
            if (string.IsNullOrEmpty(fileVer) == true || new System.Version(fileVer) < new Version(msgVer))
            {
                return new ChkMsg() { rtnResut = false };
            }
            return new ChkMsg() { rtnResut = true };
        }

    }
}
