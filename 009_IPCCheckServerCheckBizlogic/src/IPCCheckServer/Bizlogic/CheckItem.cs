using IPCCheckServer.CheckBizlogic;

namespace IPCCheckServer.Bizlogic
{
    /// <summary>
    /// 一个检测项：类名、分组、说明、序号，检测与修复的处理方法，以及结果
    /// </summary>
    public class CheckItem
    {
        /// <summary>
        /// 检测项类名
        /// </summary>
        public string Name { get; set; }

        public CheckGroup GName { get; set; }

        public string Des_CN { get; set; }

        public int Xh { get; set; }

        public DoHandler DoCheck { get; set; }

        public DoHandler DoRepair { get; set; }

        /// <summary>
        /// 检测结果；未检测时为 null
        /// </summary>
        public ChkMsg Result { get; set; }

        /// <summary>
        /// 修复结果；未修复时为 null
        /// </summary>
        public ChkMsg RepairResult { get; set; }
    }
}
