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
            using (Form form = new Form { Text = "提示", ClientSize = new System.Drawing.Size(420, 150), StartPosition = FormStartPosition.CenterScreen })
            {
                form.Controls.Add(new Label { Text = msg, Dock = DockStyle.Fill });
                form.Controls.Add(new Button { Text = type == 4 ? "是" : "确定", DialogResult = type == 4 ? DialogResult.Yes : DialogResult.OK, Dock = DockStyle.Bottom });
                return form.ShowDialog();
            }
        }
    }
}
