using System.Collections.Generic;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 检测结果
    /// </summary>
    public class ChkMsg
    {
        /// <summary>
        /// 检测（或修复）是否通过
        /// </summary>
        public bool rtnResut { get; set; }

        /// <summary>
        /// 附加信息，如 "code"（错误代码）、"CheckMsgTip"（提示文字）
        /// </summary>
        public Dictionary<string, string> rtnExtends { get; set; } = new Dictionary<string, string>();
    }
}
