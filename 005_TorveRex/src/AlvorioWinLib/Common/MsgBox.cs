/*
 * Forwards each call unchanged to MsgBoxA, so both names show the same boxes; ShowQuestionYesNo
 * passes MsgBoxA's answer back as it is.
 */
using TorveRex.Bizlogic.Common;

namespace AlvorioWinLib.Common
{
    /// <summary>
    /// 提示框（界面库的名称），与 TorveRex.Bizlogic.Common.MsgBoxA 显示同一种 MessageForm。
    /// </summary>
    public static class MsgBox
    {
        public static void ShowInformation(string msg)
        {
            MsgBoxA.ShowInformation(msg);
        }

        public static void ShowError(string msg)
        {
            MsgBoxA.ShowError(msg);
        }

        public static bool ShowQuestionYesNo(string msg)
        {
            return MsgBoxA.ShowQuestionYesNo(msg);
        }
    }
}
