using MessageObject.Helpers;

namespace IPCCheckServer.Bizlogic
{
    /// <summary>
    /// 系统工具
    /// </summary>
    public static class SysUtils
    {
        /// <summary>
        /// Word 能否另存为 PDF
        /// </summary>
        public static bool IsWordSaveAsPdf()
        {
            return SysHelper.IsWordSaveAsPdf();
        }
    }
}
