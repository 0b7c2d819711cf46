/*
 * A dialog that shows the current BasicDB.Instance.CAModeType as one of two radio buttons and, on
 * OK, writes the chosen mode back before closing with DialogResult.OK; Cancel changes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorveRex.Bizlogic;

namespace LorroLin
{
    /// <summary>
    /// CA驱动模式窗体：选择 CA 驱动的工作方式，确定后写入 BasicDB.Instance.CAModeType，返回 OK。
    /// </summary>
    public class CAMode : TorveRex.BaseForm
    {
        private RadioButton rbCOM;
        private RadioButton rbProxy;
        private Button btnOK;
        private Button btnCancel;

        public CAMode()
        {
            InitializeComponent();
            rbCOM.Checked = BasicDB.Instance.CAModeType == BasicDB.EpCAModeType.COM;
            // Any mode other than COM selects the proxy option.
            rbProxy.Checked = !rbCOM.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The setting is changed only here, on OK.
            BasicDB.Instance.CAModeType = rbCOM.Checked ? BasicDB.EpCAModeType.COM : BasicDB.EpCAModeType.Proxy;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.rbCOM = new RadioButton();
            this.rbProxy = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.rbCOM.Location = new Point(40, 30);
            this.rbCOM.Name = "rbCOM";
            this.rbCOM.Size = new Size(300, 24);
            this.rbCOM.Text = "COM 控件模式";
            this.rbProxy.Location = new Point(40, 64);
            this.rbProxy.Name = "rbProxy";
            this.rbProxy.Size = new Size(300, 24);
            this.rbProxy.Text = "外部代理程序模式";
            this.btnOK.Location = new Point(110, 110);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 28);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(200, 110);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 28);
            this.btnCancel.Text = "取消";
            this.mainPanel.Controls.Add(this.rbCOM);
            this.mainPanel.Controls.Add(this.rbProxy);
            this.mainPanel.Controls.Add(this.btnOK);
            this.mainPanel.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(390, 200);
            this.Name = "CAMode";
            this.ShowMaxButton = false;
            this.ShowMinButton = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CA驱动模式";
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
