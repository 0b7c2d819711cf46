namespace GarteRel
{
    /// <summary>
    /// 公共定义：进度事件的委托。
    /// </summary>
    public static class Functions
    {
        /// <summary>
        /// 进度事件：步骤说明、消息、最大值、当前进度。
        /// </summary>
        public delegate void ProcessHandler(string stepinfo, string msg, int maxvalue, int precent);
    }
}
