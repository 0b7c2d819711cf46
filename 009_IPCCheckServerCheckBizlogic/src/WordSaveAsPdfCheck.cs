/*
 * Detects the Word Save-as-PDF component with SysUtils.IsWordSaveAsPdf. As its repair, it runs
 * LauncherWordSaveAsPdf.exe with the /S argument through SysHelper.InstallProcess.
 */
using IPCCheckServer.Bizlogic;
using MessageObject;
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// SaveAsPdf控件检测
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测, Des_CN = "SaveAsPdf控件检测", Xh = 20)]
    public class WordSaveAsPdfCheck : CheckBase {
        public override ChkMsg Check(object state) {
            bool res = SysUtils.IsWordSaveAsPdf();
            return new ChkMsg() { rtnResut = res };
        }

        public override ChkMsg Repair(object state) {
            // The repair's pass or fail comes only from InstallProcess's boolean; Check is not run
            // again afterwards.
            bool res = SysHelper.InstallProcess("LauncherWordSaveAsPdf.exe", "/S");
            return new ChkMsg() { rtnResut = res };
        }
    }
}
