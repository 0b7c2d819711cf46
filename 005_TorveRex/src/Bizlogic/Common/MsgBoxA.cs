/*
 * Each public method passes its text and a type code to Show, which displays a
 * TalreNex.MessageForm modally and disposes of it when the dialog closes. ShowQuestionYesNo
 * returns true only for DialogResult.Yes, so any other way of closing the box counts as No.
 */
using System.Windows.Forms;

namespace TorveRex.Bizlogic.Common
{
    /// <summary>
    /// 提示框：用 TalreNex.MessageForm 显示（类型 1 错误，2 警告，3 信息，4 是/否）。
    /// </summary>
    public static class MsgBoxA
    {
        public static void ShowInformation(string msg)
        {
            Show(msg, 3);
        }

        public static void ShowError(string msg)
        {
            Show(msg, 1);
        }

        public static void ShowWarning(string msg)
        {
            Show(msg, 2);
        }

        public static bool ShowQuestionYesNo(string msg)
        {
            return Show(msg, 4) == DialogResult.Yes;
        }

        private static DialogResult Show(string msg, int type)
        {
            using (TalreNex.MessageForm form = new TalreNex.MessageForm(msg, type))
            {
                return form.ShowDialog();
            }
        }
    }
}
