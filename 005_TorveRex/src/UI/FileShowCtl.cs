/*
 * Renders every page of a PDF into bitmaps and stacks them vertically in a scrolling gray panel,
 * one PictureBox per page. Each ShowFile call first disposes the previous pages, so only one file
 * is shown at a time.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GARSALIX.Components.PDFRender4NET;

namespace TorveRex.UI
{
    /// <summary>
    /// 文件显示控件：ShowFile 用 PDFFile 把 PDF 文件的各页画成图片，自上而下排列显示。
    /// </summary>
    public class FileShowCtl : UserControl
    {
        /// <summary>
        /// Pixels between pages, and between the pages and the left edge.
        /// </summary>
        private const int PageGap = 10;
        private Panel pnlPages;

        public FileShowCtl()
        {
            this.pnlPages = new Panel();
            this.pnlPages.AutoScroll = true;
            this.pnlPages.BackColor = Color.Gray;
            this.pnlPages.Dock = DockStyle.Fill;
            this.pnlPages.Name = "pnlPages";
            this.Controls.Add(this.pnlPages);
            this.Name = "FileShowCtl";
        }

        /// <summary>
        /// 显示的文件。
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// 显示 PDF 文件的全部页面（每英寸 96 点）。isSign 表示文件是为签章打开的；签章由页面自己处理，这里只显示。
        /// </summary>
        public void ShowFile(string path, bool isSign)
        {
            // 先去掉显示旧页面的控件（连同它们待画的消息），再释放页面图片
            foreach (PictureBox page in pnlPages.Controls.OfType<PictureBox>().ToList())
            {
                // The image is taken before the box is disposed. Disposing the box first removes
                // it from the panel, so nothing paints the image after it is released.
                Image image = page.Image;
                page.Dispose();
                image.Dispose();
            }
            // Reset so that the positions computed below are measured from the top of the content,
            // not from the current scroll offset.
            pnlPages.AutoScrollPosition = Point.Empty;
            FilePath = path;
            using (PDFFile pdf = PDFFile.Open(path))
            {
                // Example: pages 1123 px tall are placed at y = 10, 1143 and 2276.
                int top = PageGap;
                for (int i = 0; i < pdf.PageCount; i++)
                {
                    // 显示的是一份副本（Mono 下直接显示 GetPageImage 的 24 位图片，页面起初是灰的），画出的原图随即释放
                    using (Bitmap rendered = pdf.GetPageImage(i, 96))
                    {
                        Bitmap image = new Bitmap(rendered);
                        pnlPages.Controls.Add(new PictureBox { Image = image, Location = new Point(PageGap, top), Size = image.Size });
                        top += image.Height + PageGap;
                    }
                }
            }
        }
    }
}
