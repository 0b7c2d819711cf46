/*
 * Calls TimeHelper.SetDateTimeFormat on every run and returns its boolean result as pass or fail;
 * the param argument is not read.
 */
using MessageObject.Bizlogic;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 计算机区域时间格式设置
    /// </summary>
    [CheckMethod(GName = CheckGroup.h系统检测, Des_CN = "计算机时间格式检测", Xh = 3)]
    public class TimeCheck : CheckBase
    {
        public override ChkMsg Check(object param)
        {
            if (TimeHelper.SetDateTimeFormat())
            {
                return new ChkMsg() { rtnResut = true };
            }
            else {
                return new ChkMsg() { rtnResut = false };
            }
        }
    }
}
