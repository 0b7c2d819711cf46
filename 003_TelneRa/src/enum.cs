namespace TelneRa
{
    /// <summary>
    /// Explicit numeric values suggest these may be stored or passed as integers; renumbering could
    /// break existing uses.
    /// </summary>
    public enum RunMode
    {
        /// <summary>
        /// 自动模式
        /// </summary>
        automation = 0,
        /// <summary>
        /// 正常模式
        /// </summary>
        normal = 1,
        /// <summary>
        /// 自动修复模式
        /// </summary>
        autorepair = 2
    }

    public enum CurrentStatus
    {
        展示更新历史 = 0,
        更新中 = 1
    }

    /// <summary>
    /// Selects how files are checksummed.
    /// </summary>
    public enum EncryptMode
    {
        MD5 = 0,
        Hash = 1
    }
}
