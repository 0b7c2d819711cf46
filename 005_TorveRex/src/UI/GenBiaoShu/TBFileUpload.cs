/*
 * Lists the project's tender-file nodes that already have a PDF and previews the one selected.
 * ShowLoad sets the hint from the overridable GetLableInfo and binds the list to a query on
 * ProjectFileInfo. Selecting a row asks ProjectFileInfo for that node's PDF path, by name and
 * catalog, and shows it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace TorveRex.UI.GenBiaoShu
{
    /// <summary>
    /// 上传投标文件页面的基类：左边列出已生成 PDF 的投标文件节点，右边预览所选的一个，预览上方是 GetLableInfo() 的提示。
    /// </summary>
    public class TBFileUpload : BaseForm
    {
        private Label lblInfo;
        private ListBox lstFiles;
        private FileShowCtl fileShowCtl1;

        public TBFileUpload()
        {
            this.lblInfo = new Label();
            this.lstFiles = new ListBox();
            this.fileShowCtl1 = new FileShowCtl();
            this.ClientSize = new Size(900, 640);
            this.lblInfo.Dock = DockStyle.Top;
            this.lblInfo.ForeColor = Color.Firebrick;
            this.lblInfo.Height = 30;
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.TextAlign = ContentAlignment.MiddleLeft;
            this.lstFiles.Dock = DockStyle.Left;
            this.lstFiles.DisplayMember = "RealName";
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Width = 220;
            this.lstFiles.SelectedIndexChanged += new EventHandler(this.lstFiles_SelectedIndexChanged);
            this.fileShowCtl1.Dock = DockStyle.Fill;
            this.fileShowCtl1.Name = "fileShowCtl1";
            this.mainPanel.Controls.Add(this.fileShowCtl1);
            this.mainPanel.Controls.Add(this.lblInfo);
            // lstFiles is added last, so it is docked first and spans the full height on the left;
            // the label then sits above the preview only.
            this.mainPanel.Controls.Add(this.lstFiles);
        }

        /// <summary>
        /// 预览上方的提示。
        /// </summary>
        protected virtual string GetLableInfo()
        {
            return "";
        }

        public override void ShowLoad()
        {
            this.lblInfo.Text = GetLableInfo();
            // Only nodes with FileType '0' and a stored PDF, in catalog order and then by ID; the
            // list displays the RealName column.
            this.lstFiles.DataSource = TBContext.ProjectFileInfo.ExecuteDataView("select RealName, FileCatalog from TBFiles where FileType='0' and PDFFile is not null order by FileCatalog, ID");
        }

        private void lstFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items are DataRowView because the source is a DataView; this is null when nothing is
            // selected.
            DataRowView row = this.lstFiles.SelectedItem as DataRowView;
            if (row != null)
            {
                this.fileShowCtl1.ShowFile(TBContext.ProjectFileInfo.GetPDFFile(row["RealName"].ToString(), row["FileCatalog"].ToString()), false);
            }
        }
    }
}
