/*
 * Passes only when SysHelper.IsRegistered reports ncsl.dll as registered and fails otherwise; the
 * param argument is not read.
 */
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// ncsl.dll是否注册
    /// </summary>
    public class CheckNSRgeistered:CheckBase {
        public override ChkMsg Check(object param)
        {
           if( SysHelper.IsRegistered("ncsl.dll"))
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
