/*
 * Lists the [FAQ] entries from BasicDB.Instance, paged by pager1. Each page rebuilds panList with
 * one FAQTabControl per entry, passing the question, its index and its address.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TorveRex.Bizlogic;

namespace LorroLin
{
    /// <summary>
    /// 常见问题：BasicDB.ini 的 [FAQ] 节每行“问题=网址”，每页 PageSize 条 FAQTabControl，由 Pager 翻页，点一条打开它的网址。
    /// </summary>
    public class ShowFAQInfo : TorveRex.BaseForm
    {
        /// <summary>
        /// Also sets the window height: 56 * 5 + 34 = 314.
        /// </summary>
        private const int PageSize = 5;
        private readonly List<KeyValuePair<string, string>> faqList;
        private FlowLayoutPanel panList;
        private Pager pager1;

        public ShowFAQInfo()
        {
            InitializeComponent();
            // Copies the section once, so the entries are fixed while the window is open.
            faqList = new List<KeyValuePair<string, string>>(BasicDB.Instance.GetSection("FAQ"));
            pager1.ChoosePage = false;
            pager1.PageSize = PageSize;
            pager1.CurrentPage = 1;
            pager1.TotalCount = faqList.Count;
            pager1.Bind();
        }

        private void pager1_EventPaging(EventArgs e)
        {
            panList.Controls.Clear();
            // Page 2 starts at index 5 and shows indexes 5 to 9. With 12 entries, page 3 shows
            // only 10 and 11.
            int first = (pager1.CurrentPage - 1) * PageSize;
            for (int i = first; i < faqList.Count && i < first + PageSize; i++)
            {
                FAQTabControl row = new FAQTabControl();
                // i is the entry's index in the whole list, not its position on the page.
                row.ChangeShow(faqList[i].Key, i, faqList[i].Value);
                panList.Controls.Add(row);
            }
        }

        private void InitializeComponent()
        {
            this.panList = new FlowLayoutPanel();
            this.pager1 = new Pager();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            this.panList.Dock = DockStyle.Fill;
            this.panList.AutoScroll = true;
            this.panList.FlowDirection = FlowDirection.TopDown;
            this.panList.WrapContents = false;
            this.panList.Name = "panList";
            this.pager1.Dock = DockStyle.Bottom;
            this.pager1.Name = "pager1";
            this.pager1.Size = new Size(777, 34);
            this.pager1.EventPaging += new EventPagingHandler(this.pager1_EventPaging);
            this.mainPanel.Controls.Add(this.panList);
            this.mainPanel.Controls.Add(this.pager1);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 56 * PageSize + 34);
            this.Name = "ShowFAQInfo";
            this.ShowMaxButton = false;
            this.ShowMinButton = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "常见问题";
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
