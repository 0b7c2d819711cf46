using log4net;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 全局对象
    /// </summary>
    public class Golobal
    {
        /// <summary>
        /// 清标日志
        /// </summary>
        public static readonly ILog Log = LogManager.GetLogger("QingBiao");
    }
}
