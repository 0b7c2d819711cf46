/*
 * Passes only when SysHelper.IsRegedAccdb returns true and fails otherwise; the param argument is
 * not read.
 */
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// 是否注册为可信机器
    /// </summary>
    public class CheckAccess:CheckBase {        
        public override ChkMsg Check(object param)
        {
            if (SysHelper.IsRegedAccdb())
            {
                return new ChkMsg() { rtnResut = true };
            }
            return new ChkMsg() { rtnResut = false };

        }       
    }
}
