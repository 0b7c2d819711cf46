/*
 * Plain settable data for one progress event, with no checks: nothing keeps Value between Minimum
 * and Maximum. SowType has Percent as its only member, which is also the default value of
 * ShowType.
 */
using System;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 进度事件的参数：TBContext.FireInitProcessBar / FireDoProcess / FireProcessEnd 发出，主窗口用进度窗体显示。
    /// </summary>
    public class ProcessEventArgs : EventArgs
    {
        /// <summary>
        /// 进度的显示方式。
        /// </summary>
        public enum SowType
        {
            Percent,
        }

        public string Title { get; set; }
        public string Message { get; set; }
        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public int Value { get; set; }
        public SowType ShowType { get; set; }
        public bool IsShowCloseBox { get; set; }
    }
}
