using System;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 标记检测项：分组、中文说明、序号，以及所属区域（为空时为通用检测项）
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CheckMethodAttribute : Attribute
    {
        /// <summary>
        /// 分组
        /// </summary>
        public CheckGroup GName { get; set; }

        /// <summary>
        /// 中文说明
        /// </summary>
        public string Des_CN { get; set; }

        /// <summary>
        /// 组内序号
        /// </summary>
        public int Xh { get; set; }

        /// <summary>
        /// 区域标志，如 "MobileCert"；为空时所有区域都检测
        /// </summary>
        public string AreaFlag { get; set; }
    }
}
