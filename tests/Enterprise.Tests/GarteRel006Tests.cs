/*
 * Checks the progress dialog and the Word picture compressor. Each instance works in its own
 * temporary folder, which Dispose removes. WriteSample builds a .docx with pictures in both the
 * body and the header, and DoCompress runs on it while its two events are recorded. Pictures then
 * reopens the input and the output, so their image parts can be compared by relationship id,
 * content type and bytes. The dialog check shows the form, sets its properties and reads its child
 * controls back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DSkin.Controls;
using GarteRel;
using Xunit;
using A = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Enterprise.Tests
{
    public class GarteRel006Tests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every test its own folder, so tests never share in.docx or
        /// out.docx.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "garterel-" + Guid.NewGuid().ToString("N"));

        public GarteRel006Tests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete also removes the out subfolder that DoCompress creates inside
            // the folder.
            Directory.Delete(folder, true);
            // the temporary folder (StartupPath + hidden string 78) stays when the input can't be opened
            string temp = System.Windows.Forms.Application.StartupPath + "#78";
            if (Directory.Exists(temp))
            {
                Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void FrmProcess_ShowsTitleMessageAndProgress()
        {
            // With IsShowCloseBox false, the closeBox control is asserted to be hidden.
            frmProcess dialog = new frmProcess { Title = "压缩图片", Message = "第 1 张", Minimum = 0, Maximum = 50, IsShowCloseBox = false };
            dialog.Show();
            dialog.CurrentValue = 20;
            dialog.BatchMessage = "<b>批次</b> 1/3";
            // Setting an empty batch message afterwards still leaves the earlier text in
            // lblBatchInfo, as asserted below, and the label's Text comes back without the HTML
            // tags.
            dialog.BatchMessage = "";
            Assert.Equal("压缩图片", Ui.Field<DSkinLabel>(dialog, "lblTitle").Text);
            Assert.Equal("第 1 张", Ui.Field<DSkinLabel>(dialog, "lblStatus").Text);
            Assert.Equal("批次 1/3", Ui.Field<DSkinHtmlLabel>(dialog, "lblBatchInfo").Text);
            Assert.Equal(50, dialog.progressBar1.Maximum);
            Assert.Equal(20, dialog.progressBar1.Value);
            Assert.False(Ui.Field<DSkinLabel>(dialog, "closeBox").Visible);
            dialog.Close();
        }

        [Fact]
        public void DoCompress_ReencodesEveryPictureAndReportsProgress()
        {
            string input = Path.Combine(folder, "in.docx");
            // The out subfolder does not exist yet, so DoCompress has to write into a directory
            // that is missing when it starts.
            string output = Path.Combine(folder, "out", "out.docx");
            WriteSample(input);
            CompressWordImage compress = new CompressWordImage();
            List<string> init = new List<string>();
            List<int> progress = new List<int>();
            // The step, message, maximum and percent are joined into one string, so the whole
            // InitProcessBar call can be compared at once.
            compress.InitProcessBar += (step, msg, max, percent) => init.Add(step + " " + msg + " " + max + " " + percent);
            compress.Process += (step, msg, max, percent) => progress.Add(percent);

            compress.DoCompress(input, output);

            // InitProcessBar fires exactly once, with the same value as step and message, a
            // maximum of 100 and a percent of 0.
            Assert.Equal(new[] { "#36 #36 100 0" }, init);
            // Process reports 0 first and then once per picture, rounded: 1 of 3 gives 33, 2 of 3
            // gives 67 and 3 of 3 gives 100.
            Assert.Equal(new[] { 0, 33, 67, 100 }, progress);
            Assert.True(new FileInfo(output).Length < new FileInfo(input).Length);
            List<(string Id, string Type, byte[] Bytes)> before = Pictures(input), after = Pictures(output);
            // every picture, the header's too, points at a new part
            Assert.Equal(3, after.Count);
            // An id is the part URI plus the relationship id, so an empty intersection means every
            // blip in the output refers to a relationship that was not in the input.
            Assert.Empty(before.Select(p => p.Id).Intersect(after.Select(p => p.Id)));
            // The sample JPEG was saved at quality 100, so re-encoding it must make its bytes
            // smaller.
            Assert.True(after.Single(p => p.Type == "image/jpeg").Bytes.Length < before.Single(p => p.Type == "image/jpeg").Bytes.Length);
        }

        [Fact]
        public void DoCompress_ThrowsWhenTheInputIsNoDocx()
        {
            string input = Path.Combine(folder, "in.docx");
            File.WriteAllText(input, "not a Word document");
            // Assert.Throws matches the exact type Exception, not a subclass of it.
            Exception error = Assert.Throws<Exception>(() => new CompressWordImage().DoCompress(input, Path.Combine(folder, "out.docx")));
            Assert.Equal("#66", error.Message);
            // A failed open must not leave a partial output file behind.
            Assert.False(File.Exists(Path.Combine(folder, "out.docx")));
        }

        /// <summary>Relationship id, content type and bytes of every picture of the body and the header.</summary>
        private static List<(string Id, string Type, byte[] Bytes)> Pictures(string path)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(path, false))
            {
                // The main part comes first, so the body's pictures come before the header's
                // pictures in the list.
                IEnumerable<OpenXmlPart> parts = new OpenXmlPart[] { doc.MainDocumentPart }.Concat(doc.MainDocumentPart.HeaderParts);
                return parts.SelectMany(part => part.RootElement.Descendants<A.Blip>().Select(blip =>
                {
                    // Each blip's Embed is a relationship id local to its own part, so it is
                    // resolved on that part and not on the document.
                    ImagePart image = (ImagePart)part.GetPartById(blip.Embed);
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        image.GetStream().CopyTo(bytes);
                        // Prefixing the part URI keeps the ids apart when the body and the header
                        // happen to use the same relationship id.
                        return (part.Uri + "#" + blip.Embed.Value, image.ContentType, bytes.ToArray());
                    }
                })).ToList();
            }
        }

        /// <summary>A .docx with a PNG and a JPEG (quality 100) in the body and a PNG in the header.</summary>
        internal static void WriteSample(string path)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = doc.AddMainDocumentPart();
                // The header part is added before the body is built, because the SectionProperties
                // reference needs main.GetIdOfPart(header).
                HeaderPart header = main.AddNewPart<HeaderPart>();
                header.Header = new W.Header(new W.Paragraph(new W.Run(Picture(header, "image/png", Sample(ImageFormat.Png)))));
                main.Document = new W.Document(new W.Body(
                    new W.Paragraph(new W.Run(Picture(main, "image/png", Sample(ImageFormat.Png)))),
                    new W.Paragraph(new W.Run(Picture(main, "image/jpeg", Sample(ImageFormat.Jpeg)))),
                    new W.SectionProperties(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(header) })));
            }
        }

        private static W.Drawing Picture(OpenXmlPart part, string contentType, byte[] bytes)
        {
            // A null id lets the SDK choose the relationship id, which GetIdOfPart reads back for
            // the blip.
            ImagePart image = part.AddNewPart<ImagePart>(contentType, null);
            using (Stream stream = image.GetStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            return new W.Drawing(new DocumentFormat.OpenXml.Drawing.Wordprocessing.Inline(new A.Graphic(new A.GraphicData(
                new DocumentFormat.OpenXml.Drawing.Pictures.Picture(new DocumentFormat.OpenXml.Drawing.Pictures.BlipFill(new A.Blip { Embed = part.GetIdOfPart(image) })))
            { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" })));
        }

        private static byte[] Sample(ImageFormat format)
        {
            // The fixed seed 7 gives both samples the same noise on every run, so the size
            // comparisons are repeatable.
            Random random = new Random(7);
            using (Bitmap bitmap = new Bitmap(240, 160))
            using (MemoryStream stream = new MemoryStream())
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        // x reaches 239 and y reaches 159, both inside 0 to 255. The random blue
                        // channel keeps the images from compressing to almost nothing.
                        bitmap.SetPixel(x, y, Color.FromArgb(x, y, random.Next(256)));
                    }
                }
                if (format.Equals(ImageFormat.Jpeg))
                {
                    EncoderParameters quality = new EncoderParameters(1);
                    // The JPEG encoder is chosen explicitly so that quality 100 can be passed,
                    // which leaves the compressor room to shrink the picture.
                    quality.Param[0] = new EncoderParameter(Encoder.Quality, 100L);
                    bitmap.Save(stream, ImageCodecInfo.GetImageEncoders().First(codec => codec.MimeType == "image/jpeg"), quality);
                }
                else
                {
                    bitmap.Save(stream, format);
                }
                return stream.ToArray();
            }
        }
    }
}
