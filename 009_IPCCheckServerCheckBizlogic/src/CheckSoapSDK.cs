/*
 * Passes when SysHelper.IsSoapSDK returns true and fails otherwise; the param argument is not
 * read.
 */
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// SaopSDK检查
    /// </summary>
    public class CheckSoapSDK:CheckBase {
        public override ChkMsg Check(object param) {
            if (SysHelper.IsSoapSDK())
            {
                return new ChkMsg() { rtnResut = true };
            }
            else
            {
                return new ChkMsg() { rtnResut = false };
            }
        }       
    }
}
