/*
 * Fails when RegHelper.regIslocked reports the registry as locked and passes otherwise. res starts
 * true, so only that call can turn it false.
 */
using MessageObject.Bizlogic;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 解除注册表锁定
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测,Des_CN="解除注册表锁定",Xh=1)]
    public class RegCheck:CheckBase
    {
        public override ChkMsg Check(object param)
        {
            bool res = true;
            if (RegHelper.regIslocked())
            {
                res = false;
            }
            return new ChkMsg() { rtnResut = res };
           
        }
    }
}
