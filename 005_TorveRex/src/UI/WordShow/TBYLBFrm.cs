using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace TorveRex.UI.WordShow
{
    /// <summary>
    /// 开标一览表页面的基类：webBrowser1 显示模板目录中的开标一览表（Template\开标一览表.html，打开页面时复制到模板临时目录，
    /// 生成 PDF 时展开的网页也写在那里）。网页载入后由子类在 webBrowser1_DocumentCompleted 中填入项目的数据。
    /// 网页的脚本函数 InsertRow(名称, ID, 单位, 是否只读) 加一行（输入框 id 为 "text" + ID），InitPage() 在填完后调用。
    /// </summary>
    public class TBYLBFrm : BaseForm
    {
        public const string HtmlFileName = "开标一览表.html";

        protected WebBrowser webBrowser1;
        /// <summary>
        /// 开标一览表的各项（TBYiLanBiao），网页载入后读出；之前没有行。
        /// </summary>
        protected DataView dv = new DataTable().DefaultView;
        /// <summary>
        /// 网页载入时各输入元素的值（id → 值），用来判断是否改动；之前为 null。
        /// </summary>
        protected Dictionary<string, string> values;
        /// <summary>
        /// 网页已载入并填好数据。
        /// </summary>
        protected bool isLoadComplete;
        /// <summary>
        /// 正在生成 PDF。
        /// </summary>
        protected bool isOnPrint;
        /// <summary>
        /// 生成的 PDF 文件。
        /// </summary>
        protected string PDFFile = "";

        public TBYLBFrm()
        {
            this.webBrowser1 = new WebBrowser();
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            this.ClientSize = new System.Drawing.Size(900, 640);
            this.mainPanel.Controls.Add(this.webBrowser1);
        }

        /// <summary>
        /// 把开标一览表模板复制到模板临时目录并载入。
        /// </summary>
        public override void ShowLoad()
        {
            string htmlFile = TBContext.TemplateTmpPath + HtmlFileName;
            TBContext.FileOpi.Copy(TBContext.GetTemplatePath() + "\\" + HtmlFileName, htmlFile, true);
            isLoadComplete = false;
            this.webBrowser1.Url = new Uri(htmlFile);
        }

        protected virtual void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            isLoadComplete = true;
        }

        /// <summary>
        /// 数据库中的值转成交给网页脚本的文字，空值为空串。
        /// </summary>
        protected string Convertstr(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }
    }
}
