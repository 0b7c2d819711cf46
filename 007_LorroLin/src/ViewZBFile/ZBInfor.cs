/*
 * Shows a read-only two-column grid docked in the base form's main panel. Load calls the virtual
 * ZBInfor_Load, which does nothing here, so rows come only from an override.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorroLin.ViewZBFile
{
    /// <summary>
    /// 招标基本信息页面：dgvList 的两列显示 Name（项目）和 Content（内容），行由地区版本的 ZBInfor_Load 填写。
    /// </summary>
    public class ZBInfor : TorveRex.BaseForm
    {
        protected DataGridView dgvList;

        public ZBInfor()
        {
            InitializeComponent();
        }

        public virtual void ZBInfor_Load(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.dgvList = new DataGridView();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.dgvList.AllowUserToAddRows = false;
            this.dgvList.AllowUserToDeleteRows = false;
            this.dgvList.BackgroundColor = Color.White;
            this.dgvList.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "项目", Name = "colName", Width = 180 });
            this.dgvList.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Content", HeaderText = "内容", Name = "colContent", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            this.dgvList.Dock = DockStyle.Fill;
            this.dgvList.Name = "dgvList";
            this.dgvList.ReadOnly = true;
            this.dgvList.RowHeadersVisible = false;
            this.mainPanel.Controls.Add(this.dgvList);
            this.ClientSize = new Size(800, 500);
            this.Name = "ZBInfor";
            this.Text = "招标基本信息";
            this.Load += new EventHandler(this.ZBInfor_Load);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
