/*
 * Renders one PDF page to a PNG file and reports page rendering errors on standard error.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using GARSALIX.Components.PDFRender4NET;

namespace Examples
{
    static partial class Program
    {
        // pdf <file.pdf> <page> <out.png> [dpi]: 用 PDFFile 把第 page 页（从 1 起）画成 PNG，默认 96 dpi；
        // 页面内容出错时打印 PageRenderingError 的消息
        static int Pdf(string[] args)
        {
            // Needs the command name plus the file, page and output arguments; with fewer, it
            // prints usage and returns 2.
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: Examples pdf <file.pdf> <page> <out.png> [dpi]");
                return 2;
            }
            // Uses the invariant culture, so the decimal separator is always a dot, as in "150.5".
            double dpi = args.Length > 4 ? double.Parse(args[4], CultureInfo.InvariantCulture) : 96.0;
            using (PDFFile file = PDFFile.Open(args[1]))
            {
                // Attached before rendering so errors raised while drawing are reported, with the
                // zero-based index shown one-based.
                file.PageRenderingError += (sender, e) => Console.Error.WriteLine("page " + (e.PageNumber + 1) + ": " + e.PageRenderingError + ": " + e.ErrorMessage);
                // The page argument is one-based: "3" renders index 2.
                using (Bitmap image = file.GetPageImage(int.Parse(args[2], CultureInfo.InvariantCulture) - 1, dpi))
                {
                    image.Save(args[3], ImageFormat.Png);
                    Console.WriteLine(args[3] + ": " + image.Width + " x " + image.Height);
                }
            }
            return 0;
        }
    }
}
