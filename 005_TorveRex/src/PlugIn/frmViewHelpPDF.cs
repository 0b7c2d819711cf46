/*
 * Shows one PDF read-only in a FileShowCtl beneath two top-docked hint labels. The caller sets
 * FilePath, optionally IsCopyNew, and may hide the public labels before showing the form. Loading
 * waits for OnShown, so a missing file is reported once the window is visible, and the window then
 * closes itself.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorveRex.Bizlogic.Common;
using TorveRex.UI;

namespace TorveRex.PlugIn
{
    /// <summary>
    /// 查看 PDF 文件（帮助、说明）的窗口：FilePath 的各页显示在文件显示控件中；IsCopyNew 为 true 时显示它在临时目录中的副本，
    /// 原文件不被占用。提示（lblPrompt）和 CA 帮助说明（lblCAhelp）由打开窗口的一方决定是否显示。
    /// </summary>
    public class frmViewHelpPDF : BaseForm
    {
        /// <summary>
        /// Public so that the opener can hide them or change their text.
        /// </summary>
        public Label lblPrompt;
        public Label lblCAhelp;
        private FileShowCtl fileShowCtl1;

        public string FilePath { get; set; }
        public bool IsCopyNew { get; set; }

        public frmViewHelpPDF()
        {
            this.lblPrompt = new Label();
            this.lblCAhelp = new Label();
            this.fileShowCtl1 = new FileShowCtl();
            this.ClientSize = new Size(860, 700);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.lblPrompt.Dock = DockStyle.Top;
            this.lblPrompt.Height = 24;
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Text = "提示：请阅读以下文件，拖动滚动条查看全部页面。";
            this.lblCAhelp.Dock = DockStyle.Top;
            this.lblCAhelp.Height = 24;
            this.lblCAhelp.Name = "lblCAhelp";
            this.lblCAhelp.Text = "CA 证书的问题请查看“帮助 → CA证书问题与解答”。";
            this.fileShowCtl1.Dock = DockStyle.Fill;
            this.fileShowCtl1.Name = "fileShowCtl1";
            // The Fill viewer is added first and the labels after it. WinForms docks the
            // last-added control first, so lblPrompt is topmost, lblCAhelp sits below it, and the
            // viewer takes the remaining space.
            this.mainPanel.Controls.Add(this.fileShowCtl1);
            this.mainPanel.Controls.Add(this.lblCAhelp);
            this.mainPanel.Controls.Add(this.lblPrompt);
        }

        /// <summary>
        /// 窗口显示后载入文件；文件不存在时提示并关闭窗口。
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (!FileOpi.Exists(FilePath))
            {
                MsgBoxA.ShowWarning("没有找到文件：" + FilePath);
                Close();
                return;
            }
            string path = FilePath;
            if (IsCopyNew)
            {
                // A new GUID name in the user's temp folder cannot clash with earlier copies; the
                // original extension is kept.
                path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(FilePath));
                File.Copy(FilePath, path);
            }
            // false means the file is opened for viewing, not for signing.
            this.fileShowCtl1.ShowFile(path, false);
        }
    }
}
