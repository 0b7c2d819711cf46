/*
 * A login dialog that checks the account against BasicDB.HuiYuanIP and, on success, stores the
 * returned unit name in TBDW before closing with OK. On failure it shows the error and stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorveRex.Bizlogic.Common;

namespace LorroLin
{
    /// <summary>
    /// 会员登录：用电子投标系统（BasicDB.HuiYuanIP）的会员账号登录，取得会员的单位名称（TBDW），返回 OK。
    /// </summary>
    public class InputHYLoginID : TorveRex.BaseForm
    {
        private TextBox txtLoginID;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;

        public InputHYLoginID()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 登录成功后的单位名称。
        /// </summary>
        public string TBDW { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the account is trimmed and required; the password is sent as typed, even when
            // empty.
            if (txtLoginID.Text.Trim().Length == 0)
            {
                MsgBoxA.ShowWarning("请输入会员账号！");
                return;
            }
            string error;
            string dwName = Stubs.HuiYuan.HuiYuanLogin.Login(TBContext.BasicDB.HuiYuanIP, txtLoginID.Text.Trim(), txtPassword.Text, out error);
            // A null or empty name counts as failure, and error is shown as the message.
            if (string.IsNullOrEmpty(dwName))
            {
                MsgBoxA.ShowWarning(error);
                return;
            }
            // TBDW is set only on success, so callers should read it only after DialogResult.OK.
            TBDW = dwName;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.txtLoginID = new TextBox();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.mainPanel.Controls.Add(new Label { Location = new Point(20, 28), Size = new Size(80, 24), Text = "会员账号：", TextAlign = ContentAlignment.MiddleRight });
            this.mainPanel.Controls.Add(new Label { Location = new Point(20, 68), Size = new Size(80, 24), Text = "密码：", TextAlign = ContentAlignment.MiddleRight });
            this.txtLoginID.Location = new Point(100, 28);
            this.txtLoginID.Name = "txtLoginID";
            this.txtLoginID.Size = new Size(220, 24);
            this.txtPassword.Location = new Point(100, 68);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(220, 24);
            this.btnOK.Location = new Point(140, 116);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(85, 30);
            this.btnOK.Text = "登录";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(235, 116);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 30);
            this.btnCancel.Text = "取消";
            this.mainPanel.Controls.Add(this.txtLoginID);
            this.mainPanel.Controls.Add(this.txtPassword);
            this.mainPanel.Controls.Add(this.btnOK);
            this.mainPanel.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 200);
            this.Name = "InputHYLoginID";
            this.ShowMaxButton = false;
            this.ShowMinButton = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "会员登录";
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
