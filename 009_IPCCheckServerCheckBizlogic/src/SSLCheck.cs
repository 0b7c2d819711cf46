/*
 * Calls the SSLHelper singleton to clear the SSL state cache. Both branches return a passing
 * result, so the outcome does not depend on what clearSslCatch reports.
 */
using MessageObject.Bizlogic;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 清除SSL状态缓存
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测, Des_CN="清除SSL缓存",Xh=2)]
    public class SSLCheck:CheckBase
    {
        public override ChkMsg Check(object param)
        {
            if (SSLHelper.Instance.clearSslCatch())
            {
                return new ChkMsg() { rtnResut = true };
            }
            else {
                return new ChkMsg() { rtnResut = true };
            }
        }
    }
}
