namespace Alvorio.ZTB.QingBiao.DQImplementation._197
{
    /// <summary>
    /// 地区类型
    /// </summary>
    public class BankProJectType
    {
        /// <summary>
        /// 淄博地区
        /// </summary>
        public const string DQZiBo = "DQZiBo";
        /// <summary>
        /// 淄博东乾智博地区
        /// </summary>
        public const string DQZhiBoNew = "DQZhiBoNew";
        /// <summary>
        /// 日照
        /// </summary>
        public const string DQRiZhao = "DQRiZhao";
    }
}
