/*
 * Provides the shared layout and helpers for attachment pages. There are three buttons whose click
 * handlers are empty virtuals for subclasses, a PDF viewer below them, a warning label that can
 * replace the viewer, and a single semi-transparent overlay shown during conversion. A subclass
 * converts its document to pdfPath and then calls ConvertToPDF. That call saves the PDF for the
 * open node, removes the overlay, shows the PDF unless IsOnGen is set, and reports 100 through
 * DoProcess.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TorveRex.UI.WordShow
{
    /// <summary>
    /// 附件文档页面的基类：上方一排按钮（导出模板、编辑、导出原文档），下方 fileShowCtl1 显示文档转成的 PDF。
    /// 各类文档由子类转换成 PDF（pdfPath），基类的 ConvertToPDF 再把它存为节点的 PDF。
    /// </summary>
    public class MeterialImport : BaseForm
    {
        /// <summary>
        /// InitWarningPage 的提示文字（键 → 文字）。
        /// </summary>
        private static readonly Dictionary<string, string> WarningTexts = new Dictionary<string, string>
        {
            { "WordQTips", "本机没有可用的 Office 软件，不能转换和显示该文档。请安装 Office（或 LibreOffice）后重新打开本页。" }
        };

        protected Button btnStartImportFile;
        protected Button btnEdit;
        protected Button btnExp;
        /// <summary>
        /// 导出原文档的保存对话框。
        /// </summary>
        protected SaveFileDialog saveFileDialog1;
        /// <summary>
        /// 导出模板的保存对话框。
        /// </summary>
        protected SaveFileDialog saveFileDialog2;
        protected FileShowCtl fileShowCtl1;
        /// <summary>
        /// 节点的 PDF 文件。
        /// </summary>
        protected string pdfPath = "";
        /// <summary>
        /// 节点的文档（从项目文件中写出的原文件）。
        /// </summary>
        protected string docPath = "";
        /// <summary>
        /// At most one overlay exists: ShowOpaqueLayer removes the old one first, and
        /// HideOpaqueLayer resets this field to null.
        /// </summary>
        private Label opaqueLayer;

        /// <summary>
        /// 是否在生成整个投标文件的过程中：是时页面不显示，只转换。
        /// </summary>
        public bool IsOnGen { get; set; }

        public MeterialImport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Places the viewer 40 px below the top, under the button row, sized from mainPanel's
        /// current size; anchoring on all four sides then keeps it filling the panel as the panel
        /// resizes.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnStartImportFile = new Button();
            this.btnEdit = new Button();
            this.btnExp = new Button();
            this.saveFileDialog1 = new SaveFileDialog();
            this.saveFileDialog2 = new SaveFileDialog();
            this.fileShowCtl1 = new FileShowCtl();
            this.ClientSize = new Size(900, 640);
            this.btnStartImportFile.Location = new Point(12, 7);
            this.btnStartImportFile.Name = "btnStartImportFile";
            this.btnStartImportFile.Size = new Size(100, 26);
            this.btnStartImportFile.Text = "导出模板";
            this.btnStartImportFile.Click += new EventHandler(this.btnStartImportFile_Click);
            this.btnEdit.Location = new Point(122, 7);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(100, 26);
            this.btnEdit.Text = "编辑文档";
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            this.btnExp.Location = new Point(232, 7);
            this.btnExp.Name = "btnExp";
            this.btnExp.Size = new Size(100, 26);
            this.btnExp.Text = "导出原文档";
            this.btnExp.Click += new EventHandler(this.btnExp_Click);
            this.saveFileDialog1.Title = "导出原文档";
            this.saveFileDialog2.Title = "导出模板";
            this.fileShowCtl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.fileShowCtl1.Bounds = new Rectangle(0, 40, this.mainPanel.Width, this.mainPanel.Height - 40);
            this.fileShowCtl1.Name = "fileShowCtl1";
            this.mainPanel.Controls.Add(this.fileShowCtl1);
            this.mainPanel.Controls.Add(this.btnExp);
            this.mainPanel.Controls.Add(this.btnEdit);
            this.mainPanel.Controls.Add(this.btnStartImportFile);
        }

        protected virtual void btnStartImportFile_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnEdit_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnExp_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 在 parent 中 location、size 处显示提示页（文字由 key 选出），代替文件显示。
        /// </summary>
        protected void InitWarningPage(Control parent, Point location, Size size, string key)
        {
            string text;
            // An unknown key is shown as the text itself; each call adds a new label, and this
            // class never removes it.
            Label warning = new Label
            {
                Name = "lblWarning",
                Bounds = new Rectangle(location, size),
                Anchor = this.fileShowCtl1.Anchor,
                BackColor = Color.White,
                ForeColor = Color.Firebrick,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = WarningTexts.TryGetValue(key, out text) ? text : key
            };
            parent.Controls.Add(warning);
            // Brought to the front so it covers the viewer, whose anchors it shares.
            warning.BringToFront();
        }

        /// <summary>
        /// 转换期间用半透明的遮罩层（透明度 alpha）盖住文件显示区，isCoverAll 为 true 时盖住整个 parent；
        /// isShowLoading 为 true 时遮罩上写“正在处理”。
        /// </summary>
        protected void ShowOpaqueLayer(Control parent, int alpha, bool isShowLoading, bool isCoverAll)
        {
            HideOpaqueLayer();
            // alpha must be 0–255 or Color.FromArgb throws; 0 is fully see-through and 255 is
            // opaque white.
            this.opaqueLayer = new Label
            {
                Name = "opaqueLayer",
                Bounds = isCoverAll ? parent.ClientRectangle : this.fileShowCtl1.Bounds,
                BackColor = Color.FromArgb(alpha, Color.White),
                TextAlign = ContentAlignment.MiddleCenter,
                Text = isShowLoading ? "正在处理，请稍候……" : ""
            };
            parent.Controls.Add(this.opaqueLayer);
            this.opaqueLayer.BringToFront();
            // Refresh paints the overlay at once instead of waiting for the next paint message.
            this.opaqueLayer.Refresh();
        }

        protected void HideOpaqueLayer()
        {
            if (this.opaqueLayer != null)
            {
                // Removed from its own parent, which may be a different control from the viewer's
                // parent.
                this.opaqueLayer.Parent.Controls.Remove(this.opaqueLayer);
                this.opaqueLayer.Dispose();
                this.opaqueLayer = null;
            }
        }

        /// <summary>
        /// 子类已把文档转换到 pdfPath：存为节点的 PDF，去掉遮罩层；页面显示着时显示这个 PDF。
        /// </summary>
        public override void ConvertToPDF()
        {
            base.TBContext.ProjectFileInfo.SavePDF(base.OpenNodeName, base.FileCatalog, pdfPath);
            HideOpaqueLayer();
            if (!IsOnGen)
            {
                // Passes isSign true, so the viewer receives the file as opened for signing.
                this.fileShowCtl1.ShowFile(pdfPath, true);
            }
            // 100 reports the conversion as finished to any DoProcess subscriber.
            base.TBContext.FireDoProcess("", 100);
        }
    }
}
