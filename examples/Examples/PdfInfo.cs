/*
 * Opens a PDF, optionally with a password, and prints the page count and the size of every page.
 */
using System;
using System.Text;
using GARSALIX.Components.PDFRender4NET;
using GARSALIX.Components.PDFRender4NET.Exceptions;

namespace Examples
{
    static partial class Program
    {
        // pdfinfo <file.pdf> [password]: 用 PDFFile 打开 PDF，打印页数和每页的尺寸（点）
        static int PdfInfo(string[] args)
        {
            // The password is passed as UTF-8 bytes; without one, null is passed.
            byte[] password = args.Length > 2 ? Encoding.UTF8.GetBytes(args[2]) : null;
            PDFFile file;
            // Only the open is guarded, so a wrong password returns 1 and other failures
            // propagate.
            try
            {
                file = PDFFile.Open(args[1], password);
            }
            catch (InvalidPasswordException e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            using (file)
            {
                Console.WriteLine("pages: " + file.PageCount);
                for (int i = 0; i < file.PageCount; i++)
                {
                    PDFSize size = file.GetPageSize(i);
                    Console.WriteLine("page " + (i + 1) + ": " + size.Width + " x " + size.Height);
                }
            }
            return 0;
        }
    }
}
