// 替身：清单报表插件 PDFWriter.dll（外部插件，无法获得）写 PDF 的部分。
// 直接写出 PDF：A4 页面，文字用 PDF 阅读器自带的宋体 STSong-Light（Adobe-GB1，UniGB-UCS2-H 编码），不嵌入字体文件。
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace QDPlugins
{
    public class QDPdf
    {
        private const int PageHeight = 842;
        private const int Top = 790;
        private const int Bottom = 50;
        private const int Left = 50;

        private readonly List<StringBuilder> pages = new List<StringBuilder>();
        private int y;

        /// <summary>制作者，写进文件信息(/Creator)</summary>
        public string Creator = "";

        /// <summary>各列的起点（距左边距），一行有几个单元格就用前几个</summary>
        public int[] Columns = { 0 };

        public int PageCount
        {
            get { return pages.Count; }
        }

        public void Title(string text)
        {
            NewRow(16);
            Put(16, Left, text);
            y -= 12;
        }

        public void Line(params string[] cells)
        {
            NewRow(10);
            for (int i = 0; i < cells.Length; i++)
            {
                Put(10, Left + Columns[i], cells[i]);
            }
        }

        private void NewRow(int size)
        {
            if (pages.Count == 0 || y - size - 6 < Bottom)
            {
                pages.Add(new StringBuilder());
                y = Top;
            }
            y -= size + 6;
        }

        private void Put(int size, int x, string text)
        {
            StringBuilder hex = new StringBuilder();
            foreach (char c in text ?? "")
            {
                if (!char.IsSurrogate(c))
                {
                    hex.Append(((int)c).ToString("X4"));
                }
            }
            pages[pages.Count - 1].AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0} Tf {1} {2} Td <{3}> Tj ET\n", size, x, y, hex);
        }

        public void Save(string path)
        {
            List<string> objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null,
                "<< /Type /Font /Subtype /Type0 /BaseFont /STSong-Light /Encoding /UniGB-UCS2-H /DescendantFonts [4 0 R] >>",
                "<< /Type /Font /Subtype /CIDFontType0 /BaseFont /STSong-Light /CIDSystemInfo << /Registry (Adobe) /Ordering (GB1) /Supplement 2 >> /FontDescriptor 5 0 R /DW 1000 /W [1 95 500] >>",
                "<< /Type /FontDescriptor /FontName /STSong-Light /Flags 6 /FontBBox [-25 -254 1000 880] /ItalicAngle 0 /Ascent 880 /Descent -120 /CapHeight 880 /StemV 93 >>",
                "<< /Creator (" + Creator + ") >>",
            };
            StringBuilder kids = new StringBuilder();
            foreach (StringBuilder content in pages)
            {
                int pageNumber = objects.Count + 1;
                kids.Append(pageNumber + " 0 R ");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 " + PageHeight + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (pageNumber + 1) + " 0 R >>");
                objects.Add("<< /Length " + Encoding.ASCII.GetByteCount(content.ToString()) + " >>\nstream\n" + content + "endstream");
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>";

            MemoryStream output = new MemoryStream();
            List<long> offsets = new List<long>();
            Write(output, "%PDF-1.4\n");
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Write(output, (i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            long xref = output.Position;
            StringBuilder table = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                table.Append(offset.ToString("D10") + " 00000 n \n");
            }
            table.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R /Info 6 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Write(output, table.ToString());
            File.WriteAllBytes(path, output.ToArray());
        }

        private static void Write(Stream output, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
        }
    }
}
