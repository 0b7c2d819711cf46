/*
 * A modal dialog that builds a project file from a bid document. Choosing a file reads it into a
 * fresh temporary folder, fills the section list, and suggests a project path. The unit name comes
 * from the context or a CA certificate. btnNew_Click uses the m_ZBFileInfo left by the file
 * choice, so a file must be chosen first. It then opens and fills the project, stores the unit
 * name, removes the temporary folder and closes with OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;

namespace LorroLin
{
    /// <summary>
    /// 新建项目文件：选择招标文件（有多个标段时再选标段）和项目文件的位置，读取投标单位名称，
    /// 由招标文件建立项目文件并打开它，返回 OK。
    /// </summary>
    [TBUI("M_NewFile")]
    public class frmNew : TorveRex.BaseForm, IRunner
    {
        private TextBox txtZBFile;
        private Button btnZBFile;
        private ComboBox cmbBiaoDuan;
        private TextBox txtPrjFile;
        private Button btnPrjFile;
        protected TextBox txtDWName;
        private Button btnReadCA;
        private Button btnNew;
        private Button btnCancel;
        /// <summary>
        /// Null until a file reads without error; a failed read returns early and keeps the earlier
        /// file and path.
        /// </summary>
        private ZBFileInfo m_ZBFileInfo;

        public frmNew()
        {
            InitializeComponent();
        }

        public void RunModule(params object[] parameters)
        {
            // The parameters are ignored; ShowDialog blocks until DialogResult is set or Cancel is
            // pressed.
            ShowDialog();
        }

        protected virtual void frmNew_Load(object sender, EventArgs e)
        {
            txtDWName.Text = TBContext.TBDW;
        }

        /// <summary>
        /// 选择招标文件：读出其中的标段，项目文件默认放在招标文件旁边。不是有效的招标文件时提示。
        /// </summary>
        private void btnZBFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "选择招标文件";
            ofd.Filter = "招标文件、资格审查文件|*" + TBContext.BasicDB.FileFilter + "ZF;*" + TBContext.BasicDB.FileFilter + "ZS";
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // Each read gets its own FileTemp subfolder named by a new GUID, so repeated choices
            // do not share a folder.
            ZBFileInfo zbFileInfo = ZBFileInfo.CreateInstance(TBContext.Area, Application.StartupPath + "\\FileTemp\\" + Guid.NewGuid().ToString());
            try
            {
                zbFileInfo.InitFormFile(ofd.FileName);
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("读取招标文件出错：" + ofd.FileName, ex);
                MsgBoxA.ShowError(ex.Message);
                return;
            }
            m_ZBFileInfo = zbFileInfo;
            txtZBFile.Text = ofd.FileName;
            cmbBiaoDuan.Items.Clear();
            // String.Split always returns at least one element, so a value with no '★' gives one
            // item and index 0 is always valid.
            cmbBiaoDuan.Items.AddRange(zbFileInfo.BiaoDuanBM.Split('★'));
            cmbBiaoDuan.SelectedIndex = 0;
            // A path already typed or chosen is kept. ChangeExtension puts a dot before FileFilter
            // + "XM" and replaces the ZF or ZS extension.
            if (txtPrjFile.Text.Length == 0)
            {
                txtPrjFile.Text = Path.ChangeExtension(ofd.FileName, TBContext.BasicDB.FileFilter + "XM");
            }
        }

        private void btnPrjFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "项目文件保存为";
            sfd.Filter = ProjectFileInfo.GetFilter();
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                txtPrjFile.Text = sfd.FileName;
            }
        }

        /// <summary>
        /// 由 CA 证书读取投标单位名称。
        /// </summary>
        protected virtual void btnReadCA_Click(object sender, EventArgs e)
        {
            // An empty or null name means no usable certificate was read, and the current text is
            // left as it is.
            string dwName = TBContext.ZtbCaExternalProxy.GetCertInfo(StringTable.NativeLoader.DecryptString(2082), null).CertUnitName;
            if (string.IsNullOrEmpty(dwName))
            {
                MsgBoxA.ShowWarning("未能从CA证书读取单位名称，请插入CA锁后重试！");
                return;
            }
            txtDWName.Text = dwName;
        }

        /// <summary>
        /// 解开所选标段，新建项目文件并存入招标文件，记下投标单位，然后关闭窗口。
        /// </summary>
        protected virtual void btnNew_Click(object sender, EventArgs e)
        {
            if (m_ZBFileInfo == null)
            {
                MsgBoxA.ShowWarning("请选择招标文件！");
                return;
            }
            if (txtPrjFile.Text.Trim().Length == 0)
            {
                MsgBoxA.ShowWarning("请选择项目文件的保存位置！");
                return;
            }
            if (txtDWName.Text.Trim().Length == 0)
            {
                MsgBoxA.ShowWarning("请填写投标单位名称！");
                return;
            }
            // The checks run in this order, and the first one that fails returns with the dialog
            // still open. Answering No to the overwrite question also keeps the dialog open.
            if (File.Exists(txtPrjFile.Text) && !MsgBoxA.ShowQuestionYesNo("项目文件已存在，是否覆盖？"))
            {
                return;
            }
            // This is set before SeparateZBFile so that call sees the chosen section.
            m_ZBFileInfo.MultIndex = cmbBiaoDuan.SelectedIndex;
            m_ZBFileInfo.SeparateZBFile();
            // The project is opened at the path before NewProject and SaveProjectExInfor, which
            // both write through TBContext.ProjectFileInfo.
            TBContext.ProjectFileInfo.OpenProject(txtPrjFile.Text.Trim(), true);
            TBContext.ProjectFileInfo.NewProject(m_ZBFileInfo);
            TBContext.TBDW = txtDWName.Text.Trim();
            TBContext.ProjectFileInfo.SaveProjectExInfor("TBDW", TBContext.TBDW);
            // This recursively removes the temporary folder made for this read, after the project
            // no longer needs it.
            Directory.Delete(m_ZBFileInfo.TmpPath, true);
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.txtZBFile = new TextBox();
            this.btnZBFile = new Button();
            this.cmbBiaoDuan = new ComboBox();
            this.txtPrjFile = new TextBox();
            this.btnPrjFile = new Button();
            this.txtDWName = new TextBox();
            this.btnReadCA = new Button();
            this.btnNew = new Button();
            this.btnCancel = new Button();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            string[] labels = { "招标文件：", "标段：", "项目文件：", "投标单位：" };
            for (int i = 0; i < labels.Length; i++)
            {
                this.mainPanel.Controls.Add(new Label { Location = new Point(20, 24 + i * 40), Size = new Size(80, 24), Text = labels[i], TextAlign = ContentAlignment.MiddleRight });
            }
            this.txtZBFile.Location = new Point(100, 24);
            this.txtZBFile.Name = "txtZBFile";
            this.txtZBFile.ReadOnly = true;
            this.txtZBFile.Size = new Size(300, 24);
            this.btnZBFile.Location = new Point(410, 22);
            this.btnZBFile.Name = "btnZBFile";
            this.btnZBFile.Size = new Size(90, 28);
            this.btnZBFile.Text = "选择...";
            this.btnZBFile.Click += new EventHandler(this.btnZBFile_Click);
            this.cmbBiaoDuan.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBiaoDuan.Location = new Point(100, 64);
            this.cmbBiaoDuan.Name = "cmbBiaoDuan";
            this.cmbBiaoDuan.Size = new Size(300, 24);
            this.txtPrjFile.Location = new Point(100, 104);
            this.txtPrjFile.Name = "txtPrjFile";
            this.txtPrjFile.Size = new Size(300, 24);
            this.btnPrjFile.Location = new Point(410, 102);
            this.btnPrjFile.Name = "btnPrjFile";
            this.btnPrjFile.Size = new Size(90, 28);
            this.btnPrjFile.Text = "另存为...";
            this.btnPrjFile.Click += new EventHandler(this.btnPrjFile_Click);
            this.txtDWName.Location = new Point(100, 144);
            this.txtDWName.Name = "txtDWName";
            this.txtDWName.Size = new Size(300, 24);
            this.btnReadCA.Location = new Point(410, 142);
            this.btnReadCA.Name = "btnReadCA";
            this.btnReadCA.Size = new Size(90, 28);
            this.btnReadCA.Text = "读取单位名称";
            this.btnReadCA.Click += new EventHandler(this.btnReadCA_Click);
            this.btnNew.Location = new Point(320, 196);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new Size(85, 30);
            this.btnNew.Text = "新建";
            this.btnNew.Click += new EventHandler(this.btnNew_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(415, 196);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 30);
            this.btnCancel.Text = "取消";
            this.mainPanel.Controls.Add(this.txtZBFile);
            this.mainPanel.Controls.Add(this.btnZBFile);
            this.mainPanel.Controls.Add(this.cmbBiaoDuan);
            this.mainPanel.Controls.Add(this.txtPrjFile);
            this.mainPanel.Controls.Add(this.btnPrjFile);
            this.mainPanel.Controls.Add(this.txtDWName);
            this.mainPanel.Controls.Add(this.btnReadCA);
            this.mainPanel.Controls.Add(this.btnNew);
            this.mainPanel.Controls.Add(this.btnCancel);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(530, 280);
            this.Name = "frmNew";
            this.ShowMaxButton = false;
            this.ShowMinButton = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "新建项目文件";
            this.Load += new EventHandler(this.frmNew_Load);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
