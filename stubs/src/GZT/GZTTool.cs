// 替身：GZT 环境修复工具（外部的修复程序）。它在调用线程上开一个窗口，说明本机没有这个工具，
// 关闭即返回；Started 记下被启动的次数。
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Stubs.GZT
{
    public static class GZTTool
    {
        private static int started;

        public static int Started
        {
            get { return started; }
        }

        public static void Run()
        {
            Interlocked.Increment(ref started);
            using (Form form = new Form())
            {
                form.Text = "GZT 环境修复工具";
                form.Name = "GZTTool";
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(360, 120);
                form.Controls.Add(new Label
                {
                    Dock = DockStyle.Fill,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Text = "本机没有安装 GZT 环境修复工具（替身）。"
                });
                Application.Run(form);
            }
        }
    }
}
