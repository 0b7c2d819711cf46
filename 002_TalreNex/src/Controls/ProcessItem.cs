/*
 * A 600x40 row that paints its own name on the left and hosts a thin progress bar on the right,
 * updated through the write-only CurrentValue.
 */
using System.Drawing;
using System.Windows.Forms;
using DSkin.Controls;
using DSkin.DirectUI;

namespace TalreNex.Controls
{
    /// <summary>
    /// 任务列表（MutipleProcess）中的一行：左边是任务名称，右边是进度条。
    /// </summary>
    public class ProcessItem : DuiBaseControl
    {
        private DSkinProgressBar progressBar;

        public ProcessItem(string name)
        {
            Text = name;
            Size = new Size(600, 40);
            Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            ForeColor = Color.FromArgb(51, 51, 51);
            progressBar = new DSkinProgressBar();
            progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            progressBar.BackColor = Color.FromArgb(234, 242, 250);
            progressBar.ForeColor = Color.FromArgb(46, 108, 249);
            // At y 17, the 6-pixel bar spans 17 to 23, which centres it in the 40-pixel row.
            progressBar.Location = new Point(330, 17);
            progressBar.Size = new Size(260, 6);
            Controls.Add(progressBar);
        }

        /// <summary>
        /// 进度（0 到 100）。
        /// </summary>
        public int CurrentValue
        {
            set
            {
                progressBar.Value = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The text box runs from x 10 to progressBar.Left - 10. With the bar at 330 it is 310
            // pixels wide, and a longer name is cut with an ellipsis.
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(10, 0, progressBar.Left - 20, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
