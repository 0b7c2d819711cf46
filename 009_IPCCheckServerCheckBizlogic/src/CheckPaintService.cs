using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 浏览器与IE控件交互服务检查
    /// </summary>
    public class CheckPaintService:CheckBase
    {
        /// <summary>
        /// Passes only while the alvorioPaintService service is started.
        /// </summary>
        public override ChkMsg Check(object param)
        {
            if (SysHelper.IsServiceStart("alvorioPaintService"))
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
