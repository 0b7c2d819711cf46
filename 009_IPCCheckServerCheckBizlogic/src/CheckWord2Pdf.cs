/*
 * Passes when SysHelper.IsWordSaveAsPdf returns true and fails otherwise, ignoring the param
 * argument.
 */
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    public class CheckWord2Pdf:CheckBase {
        public override ChkMsg Check(object param)
        {
            if (SysHelper.IsWordSaveAsPdf())
            {
                return new ChkMsg() { rtnResut = true };
            }
            return new ChkMsg() { rtnResut = false };
        }
    }
}
