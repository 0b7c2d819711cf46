/*
 * A WinForms paging bar that tracks page size, current page, record total and page count, and lets
 * the user move between pages or change the page size. Every navigation action updates CurrentPage
 * or PageSize and then calls Bind. Bind raises EventPaging so the owner can reload its data, then
 * clamps the current page and refreshes the labels and button states. Setting TotalCount
 * recomputes PageCount from the current PageSize, which is why PageSize must be set before
 * TotalCount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace LorroLin
{
    /// <summary>
    /// 使用时注意的序列：ChoosePage→PageSize→CurrentPage→TotalCount→PageCount
    /// </summary>
    public class Pager : UserControl
    {
        /// <summary>
        /// 翻页事件的声明，通过此事件通知用户控件的使用者，换页后重新读取数据
        /// </summary>
        public event EventPagingHandler EventPaging;
        bool _choosePage = true;
        /// <summary>
        /// Rows per page; -1 stands for showing every record on one page.
        /// </summary>
        int _pageSize = 20;
        int _currentPage = 1;
        int _totalCount = 0;
        int _pageCount;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private TextBox txtBoxCurPage;
        private Label btnY;
        private Label label2;
        private ComboBox comboPageSize;
        private Label label3;
        private Label lblTotalCount;
        private Label label5;
        private Label lblPageCount;
        private Label label7;
        private Label label4;
        private Label btnFirst;
        private Label btnLast;
        private Label btnNext;
        private Label btnPrev;

        public Pager()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 是否显示选择页面大小控件
        /// </summary>
        public bool ChoosePage
        {
            get { return _choosePage; }
            set
            {
                // This only hides the size selector; setting true later does not show it again.
                if (!value)
                {
                    label2.Visible = comboPageSize.Visible = false;
                }
                _choosePage = value;
            }
        }
        /// <summary>
        /// 每页显示的行数
        /// </summary>
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                // Positive sizes are mirrored into the combo box, and -1 is kept without touching
                // the combo text. Zero or any other negative value falls back to 20.
                if (value > 0)
                {
                    _pageSize = value;
                    comboPageSize.Text = _pageSize.ToString();
                }
                else if (value == -1)
                {
                    _pageSize = -1;
                }
                else
                {
                    _pageSize = 20;     //默认的值
                    comboPageSize.Text = _pageSize.ToString();
                }
            }
        }
        /// <summary>
        /// 当前的页数
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                // Zero or a negative value becomes 1, so stepping back from page 1 stays on page
                // 1.
                if (value > 0)
                {
                    _currentPage = value;
                }
                else
                {
                    _currentPage = 1;//最小的页数
                }
            }
        }
        /// <summary>
        /// 记录总数
        /// </summary>
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }
            set
            {
                if (value >= 0)
                {
                    _totalCount = value;
                }
                else
                {
                    _totalCount = 0;        //最小的总数
                }
                lblTotalCount.Text = _totalCount.ToString();

                // PageCount is derived from the PageSize already set, so a later PageSize change
                // is not reflected here until TotalCount is set again.
                CalculatePageCount();
            }
        }
        /// <summary>
        /// 总共有多少页
        /// </summary>
        public int PageCount
        {
            get 
            {
                return _pageCount;
            }
            set
            {
                if (value >= 0)
                {
                    _pageCount = value;
                }
                else
                {
                    _pageCount = 0;
                }
                lblPageCount.Text = _pageCount.ToString() ?? "";
            }
        }


        #region Private Method
        /// <summary>
        /// 根据TotalCount与PageSize计算总页数
        /// </summary>
        private void CalculatePageCount()
        {
            // Example: 45 records at 20 per page gives ceil(2.25) = 3 pages. With PageSize -1 any
            // positive total is one page, and a zero total gives 0 pages.
            if (TotalCount > 0)
            {
                if (PageSize > 0)
                {
                    PageCount = System.Convert.ToInt32(Math.Ceiling(System.Convert.ToDouble(TotalCount) / System.Convert.ToDouble(PageSize)));
                }
                else
                {
                    PageCount = 1;
                }
            }
            else
            {
                PageCount = 0;
            }
        }
        private string GetRecordRegion()
        {
            // Builds the 1-based record range for the current page. Example: 45 records at 20 per
            // page gives 21-40 on page 2 and 41-45 on the last page 3; a single page shows 1 to
            // TotalCount.
            if (PageCount == 1)
            {
                return "1-" + TotalCount.ToString();
            }
            else if (CurrentPage == 1)
            {
                return "1-" + PageSize.ToString();
            }
            else if (CurrentPage == PageCount)
            {
                return ((CurrentPage - 1) * PageSize + 1).ToString() + "-" + TotalCount.ToString();
            }
            else
            {
                return ((CurrentPage - 1) * PageSize + 1).ToString() + "-" + (CurrentPage * PageSize).ToString();
            }
        }
        #endregion
        /// <summary>
        /// 显示当前页，在当前页、页数大小、记录总计改变以及换页时调用
        /// </summary>
        public void Bind()
        {
            // The event is raised before clamping, so a handler can reload data and update
            // TotalCount before the labels and buttons are refreshed.
            if (EventPaging != null)
            {
                EventPaging(new EventArgs());
            }
            //当前页数可能大于总页数（用户非法输入或总页数变化），此时重新定义当前页数
            if (CurrentPage > PageCount)
            {
                // When PageCount is 0, the CurrentPage setter turns this 0 into 1.
                CurrentPage = PageCount;
            }

            txtBoxCurPage.Text = CurrentPage.ToString() ?? "";
            lblTotalCount.Text = TotalCount.ToString() ?? "";
            lblPageCount.Text = PageCount.ToString() ?? "";

            if (CurrentPage == 1)
            {
                btnFirst.Enabled = false;
                btnPrev.Enabled = false;
            }
            else
            {
                btnFirst.Enabled = true;
                btnPrev.Enabled = true;
            }
            if (CurrentPage == PageCount)
            {
                btnNext.Enabled = false;
                btnLast.Enabled = false;
            }
            else
            {
                btnNext.Enabled = true;
                btnLast.Enabled = true;
            }

            // With no records, CurrentPage is 1 but PageCount is 0, so the checks above would
            // leave Next and Last enabled; this block disables all four buttons.
            if(TotalCount==0)
            {
                btnFirst.Enabled = false;
                btnPrev.Enabled = false;
                btnNext.Enabled = false;
                btnLast.Enabled = false;
            }
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            CurrentPage = 1;
            Bind();
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            CurrentPage--;
            Bind();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Moving past the last page is pulled back to PageCount inside Bind.
            CurrentPage++;
            Bind();
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            CurrentPage=PageCount;
            Bind();
        }

        private void comboPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The text "所有" selects all records (-1). Any other text is converted directly, and
            // non-numeric text makes Convert.ToInt32 throw a FormatException.
            if (comboPageSize.Text.Trim() == "所有")
            {
                PageSize = -1;
            }
            else
            {
                PageSize = System.Convert.ToInt32(comboPageSize.Text);
            }
            Bind();
        }

        private void TxtBoxCurPage_TextChanged(object sender, EventArgs e)
        {
            // A typed page number becomes CurrentPage and rebinds; text that is not a number is left as typed.
            int page;
            if (int.TryParse(txtBoxCurPage.Text.Trim(), out page))
            {
                CurrentPage = page;
                Bind();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked children are laid out according to the order they are added to Controls, so
        /// reordering the Add calls below rearranges the bar. Control names and captions come from
        /// the string table.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.txtBoxCurPage = new TextBox();
            this.btnY = new Label();
            this.label2 = new Label();
            this.comboPageSize = new ComboBox();
            this.label3 = new Label();
            this.lblTotalCount = new Label();
            this.label5 = new Label();
            this.lblPageCount = new Label();
            this.label7 = new Label();
            this.label4 = new Label();
            this.btnFirst = new Label();
            this.btnLast = new Label();
            this.btnNext = new Label();
            this.btnPrev = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = Color.Transparent;
            this.label1.Dock = DockStyle.Right;
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(634, 5);
            this.label1.Name = StringTable.NativeLoader.DecryptString(676);
            this.label1.Size = new Size(22, 24);
            this.label1.TabIndex = 4;
            this.label1.Text = StringTable.NativeLoader.DecryptString(1552);
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtBoxCurPage
            // 
            this.txtBoxCurPage.Dock = DockStyle.Right;
            this.txtBoxCurPage.Location = new Point(656, 5);
            this.txtBoxCurPage.Name = StringTable.NativeLoader.DecryptString(1558);
            this.txtBoxCurPage.Size = new Size(36, 21);
            this.txtBoxCurPage.TabIndex = 13;
            this.txtBoxCurPage.TextChanged += new EventHandler(this.TxtBoxCurPage_TextChanged);
            // 
            // btnY
            // 
            this.btnY.BackColor = Color.Transparent;
            this.btnY.Dock = DockStyle.Right;
            this.btnY.ForeColor = Color.Black;
            this.btnY.Location = new Point(692, 5);
            this.btnY.Name = StringTable.NativeLoader.DecryptString(1588);
            this.btnY.Size = new Size(20, 24);
            this.btnY.TabIndex = 14;
            this.btnY.Text = StringTable.NativeLoader.DecryptString(1600);
            this.btnY.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = Color.Transparent;
            this.label2.Dock = DockStyle.Right;
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(484, 5);
            this.label2.Name = StringTable.NativeLoader.DecryptString(644);
            this.label2.Size = new Size(37, 24);
            this.label2.TabIndex = 17;
            this.label2.Text = StringTable.NativeLoader.DecryptString(1606);
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // comboPageSize
            // 
            this.comboPageSize.Dock = DockStyle.Right;
            this.comboPageSize.FormattingEnabled = true;
            this.comboPageSize.Items.AddRange(new object[] {
                StringTable.NativeLoader.DecryptString(1614),
                StringTable.NativeLoader.DecryptString(1622),
                StringTable.NativeLoader.DecryptString(1630),
                StringTable.NativeLoader.DecryptString(1638),
                StringTable.NativeLoader.DecryptString(1646)});
            this.comboPageSize.Location = new Point(521, 5);
            this.comboPageSize.Name = StringTable.NativeLoader.DecryptString(1656);
            this.comboPageSize.Size = new Size(44, 20);
            this.comboPageSize.TabIndex = 18;
            this.comboPageSize.SelectedIndexChanged += new EventHandler(this.comboPageSize_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.BackColor = Color.Transparent;
            this.label3.Dock = DockStyle.Left;
            this.label3.ForeColor = Color.Black;
            this.label3.Location = new Point(127, 5);
            this.label3.Name = StringTable.NativeLoader.DecryptString(752);
            this.label3.Size = new Size(58, 24);
            this.label3.TabIndex = 19;
            this.label3.Text = StringTable.NativeLoader.DecryptString(1686);
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblTotalCount
            // 
            this.lblTotalCount.AutoSize = true;
            this.lblTotalCount.BackColor = Color.Transparent;
            this.lblTotalCount.Dock = DockStyle.Left;
            this.lblTotalCount.ForeColor = Color.Black;
            this.lblTotalCount.Location = new Point(107, 5);
            this.lblTotalCount.MinimumSize = new Size(20, 25);
            this.lblTotalCount.Name = StringTable.NativeLoader.DecryptString(1696);
            this.lblTotalCount.Size = new Size(20, 25);
            this.lblTotalCount.TabIndex = 20;
            this.lblTotalCount.Text = StringTable.NativeLoader.DecryptString(1726);
            this.lblTotalCount.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.BackColor = Color.Transparent;
            this.label5.Dock = DockStyle.Left;
            this.label5.ForeColor = Color.Black;
            this.label5.Location = new Point(51, 5);
            this.label5.Name = StringTable.NativeLoader.DecryptString(1732);
            this.label5.Size = new Size(56, 24);
            this.label5.TabIndex = 21;
            this.label5.Text = StringTable.NativeLoader.DecryptString(1748);
            this.label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblPageCount
            // 
            this.lblPageCount.AutoSize = true;
            this.lblPageCount.BackColor = Color.Transparent;
            this.lblPageCount.Dock = DockStyle.Left;
            this.lblPageCount.ForeColor = Color.Black;
            this.lblPageCount.Location = new Point(31, 5);
            this.lblPageCount.MinimumSize = new Size(20, 25);
            this.lblPageCount.Name = StringTable.NativeLoader.DecryptString(1760);
            this.lblPageCount.Size = new Size(20, 25);
            this.lblPageCount.TabIndex = 22;
            this.lblPageCount.Text = StringTable.NativeLoader.DecryptString(1726);
            this.lblPageCount.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.BackColor = Color.Transparent;
            this.label7.Dock = DockStyle.Left;
            this.label7.ForeColor = Color.Black;
            this.label7.Location = new Point(10, 5);
            this.label7.Name = StringTable.NativeLoader.DecryptString(1788);
            this.label7.Size = new Size(21, 24);
            this.label7.TabIndex = 23;
            this.label7.Text = StringTable.NativeLoader.DecryptString(1804);
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Dock = DockStyle.Right;
            this.label4.Location = new Point(565, 5);
            this.label4.Name = StringTable.NativeLoader.DecryptString(1810);
            this.label4.Size = new Size(23, 24);
            this.label4.TabIndex = 24;
            // 
            // btnFirst
            // 
            this.btnFirst.Cursor = Cursors.Hand;
            this.btnFirst.Dock = DockStyle.Right;
            this.btnFirst.Image = LorroLin.Properties.Resources.first;
            this.btnFirst.Location = new Point(588, 5);
            this.btnFirst.Name = StringTable.NativeLoader.DecryptString(1826);
            this.btnFirst.Size = new Size(23, 24);
            this.btnFirst.TabIndex = 25;
            this.btnFirst.Click += new EventHandler(this.btnFirst_Click);
            // 
            // btnLast
            // 
            this.btnLast.Cursor = Cursors.Hand;
            this.btnLast.Dock = DockStyle.Right;
            this.btnLast.Image = LorroLin.Properties.Resources.last;
            this.btnLast.Location = new Point(735, 5);
            this.btnLast.Name = StringTable.NativeLoader.DecryptString(1846);
            this.btnLast.Size = new Size(23, 24);
            this.btnLast.TabIndex = 26;
            this.btnLast.Click += new EventHandler(this.btnLast_Click);
            // 
            // btnNext
            // 
            this.btnNext.Cursor = Cursors.Hand;
            this.btnNext.Dock = DockStyle.Right;
            this.btnNext.Image = LorroLin.Properties.Resources.next;
            this.btnNext.Location = new Point(712, 5);
            this.btnNext.Name = StringTable.NativeLoader.DecryptString(1864);
            this.btnNext.Size = new Size(23, 24);
            this.btnNext.TabIndex = 27;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnPrev
            // 
            this.btnPrev.Cursor = Cursors.Hand;
            this.btnPrev.Dock = DockStyle.Right;
            this.btnPrev.Image = LorroLin.Properties.Resources.prev;
            this.btnPrev.Location = new Point(611, 5);
            this.btnPrev.Name = StringTable.NativeLoader.DecryptString(1882);
            this.btnPrev.Size = new Size(23, 24);
            this.btnPrev.TabIndex = 28;
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            // 
            // Pager
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblTotalCount);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblPageCount);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboPageSize);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtBoxCurPage);
            this.Controls.Add(this.btnY);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnLast);
            this.Name = StringTable.NativeLoader.DecryptString(1900);
            this.Padding = new Padding(10, 5, 10, 5);
            this.Size = new Size(768, 34);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
