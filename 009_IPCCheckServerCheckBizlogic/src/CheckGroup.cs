namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// Member names carry letter prefixes a, b, e, f, h, so sorting by name keeps suggested repairs
    /// first, then certificate, control, mobile-certificate and system checks.
    /// </summary>
    public enum CheckGroup
    {
        /// <summary>
        /// 检测到异常处理方案
        /// </summary>
        a建议修复项,
        /// <summary>
        /// 证书检测
        /// </summary>
        b证书检测,
        /// <summary>
        /// 控件检测
        /// </summary>
        e控件检测,
        /// <summary>
        /// 手机证书检测
        /// </summary>
        f手机证书检测,
        /// <summary>
        /// 系统检测
        /// </summary>
        h系统检测,
    }
}
