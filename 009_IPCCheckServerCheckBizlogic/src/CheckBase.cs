namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// 检测项基类：每个检测项实现 Check，能修复的检测项再重写 Repair
    /// </summary>
    public abstract class CheckBase : ICheck
    {
        /// <summary>
        /// 检测
        /// </summary>
        public abstract ChkMsg Check(object param);

        /// <summary>
        /// 修复；没有修复办法的检测项报告未修复
        /// </summary>
        public virtual ChkMsg Repair(object param)
        {
            return new ChkMsg() { rtnResut = false };
        }
    }
}
