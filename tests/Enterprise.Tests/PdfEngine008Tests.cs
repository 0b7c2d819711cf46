using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using GARSALIX.Components.PDFEngine.PDFObjects;
using GARSALIX.Components.PDFRender4NET;
using GARSALIX.Components.PDFRender4NET.Exceptions;
using GARSALIX.Components.PDFRender4NET.Printing;
using Pdf.Core;
using PdfStreamFilters;
using Xunit;

namespace Enterprise.Tests
{
    public class PdfEngine008Tests : IDisposable
    {
        const string Content = "0 0 1 rg 100 100 200 200 re f";
        readonly string folder = Path.Combine(Path.GetTempPath(), "pdf008-" + Guid.NewGuid().ToString("N"));

        public PdfEngine008Tests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // ---- helpers: a minimal PDF writer, qpdf, and the filters' encoders ----

        static byte[] Latin1(string text)
        {
            return Encoding.GetEncoding(28591).GetBytes(text);
        }

        static byte[] StreamObject(string entries, byte[] data)
        {
            var output = new MemoryStream();
            var head = Latin1("<< " + entries + " /Length " + data.Length + " >>\nstream\n");
            output.Write(head, 0, head.Length);
            output.Write(data, 0, data.Length);
            var tail = Latin1("\nendstream");
            output.Write(tail, 0, tail.Length);
            return output.ToArray();
        }

        // Objects are numbered from 1; object 1 is the catalog and the trailer may add /Info.
        static byte[] BuildPdf(string trailerExtra, params byte[][] objects)
        {
            var output = new MemoryStream();
            var offsets = new List<long>();
            Action<string> write = text => { var bytes = Latin1(text); output.Write(bytes, 0, bytes.Length); };
            write("%PDF-1.4\n");
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(output.Position);
                write((i + 1) + " 0 obj\n");
                output.Write(objects[i], 0, objects[i].Length);
                write("\nendobj\n");
            }
            long xref = output.Position;
            write("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (long offset in offsets)
            {
                write(offset.ToString("0000000000") + " 00000 n \n");
            }
            write("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R " + trailerExtra + " >>\nstartxref\n" + xref + "\n%%EOF\n");
            return output.ToArray();
        }

        // Catalog, a page tree of three pages (one inherits MediaBox, one has its own and /Rotate 90,
        // one sits in a nested node with /Rotate 270), a content stream and /Info.
        static byte[] ThreePagePdf(string trailerExtra = "/Info 8 0 R")
        {
            return BuildPdf(trailerExtra,
                Latin1("<< /Type /Catalog /Pages 2 0 R >>"),
                Latin1("<< /Type /Pages /Kids [3 0 R 4 0 R 5 0 R] /Count 3 /MediaBox [0 0 595 842] >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /Contents 7 0 R /Resources << >> >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Rotate 90 /Contents 7 0 R >>"),
                Latin1("<< /Type /Pages /Parent 2 0 R /Kids [6 0 R] /Count 1 /Rotate 270 >>"),
                Latin1("<< /Type /Page /Parent 5 0 R /MediaBox [0 0 300 200] /Contents 7 0 R >>"),
                StreamObject("", Latin1(Content)),
                Latin1("<< /Title (Hello \\(PDF\\)) /Producer <48657821> >>"));
        }

        string Write(string name, byte[] data)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, data);
            return path;
        }

        string Qpdf(string input, string output, string arguments)
        {
            string path = Path.Combine(folder, output);
            var start = new ProcessStartInfo("qpdf", arguments + " " + input + " " + path) { UseShellExecute = false, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0 || process.ExitCode == 3, error);
            }
            return path;
        }

        static PdfDocument Parse(string path, string password)
        {
            var document = new PdfDocument();
            using (var stream = File.OpenRead(path))
            {
                Assert.True(document.Parse(stream, password == null ? null : Encoding.UTF8.GetBytes(password)));
            }
            return document;
        }

        static byte[] Zlib(byte[] data)
        {
            var output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true))
            {
                deflate.Write(data, 0, data.Length);
            }
            uint a = 1, b = 0;
            foreach (byte value in data)
            {
                a = (a + value) % 65521;
                b = (b + a) % 65521;
            }
            output.Write(new[] { (byte)(b >> 8), (byte)b, (byte)(a >> 8), (byte)a }, 0, 4);
            return output.ToArray();
        }

        static byte[] Ascii85(byte[] data)
        {
            var text = new StringBuilder();
            for (int i = 0; i < data.Length; i += 4)
            {
                int count = Math.Min(4, data.Length - i);
                uint value = 0;
                for (int j = 0; j < 4; j++)
                {
                    value = (value << 8) | (j < count ? data[i + j] : (byte)0);
                }
                var digits = new char[5];
                for (int j = 4; j >= 0; j--)
                {
                    digits[j] = (char)('!' + value % 85);
                    value /= 85;
                }
                text.Append(digits, 0, count + 1);
            }
            return Latin1(text + "~>");
        }

        static byte[] Join(params byte[][] parts)
        {
            var output = new MemoryStream();
            foreach (byte[] part in parts)
            {
                output.Write(part, 0, part.Length);
            }
            return output.ToArray();
        }

        // A one-page PDF, 200 x 200 pt unless pageExtra says otherwise: catalog, page tree,
        // page (/Resources given, pageExtra added), content stream (Flate), then extra objects as 5, 6, ...
        static byte[] PagePdf(string content, string resources, string pageExtra, params byte[][] extra)
        {
            var objects = new List<byte[]>
            {
                Latin1("<< /Type /Catalog /Pages 2 0 R >>"),
                Latin1("<< /Type /Pages /Kids [3 0 R] /Count 1 /MediaBox [0 0 200 200] >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /Contents 4 0 R /Resources << " + resources + " >> " + pageExtra + " >>"),
                StreamObject("/Filter /FlateDecode", Zlib(Latin1(content))),
            };
            objects.AddRange(extra);
            return BuildPdf("", objects.ToArray());
        }

        Bitmap Render(byte[] pdf, double dpi)
        {
            using (PDFFile file = PDFFile.Open(Write("page.pdf", pdf)))
            {
                return file.GetPageImage(0, dpi);
            }
        }

        // The pixel at (x, y) points from the page's top left corner.
        static Color At(Bitmap image, double x, double y)
        {
            return image.GetPixel((int)(x * image.HorizontalResolution / 72), (int)(y * image.VerticalResolution / 72));
        }

        static void AssertColor(int r, int g, int b, Color actual)
        {
            Assert.True(Math.Abs(actual.R - r) <= 12 && Math.Abs(actual.G - g) <= 12 && Math.Abs(actual.B - b) <= 12, "expected " + r + "," + g + "," + b + " but was " + actual);
        }

        // How many pixels that are not white lie in the rectangle (points from the top left).
        static int Ink(Bitmap image, double x, double y, double width, double height)
        {
            double scale = image.HorizontalResolution / 72;
            int count = 0;
            for (int j = (int)(y * scale); j < (int)((y + height) * scale); j++)
            {
                for (int i = (int)(x * scale); i < (int)((x + width) * scale); i++)
                {
                    Color c = image.GetPixel(i, j);
                    count += c.R + c.G + c.B < 600 ? 1 : 0;
                }
            }
            return count;
        }

        // ---- jobs ----

        [Fact]
        public void Open_FromPathAndStream_GivesPageCountAndSizesWithInheritanceAndRotate()
        {
            string path = Write("pages.pdf", ThreePagePdf());
            using (PDFFile file = PDFFile.Open(path))
            {
                Assert.Equal(3, file.PageCount);
                Assert.Equal(new[] { 595f, 842f }, new[] { file.GetPageSize(0).Width, file.GetPageSize(0).Height });
                Assert.Equal(new[] { 792f, 612f }, new[] { file.GetPageSize(1).Width, file.GetPageSize(1).Height });
                Assert.Equal(new[] { 200f, 300f }, new[] { file.GetPageSize(2).Width, file.GetPageSize(2).Height });
                Assert.Throws<ArgumentOutOfRangeException>(() => file.GetPageSize(3));
            }
            var stream = new MemoryStream(File.ReadAllBytes(path));
            PDFFile fromStream = PDFFile.Open(stream);
            Assert.Equal(3, fromStream.PageCount);
            fromStream.Dispose();
            Assert.True(stream.CanRead, "a caller's stream stays the caller's");
        }

        [Theory]
        [InlineData("--allow-weak-crypto --encrypt u o 40 --", "/V 1")]
        [InlineData("--allow-weak-crypto --encrypt u o 128 --use-aes=n --", "/V 2")]
        [InlineData("--encrypt u o 128 --use-aes=y --", "/AESV2")]
        [InlineData("--encrypt u o 256 --force-R5 --", "/R 5")]
        [InlineData("--encrypt u o 256 --", "/R 6")]
        public void Open_Encrypted_OpensWithUserOrOwnerPasswordAndDecrypts(string arguments, string marker)
        {
            string plain = Write("plain.pdf", ThreePagePdf());
            string path = Qpdf(plain, "locked.pdf", arguments);
            Assert.Contains(marker, Encoding.ASCII.GetString(File.ReadAllBytes(path)));

            using (PDFFile file = PDFFile.Open(path, Encoding.UTF8.GetBytes("u")))
            {
                Assert.Equal(3, file.PageCount);
            }
            using (PDFFile file = PDFFile.Open(path, Encoding.UTF8.GetBytes("o")))
            {
                Assert.Equal(792f, file.GetPageSize(1).Width);
            }
            Assert.Throws<InvalidPasswordException>(() => PDFFile.Open(path, Encoding.UTF8.GetBytes("wrong")));
            Assert.Throws<InvalidPasswordException>(() => PDFFile.Open(path));

            PdfDocument document = Parse(path, "u");
            var contents = (PdfIndirectObject)document.GetPage(0).GetDictionary()["/Contents"];
            Assert.Equal(Content, Encoding.ASCII.GetString(contents.GetDecodedBytes()));
            Assert.Equal("Hello (PDF)", document.GetInfoObject().GetDictionary().GetString("/Title", null));
            Assert.Equal("Hex!", document.GetInfoObject().GetDictionary().GetString("/Producer", null));
        }

        [Fact]
        public void Open_ObjectStreamsAndXrefStreamWithPredictor()
        {
            string path = Qpdf(Write("plain.pdf", ThreePagePdf()), "objstm.pdf", "--object-streams=generate");
            Assert.Contains("/Predictor", Encoding.ASCII.GetString(File.ReadAllBytes(path)));
            using (PDFFile file = PDFFile.Open(path))
            {
                Assert.Equal(3, file.PageCount);
                Assert.Equal(300f, file.GetPageSize(2).Height);
            }
        }

        [Fact]
        public void XmlForm_ReadsBackAReference()
        {
            var dictionary = new PdfDictionary();
            dictionary["/Parent"] = new PdfReference(12, 0);
            var text = new StringWriter();
            using (var writer = new System.Xml.XmlTextWriter(text))
            {
                dictionary.WriteXml(writer);
            }
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml(text.ToString());
            var back = (PdfDictionary)PdfObject.FromXml(xml.DocumentElement);
            Assert.Equal("12 0 R", Assert.IsType<PdfReference>(back["/Parent"]).ToString());
        }

        [Fact]
        public void Open_DamagedStartxref_RebuildsTheXref()
        {
            string text = Encoding.GetEncoding(28591).GetString(ThreePagePdf());
            int at = text.LastIndexOf("startxref\n") + "startxref\n".Length;
            text = text.Substring(0, at) + "12" + text.Substring(text.IndexOf('\n', at));
            using (PDFFile file = PDFFile.Open(Write("damaged.pdf", Latin1(text))))
            {
                Assert.Equal(3, file.PageCount);
            }
        }

        [Fact]
        public void StreamFilters_EachFilterAndPredictorReadsBackTheOriginalBytes()
        {
            byte[] original = Latin1(Content);
            // PNG rows of 4 bytes: None, Sub, Up, Average, Paeth; decoded rows are 1 2 3 4 / 5 6 7 8 ...
            byte[] png = { 0, 1, 2, 3, 4, 1, 5, 1, 1, 1, 2, 4, 4, 4, 4, 3, 9, 3, 3, 3, 4, 4, 1, 1, 1 };
            byte[] pngDecoded = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
            byte[] tiff = { 10, 1, 1, 1, 20, 2, 2, 2 };
            byte[] tail = Latin1("rg 100 100 200 200 re f");
            byte[] runLength = Join(new byte[] { 4 }, Latin1("0 0 1"), new byte[] { 254, 32, (byte)(tail.Length - 1) }, tail, new byte[] { 128 });
            var streams = new[]
            {
                StreamObject("/Filter /FlateDecode", Zlib(original)),
                StreamObject("/Filter /LZWDecode", new byte[] { 0x80, 0x0B, 0x60, 0x50, 0x22, 0x0C, 0x0C, 0x85, 0x01 }),
                StreamObject("/Filter /ASCIIHexDecode", Latin1(BitConverter.ToString(original).Replace("-", " ") + ">")),
                StreamObject("/Filter /ASCII85Decode", Ascii85(original)),
                StreamObject("/Filter /RunLengthDecode", runLength),
                StreamObject("/Filter [/ASCII85Decode /FlateDecode]", Ascii85(Zlib(original))),
                StreamObject("/Filter /FlateDecode /DecodeParms << /Predictor 12 /Columns 4 >>", Zlib(png)),
                StreamObject("/Filter /FlateDecode /DecodeParms << /Predictor 2 /Columns 4 >>", Zlib(tiff)),
                // 没有 EOD 的 LZW：最后一个码正好在最后一个字节结束
                StreamObject("/Filter /LZWDecode", new byte[] { 0x80, 0x0B, 0x60, 0x50, 0x22, 0x0C, 0x0C, 0x84, 0x42 }),
            };
            var expected = new[] { original, Latin1("-----A---B"), original, original, Latin1("0 0 1   rg 100 100 200 200 re f"), original, pngDecoded, new byte[] { 10, 11, 12, 13, 20, 22, 24, 26 }, Latin1("-----A---BB") };
            var objects = new List<byte[]>
            {
                Latin1("<< /Type /Catalog /Pages 2 0 R >>"),
                Latin1("<< /Type /Pages /Kids [3 0 R] /Count 1 >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 100 100] /Contents [4 0 R 5 0 R 6 0 R 7 0 R 8 0 R 9 0 R 10 0 R 11 0 R 12 0 R] >>"),
            };
            objects.AddRange(streams);
            PdfDocument document = Parse(Write("filters.pdf", BuildPdf("", objects.ToArray())), null);
            var contents = (PdfArray)document.GetPage(0).GetDictionary()["/Contents"];
            for (int i = 0; i < expected.Length; i++)
            {
                Assert.Equal(expected[i], ((PdfIndirectObject)contents[i]).GetDecodedBytes());
            }
        }

        [Theory]
        [InlineData("RunLengthDecode", new byte[] { 2, 65, 66, 67 }, "ABC")]            // last literal run without EOD
        [InlineData("RunLengthDecode", new byte[] { 255, 65, 0, 66, 128, 1, 67 }, "AAB")] // EOD ends the data
        [InlineData("AsciiHexDecode", new byte[] { 52, 49, 32, 52, 62 }, "A@")]        // "41 4>": odd last digit is followed by 0
        [InlineData("Ascii85Decode", new byte[] { 57, 106, 113, 111, 126, 62 }, "Man")] // "9jqo~>": partial last group
        [InlineData("Ascii85Decode", new byte[] { 122, 126, 62 }, "\0\0\0\0")]            // "z~>"
        public void StreamFilters_EdgeCases(string filter, byte[] data, string expected)
        {
            var method = typeof(StreamFilters).GetMethod(filter, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            Assert.Equal(Latin1(expected), (byte[])method.Invoke(null, new object[] { data }));
        }

        [Fact]
        public void StreamFilters_Ascii85BadCharacterIsTheFiltersError()
        {
            var error = Assert.Throws<StreamFilterException>(() => StreamFilters.ApplyFilters(Latin1("9j{o~>"), "/ASCII85Decode"));
            Assert.Contains("ASCII85", error.Message);
        }
        [Theory]
        [InlineData(72.0)]
        public void GetPageImage_PathsColoursAndClipsAtTheResolution(double dpi)
        {
            const string content =
                "1 0 0 rg 10 150 40 40 re f\n" +
                "0 0 1 RG 6 w 60 160 m 100 160 l S\n" +
                "q 1 0 0 1 110 150 cm 0.5 g 0 0 40 40 re f Q\n" +
                "q 10 80 30 30 re W n 0 1 0 rg 0 0 200 200 re f Q\n" +
                "0 0 0 1 k 60 80 30 30 re /Perceptual ri f\n" +
                "/CS0 cs 0.5 scn 110 80 30 30 re f\n" +
                "/CS1 cs 1 scn 150 80 30 30 re f\n" +
                "0 0 1 rg 10 10 30 30 re 25 25 30 30 re f*";
            const string resources = "/ColorSpace << /CS0 [/Separation /Spot /DeviceRGB << /FunctionType 2 /Domain [0 1] /C0 [1 1 1] /C1 [1 0 0] /N 1 >>] /CS1 [/Separation /Other /DeviceRGB 5 0 R] >>";
            byte[] calculator = StreamObject("/FunctionType 4 /Domain [0 1] /Range [0 1 0 1 0 1]", Latin1("{ dup 0.5 mul exch 0 exch }"));
            using (Bitmap image = Render(PagePdf(content, resources, "", calculator), dpi))
            {
                Assert.Equal((int)(200 * dpi / 72), image.Width);
                Assert.Equal((int)(200 * dpi / 72), image.Height);
                AssertColor(255, 0, 0, At(image, 30, 30));         // fill, y up
                AssertColor(0, 0, 255, At(image, 80, 40));         // stroke, 6 pt wide
                AssertColor(255, 255, 255, At(image, 80, 45));
                AssertColor(128, 128, 128, At(image, 130, 30));    // cm inside q/Q
                AssertColor(255, 255, 255, At(image, 160, 60));    // ... and Q restored the matrix
                AssertColor(0, 255, 0, At(image, 25, 105));        // clipped fill
                AssertColor(255, 255, 255, At(image, 60, 135));
                Assert.True(At(image, 75, 105).R < 60, "an unknown operator keeps the path; CMYK black is dark");
                AssertColor(255, 128, 128, At(image, 125, 105));   // Separation, exponential tint transform
                AssertColor(128, 0, 255, At(image, 165, 105));     // Separation, PostScript calculator
                AssertColor(0, 0, 255, At(image, 15, 185));        // even-odd: the squares' own parts
                AssertColor(255, 255, 255, At(image, 32, 168));    // ... and not where they overlap
            }
        }
        [Fact]
        public void GetPageImage_TextIsPlacedByTheFontsWidthsAndTextState()
        {
            string widths = string.Join(" ", new string('x', 95).Select(c => "1000"));
            const string toUnicode = "/CIDInit /ProcSet findresource begin 12 dict begin begincmap 1 begincodespacerange <0000> <FFFF> endcodespacerange 1 beginbfchar <0001> <4E2D> endbfchar endcmap end end";
            const string content =
                "BT /F2 20 Tf 20 150 Td (II) Tj ET\n" +
                "BT /F2 20 Tf 20 110 Td [(I) -1000 (I)] TJ ET\n" +
                "BT /F1 10 Tf 100 100 Td 0 -20 TD (X) Tj T* (X) Tj ET\n" +
                "BT /F3 20 Tf 120 150 Td <0001> Tj ET\n" +
                "BT /F1 20 Tf 3 Tr 150 20 Td (X) Tj ET";
            byte[] pdf = PagePdf(content, "/Font << /F1 5 0 R /F2 6 0 R /F3 7 0 R >>", "",
                Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"),
                Latin1("<< /Type /Font /Subtype /TrueType /BaseFont /ArialMT /FirstChar 32 /LastChar 126 /Widths [" + widths + "] /Encoding /WinAnsiEncoding >>"),
                Latin1("<< /Type /Font /Subtype /Type0 /BaseFont /ABCDEF+SimSun /Encoding /Identity-H /DescendantFonts [<< /Type /Font /Subtype /CIDFontType2 /BaseFont /SimSun /DW 1000 >>] /ToUnicode 8 0 R >>"),
                StreamObject("", Latin1(toUnicode)));
            using (Bitmap image = Render(pdf, 144))
            {
                // /Widths of 1000 put the second I one em (20 pt) after the first.
                Assert.True(Ink(image, 20, 35, 10, 14) > 0);
                Assert.Equal(0, Ink(image, 31, 35, 8, 14));
                Assert.True(Ink(image, 40, 35, 10, 14) > 0);
                // -1000 in TJ moves the next glyph one more em.
                Assert.Equal(0, Ink(image, 41, 75, 18, 14));
                Assert.True(Ink(image, 60, 75, 10, 14) > 0);
                // TD sets the leading that T* moves by.
                Assert.True(Ink(image, 100, 112, 9, 8) > 0);
                Assert.True(Ink(image, 100, 132, 9, 8) > 0);
                // A composite font's code goes through ToUnicode.
                Assert.True(Ink(image, 120, 32, 20, 20) > 0);
                // Rendering mode 3 draws nothing.
                Assert.Equal(0, Ink(image, 150, 160, 20, 20));
            }
        }

        [Fact]
        public void GetPageImage_ImagesInlineImagesMasksAndSoftMasks()
        {
            var jpeg = new MemoryStream();
            using (var red = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(red))
                {
                    g.Clear(Color.Red);
                }
                red.Save(jpeg, ImageFormat.Jpeg);
            }
            const string content =
                "q 40 0 0 40 10 150 cm /Im1 Do Q\n" +
                "q 40 0 0 40 60 150 cm /Im2 Do Q\n" +
                "q 40 0 0 20 110 150 cm /Im3 Do Q\n" +
                "q 40 0 0 20 160 150 cm BI /W 2 /H 1 /CS /G /BPC 8 /F /AHx ID 00FF> EI Q\n" +
                "q 1 0 0 rg 40 0 0 40 10 80 cm /Im4 Do Q\n" +
                "q 40 0 0 40 60 80 cm /Im5 Do Q";
            byte[] pdf = PagePdf(content, "/XObject << /Im1 5 0 R /Im2 6 0 R /Im3 7 0 R /Im4 8 0 R /Im5 9 0 R >>", "",
                StreamObject("/Subtype /Image /Width 8 /Height 8 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode", jpeg.ToArray()),
                StreamObject("/Subtype /Image /Width 2 /Height 2 /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /FlateDecode", Zlib(new byte[] { 255, 0, 0, 0, 255, 0, 0, 0, 255, 255, 255, 255 })),
                StreamObject("/Subtype /Image /Width 2 /Height 1 /ColorSpace [/Indexed /DeviceRGB 1 <FFFF000000FF>] /BitsPerComponent 2", new byte[] { 0x10 }),
                StreamObject("/Subtype /Image /Width 2 /Height 1 /ImageMask true", new byte[] { 0x40 }),
                StreamObject("/Subtype /Image /Width 2 /Height 1 /ColorSpace /DeviceRGB /BitsPerComponent 8 /SMask 10 0 R", new byte[] { 0, 0, 255, 0, 0, 255 }),
                StreamObject("/Subtype /Image /Width 2 /Height 1 /ColorSpace /DeviceGray /BitsPerComponent 8", new byte[] { 255, 0 }));
            using (Bitmap image = Render(pdf, 72))
            {
                Color jpegRed = At(image, 30, 30);
                Assert.True(jpegRed.R > 220 && jpegRed.G < 40 && jpegRed.B < 40, jpegRed.ToString());
                AssertColor(255, 0, 0, At(image, 70, 20));       // the first row is the top
                AssertColor(0, 255, 0, At(image, 90, 20));
                AssertColor(0, 0, 255, At(image, 70, 40));
                AssertColor(255, 255, 0, At(image, 120, 40));    // indexed, 2 bits a sample
                AssertColor(0, 0, 255, At(image, 140, 40));
                AssertColor(0, 0, 0, At(image, 170, 40));        // inline, ASCIIHex
                AssertColor(255, 255, 255, At(image, 190, 40));
                AssertColor(255, 0, 0, At(image, 20, 100));      // stencil mask in the fill colour
                AssertColor(255, 255, 255, At(image, 40, 100));
                AssertColor(0, 0, 255, At(image, 70, 100));      // soft mask
                AssertColor(255, 255, 255, At(image, 90, 100));
            }
        }

        [Fact]
        public void GetPageImage_RotatedPageWithAFormXObjectClippedToItsBox()
        {
            byte[] pdf = PagePdf("1 0 0 rg 0 0 20 20 re f /Fm1 Do", "/XObject << /Fm1 5 0 R >>", "/MediaBox [0 0 200 100] /Rotate 90",
                StreamObject("/Subtype /Form /BBox [0 0 50 50] /Matrix [1 0 0 1 100 0]", Latin1("0 0 1 rg 0 0 100 100 re f")));
            using (Bitmap image = Render(pdf, 72))
            {
                Assert.Equal(new Size(100, 200), image.Size);
                AssertColor(255, 0, 0, At(image, 5, 5));         // the page's lower left corner is the top left
                AssertColor(0, 0, 255, At(image, 25, 125));      // the form, moved by its matrix
                AssertColor(255, 255, 255, At(image, 25, 175));  // ... and clipped to its box
            }
        }

        [Fact]
        public void GetBWPageImage_IsOneBitBlackWhereThePageIsDark()
        {
            using (PDFFile file = PDFFile.Open(Write("bw.pdf", PagePdf("1 0 0 rg 10 150 40 40 re f 0.9 g 100 150 40 40 re f", "", ""))))
            using (Bitmap image = file.GetBWPageImage(0, 72))
            {
                Assert.Equal(PixelFormat.Format1bppIndexed, image.PixelFormat);
                AssertColor(0, 0, 0, At(image, 30, 30));
                AssertColor(255, 255, 255, At(image, 120, 30));
                AssertColor(255, 255, 255, At(image, 80, 100));
            }
        }

        [Fact]
        public void RenderPage_DrawsOntoAGraphicsAtAnOffsetInPixels()
        {
            using (PDFFile file = PDFFile.Open(Write("offset.pdf", PagePdf("1 0 0 rg 10 150 40 40 re f", "", ""))))
            using (var image = new Bitmap(300, 300))
            {
                image.SetResolution(96, 96);
                using (Graphics g = Graphics.FromImage(image))
                {
                    g.Clear(Color.White);
                    file.RenderPage(0, g, 48, 24);
                }
                // The square is 13 to 67 px from the page's corner, which is at (48, 24).
                AssertColor(255, 0, 0, image.GetPixel(48 + 40, 24 + 40));
                AssertColor(255, 255, 255, image.GetPixel(40, 40));
            }
        }

        [Fact]
        public void GetPageImagesAsMultipageTiff_WritesAReadableTiff()
        {
            using (PDFFile file = PDFFile.Open(Write("tiff.pdf", PagePdf("1 0 0 rg 10 150 40 40 re f", "", ""))))
            using (MemoryStream tiff = file.GetPageImagesAsMultipageTiff(72))
            {
                tiff.Position = 0;
                using (var image = new Bitmap(tiff))
                {
                    Assert.Equal(ImageFormat.Tiff.Guid, image.RawFormat.Guid);
                    Assert.Equal(200, image.Width);
                    AssertColor(255, 0, 0, image.GetPixel(30, 30));
                }
            }
        }

        [Fact]
        public void PageRenderingError_ReportsABrokenOperatorAndCancelStopsThePage()
        {
            const string content = "0 0 1 rg 10 10 re f 1 0 0 rg 100 100 50 50 re f";
            string path = Write("broken.pdf", PagePdf(content, "", ""));
            var errors = new List<PageRenderingErrorEventArgs>();
            using (PDFFile file = PDFFile.Open(path))
            {
                file.PageRenderingError += (sender, e) => errors.Add(e);
                using (Bitmap image = file.GetPageImage(0, 72))
                {
                    AssertColor(255, 0, 0, At(image, 125, 75));  // the page goes on after the error
                }
            }
            Assert.Single(errors);
            Assert.Equal(PDFPageRenderingError.ContentStreamError, errors[0].PageRenderingError);
            Assert.Equal(0, errors[0].PageNumber);
            Assert.Contains("re", errors[0].ErrorMessage);
            using (PDFFile file = PDFFile.Open(path))
            {
                file.PageRenderingError += (sender, e) => e.Cancel = true;
                using (Bitmap image = file.GetPageImage(0, 72))
                {
                    AssertColor(255, 255, 255, At(image, 125, 75));
                }
            }
        }

        [Fact]
        public void GetPageImage_DrawsAnnotationAppearancesAsPrintContentAsks()
        {
            byte[] pdf = PagePdf("", "", "/Annots [5 0 R 6 0 R]",
                Latin1("<< /Type /Annot /Subtype /Widget /Rect [100 100 150 150] /F 4 /AP << /N 7 0 R >> >>"),
                Latin1("<< /Type /Annot /Subtype /Square /Rect [10 100 60 150] /F 2 /AP << /N 7 0 R >> >>"),
                StreamObject("/Subtype /Form /BBox [0 0 10 10]", Latin1("0 1 0 rg 0 0 10 10 re f")));
            using (PDFFile file = PDFFile.Open(Write("annots.pdf", pdf)))
            {
                using (Bitmap image = file.GetPageImage(0, 72))
                {
                    AssertColor(0, 255, 0, At(image, 125, 75));      // the box fills the rectangle
                    AssertColor(255, 255, 255, At(image, 35, 75));   // a hidden annotation
                }
                using (Bitmap image = file.GetPageImage(0, 72, PDFPrintContent.Page | PDFPrintContent.Annotations))
                {
                    AssertColor(255, 255, 255, At(image, 125, 75));  // form fields left out
                }
            }
        }
        [Fact]
        public void Print_SendsTheChosenPagesThroughPrintDocumentToTheQueue()
        {
            // .ci/run sets up the CUPS queue PDF008; printing to a file gives the job as PostScript,
            // which Ghostscript turns back into a picture.
            byte[] pdf = BuildPdf("",
                Latin1("<< /Type /Catalog /Pages 2 0 R >>"),
                Latin1("<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 /MediaBox [0 0 200 200] >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /Contents 5 0 R >>"),
                Latin1("<< /Type /Page /Parent 2 0 R /Contents 6 0 R >>"),
                StreamObject("", Latin1("0 0 1 rg 10 150 40 40 re f")),
                StreamObject("", Latin1("1 0 0 rg 10 150 40 40 re f")));
            string job = Path.Combine(folder, "job.ps");
            var printer = new System.Drawing.Printing.PrinterSettings { PrinterName = "PDF008", PrintToFile = true, PrintFileName = job };
            var printed = new List<int>();
            using (PDFFile file = PDFFile.Open(Write("print.pdf", pdf)))
            {
                file.PrintProgress += (sender, e) => printed.Add(e.PageNumber);
                file.Print(new PDFPrintSettings(printer) { PageScaling = PageScaling.ActualSize, PrintRanges = "2" });
            }
            Assert.Equal(new[] { 2 }, printed);
            Assert.Contains("%%Pages: 1", File.ReadAllText(job));
            string png = Path.Combine(folder, "job.png");
            using (var gs = Process.Start(new ProcessStartInfo("gs", "-q -dBATCH -dNOPAUSE -sDEVICE=png16m -r72 -o " + png + " " + job) { UseShellExecute = false }))
            {
                gs.WaitForExit();
            }
            using (var image = new Bitmap(png))
            {
                AssertColor(255, 0, 0, image.GetPixel(30, 30));
                AssertColor(255, 255, 255, image.GetPixel(100, 100));
            }
        }
        [Fact]
        public void GetPageImage_PageSizedClipsOfAnOfficePdfAt150Dpi()
        {
            // Office writers clip every page to its box, often twice; such clips are larger than
            // libgdiplus can hold as path regions.
            const string content = "q 0 0 595 842 re W n q 0 0.5 595 841 re W* n 1 0 0 rg 10 10 50 50 re f Q Q";
            using (Bitmap image = Render(PagePdf(content, "", "/MediaBox [0 0 595 842]"), 150))
            {
                AssertColor(255, 0, 0, At(image, 35, 842 - 35));
            }
        }
    }
}
