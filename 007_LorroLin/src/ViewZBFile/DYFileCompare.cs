/*
 * Imports an answer file into the open project. RunModule checks for a project, asks for the file,
 * unpacks it into a fresh folder under FileTemp and shows this form modally. The Load handler,
 * which subclasses override, fills tbfilelst with one row per change and binds it to the grid. The
 * user ticks rows, and btnImport_Click writes the ticked changes and the answer file itself into
 * the project. When the dialog ends, the form is disposed and the temporary folder deleted.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;
using TorveRex.UI;

namespace LorroLin.ViewZBFile
{
    /// <summary>
    /// 导入答疑文件：选择答疑文件（dyFileInfo），由地区版本的 DYFileCompare_Load 把它与当前的招标文件对比，
    /// 列出各文件的变化（tbfilelst：FileCatalog、RealName、DisplayType、ChangeDesc、NeedChange），并显示答疑的说明文件；
    /// 导入时把勾选的变化写入项目文件，答疑文件记为又一次导入。
    /// </summary>
    public class DYFileCompare : TorveRex.BaseForm, IRunner
    {
        /// <summary>
        /// Exists only during one RunModule call; its TmpPath is deleted afterwards.
        /// </summary>
        protected ZBFileInfo dyFileInfo;
        /// <summary>
        /// Needs the columns FileCatalog, RealName, DisplayType, ChangeDesc and NeedChange;
        /// NeedChange is read by comparing its text with "True".
        /// </summary>
        protected DataTable tbfilelst;
        protected DataGridView dataGridView1;
        protected FileShowCtl fileShowCtl1;
        private Button btnImport;
        private Button btnCancel;

        public DYFileCompare()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选择答疑文件并显示对比；窗口关闭后删去解开的文件。
        /// </summary>
        public void RunModule(params object[] parameters)
        {
            // TBContext must already be set, as frmMain.RunModule does before calling here.
            if (TBContext.ProjectFileInfo.CurrentProject == null)
            {
                MsgBoxA.ShowWarning("请先新建或打开项目文件！");
                return;
            }
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "选择答疑文件";
            // Accepts names ending in FileFilter followed by CF or CS; for example a FileFilter of
            // X gives "*XCF;*XCS".
            ofd.Filter = "答疑文件、资审澄清文件|*" + TBContext.BasicDB.FileFilter + "CF;*" + TBContext.BasicDB.FileFilter + "CS";
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // A new Guid folder for each run keeps separate runs from sharing files.
            dyFileInfo = ZBFileInfo.CreateInstance(TBContext.Area, Application.StartupPath + "\\FileTemp\\" + Guid.NewGuid().ToString());
            try
            {
                // If InitFormFile throws, finally still disposes the form and removes the folder.
                dyFileInfo.InitFormFile(ofd.FileName);
                ShowDialog();
            }
            finally
            {
                // The form is disposed once the dialog ends, so each instance serves one run only.
                Dispose();
                // The folder may not exist when unpacking failed early.
                if (Directory.Exists(dyFileInfo.TmpPath))
                {
                    Directory.Delete(dyFileInfo.TmpPath, true);
                }
            }
        }

        /// <summary>
        /// Empty here; an override must fill tbfilelst and the grid, or there is nothing to import.
        /// </summary>
        protected virtual void DYFileCompare_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 对比结果加一行。
        /// </summary>
        protected void AddValueToDT(DataTable dt, object fileCatalog, object realName, object displayType, string changeDesc, bool needChange)
        {
            // A bool stored in a string column reads back as "True" or "False", which matches the
            // checks that compare with "True".
            DataRow row = dt.NewRow();
            row["FileCatalog"] = fileCatalog;
            row["RealName"] = realName;
            row["DisplayType"] = displayType;
            row["ChangeDesc"] = changeDesc;
            row["NeedChange"] = needChange;
            dt.Rows.Add(row);
        }

        /// <summary>
        /// 导入勾选的变化：删除的节点从项目中删去，其余换成答疑文件中的内容；答疑文件本身（招标信息、PBZB.xml、
        /// 包中的文件）记为第 max(ZBDYTimes)+1 次导入。
        /// </summary>
        protected virtual void btnImport_Click(object sender, EventArgs e)
        {
            // Commits a checkbox edit still in progress, so the last click counts.
            dataGridView1.EndEdit();
            ProjectFileInfo projectFileInfo = TBContext.ProjectFileInfo;
            // Numbers this import one above the highest so far; for example, a previous maximum of
            // 2 gives 3.
            int times = projectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles") + 1;
            DataView dyFiles = dyFileInfo.GetTBFileTender();
            DataView dyOthers = dyFileInfo.GetTBFileTenderOther();
            foreach (DataRow row in tbfilelst.Rows)
            {
                // The string comparison works whether NeedChange holds a bool or the text "True".
                if (row["NeedChange"].ToString() != "True")
                {
                    continue;
                }
                string catalog = row["FileCatalog"].ToString();
                string name = row["RealName"].ToString();
                string displayType = row["DisplayType"].ToString();
                if (row["ChangeDesc"].ToString() == "删除")
                {
                    projectFileInfo.DeleteTBFile(catalog, name);
                    continue;
                }
                // Single quotes are doubled for the RowFilter literals; for example O'Neil becomes
                // 'O''Neil'.
                dyFiles.RowFilter = "RealName='" + name.Replace("'", "''") + "' and FileCatalog='" + catalog.Replace("'", "''") + "' and DisplayType='" + displayType.Replace("'", "''") + "'";
                dyOthers.RowFilter = "RealName='" + name.Replace("'", "''") + "'";
                // A tender file matching name, catalog and type is preferred. Otherwise another
                // file matched by name alone is used, with an empty IsNeedQianZhang. A row that
                // matches neither saves nothing.
                if (dyFiles.Count > 0)
                {
                    projectFileInfo.SaveTBFile(catalog, name, displayType, dyFiles[0]["IsNeedQianZhang"].ToString(), (byte[])dyFiles[0]["BinFile"], times);
                }
                else if (dyOthers.Count > 0)
                {
                    projectFileInfo.SaveTBFile(catalog, name, displayType, "", (byte[])dyOthers[0]["BinFile"], times);
                }
            }
            // Runs after the loop and uses the same import number as every file saved in it.
            projectFileInfo.SaveZBFile(dyFileInfo, times);
            MsgBoxA.ShowInformation("答疑文件导入成功！");
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// “导入”列不绑定（Mono 的勾选列只认 bool 型的列，而 NeedChange 存的是 "True"/"False"），由 NeedChange 填写，勾选时写回。
        /// </summary>
        private void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Cells[3] is the unbound "导入" checkbox column.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                row.Cells[3].Value = ((DataRowView)row.DataBoundItem)["NeedChange"].ToString() == "True";
            }
        }

        /// <summary>
        /// The dirty-state handler in InitializeComponent commits each click at once, so this runs
        /// on every tick rather than only when focus leaves the cell.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex below 0 is the header row.
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                ((DataRowView)dataGridView1.Rows[e.RowIndex].DataBoundItem)["NeedChange"] = true.Equals(dataGridView1.Rows[e.RowIndex].Cells[3].Value);
            }
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.fileShowCtl1 = new FileShowCtl();
            this.btnImport = new Button();
            this.btnCancel = new Button();
            Panel pnlBottom = new Panel();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "FileCatalog", HeaderText = "目录", Name = "colCatalog", ReadOnly = true, Width = 70 });
            this.dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "RealName", HeaderText = "文件名称", Name = "colName", ReadOnly = true, Width = 170 });
            this.dataGridView1.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "ChangeDesc", HeaderText = "变化", Name = "colChange", ReadOnly = true, Width = 60 });
            this.dataGridView1.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "导入", Name = "colNeedChange", Width = 50 });
            this.dataGridView1.Dock = DockStyle.Left;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Width = 360;
            this.dataGridView1.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.dataGridView1_DataBindingComplete);
            this.dataGridView1.CellValueChanged += new DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CurrentCellDirtyStateChanged += delegate { this.dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit); };
            this.fileShowCtl1.Dock = DockStyle.Fill;
            this.fileShowCtl1.Name = "fileShowCtl1";
            this.btnImport.Location = new Point(620, 8);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(120, 30);
            this.btnImport.Text = "导入所选变化";
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(750, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(85, 30);
            this.btnCancel.Text = "取消";
            pnlBottom.Controls.Add(this.btnImport);
            pnlBottom.Controls.Add(this.btnCancel);
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Height = 46;
            this.mainPanel.Controls.Add(this.fileShowCtl1);
            this.mainPanel.Controls.Add(this.dataGridView1);
            this.mainPanel.Controls.Add(pnlBottom);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(860, 600);
            this.Name = "DYFileCompare";
            this.ShowMinButton = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "答疑文件对比";
            this.Load += new EventHandler(this.DYFileCompare_Load);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
