namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 常量
    /// </summary>
    public class Constant
    {
        /// <summary>
        /// 投标文件(catalog)的文本格式版本
        /// </summary>
        public const string Version = "1.0";

        /// <summary>
        /// 清单Hash表中的键
        /// </summary>
        public class HashKey
        {
            /// <summary>
            /// PDF数据
            /// </summary>
            public const string PDFHash = "PDFHash";

            /// <summary>
            /// 工程数据
            /// </summary>
            public const string EngHash = "EngHash";
        }
    }
}
