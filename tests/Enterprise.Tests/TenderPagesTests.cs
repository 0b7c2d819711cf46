/*
 * Runs the tender-file tool's document pages end to end. StartWithProject calls Start, writes a
 * tender package holding PBZB.xml and a watermark PDF, and turns it into a project with
 * MakeProject. Each test then opens a page with ShowNodePage or RunModule. Modal boxes and dialogs
 * are run through WhileModal or Drive, whose returned text lists are searched for the expected
 * messages. Provide copies program-directory files the pages read, and Xlsx and Zip build
 * workbooks and archives in memory. Files go into one shared TenderPages directory, with a
 * different project name per test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TorveRex;
using TorveRex.Bizlogic.@global;
using TorveRex.PlugIn;
using TorveRex.UI;
using Xunit;
using static Enterprise.Tests.TenderProjectTests;
using static Enterprise.Tests.TenderToolTests;

namespace Enterprise.Tests
{
    /// <summary>
    /// 投标文件制作工具的文档页面：表格附件（26）、开标一览表（9、19）、上传投标文件、操作指南、生成当前页 PDF，各经调度运行。
    /// 表格转 PDF 用 LibreOffice（.ci/run 安装）。
    /// </summary>
    public class TenderPagesTests
    {
        /// <summary>
        /// The directory is created once by the static initializer and shared by every test in the
        /// class.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TenderPages")).FullName;
        /// <summary>
        /// The export tests compare exported files byte for byte against these bytes, so the
        /// attachment must be copied out unchanged.
        /// </summary>
        static readonly byte[] Sheet = Xlsx("QUALIFICATION");

        /// <summary>
        /// 只有一个单元格（A1 为 text）的 Excel 工作簿。
        /// </summary>
        static byte[] Xlsx(string text)
        {
            const string rels = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            Dictionary<string, string> parts = new Dictionary<string, string>
            {
                { "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>"
                    + "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>" },
                { "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rels + "/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>" },
                { "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"" + rels + "\"><sheets><sheet name=\"S\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>" },
                { "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"" + rels + "/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>" },
                { "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData><row r=\"1\"><c r=\"A1\" t=\"inlineStr\"><is><t>" + text + "</t></is></c></row></sheetData></worksheet>" },
            };
            return Zip(parts.ToDictionary(p => p.Key, p => Encoding.UTF8.GetBytes(p.Value)));
        }

        internal static byte[] Zip(Dictionary<string, byte[]> files)
        {
            using (MemoryStream data = new MemoryStream())
            {
                // leaveOpen is true, so the MemoryStream is still readable after the archive is
                // disposed.
                using (ZipArchive zip = new ZipArchive(data, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> file in files)
                    {
                        using (Stream stream = zip.CreateEntry(file.Key).Open())
                        {
                            stream.Write(file.Value, 0, file.Value.Length);
                        }
                    }
                }
                // The archive was disposed just above, which writes its central directory, so
                // these bytes are a complete zip.
                return data.ToArray();
            }
        }

        /// <summary>
        /// 水印：一页 200×100 的 PDF，整页是灰色的方块。
        /// </summary>
        static byte[] WaterPdf()
        {
            // The content stream "0.5 g 0 0 200 100 re f" sets a 50% gray fill and fills the whole
            // 200×100 page. /Length 22 is that line's byte count.
            return TenderProjectTests.Pdf(" /Contents 4 0 R", "<< /Length 22 >>\nstream\n0.5 g 0 0 200 100 re f\nendstream");
        }

        static string Node(string catalog, string name, string displayType, byte[] content)
        {
            // One TBFileMx element: catalog, name, display type, IsNeedQianZhang fixed at "0", and
            // the content as base64.
            return "<TBFileMx FileCatalog=\"" + catalog + "\" FileName=\"" + name + "\" DisplayType=\"" + displayType + "\" IsNeedQianZhang=\"0\" FileBase64=\"" + Convert.ToBase64String(content) + "\" />";
        }

        /// <summary>
        /// 启动工具（显示主窗口）并由招标文件包建立项目：开标一览表（9）、表格附件（26）、损坏的表格（26），包中有水印文件（FileType 108）。
        /// </summary>
        static frmMain StartWithProject(string name, string settings = "")
        {
            frmMain main = Start(settings);
            // The three attachments are: 01 开标一览表 (type 9, empty), 02 资格表 (type 26, Sheet) and 03
            // 损坏表 (type 26, bytes that are not a readable workbook). ZBFile 108 names 水印.pdf, and
            // the single KBYiLanBiao item holds 1000, which the summary test reads back.
            string pbzb = "<XiangMuInfo><BiaoShu><ZBInfo GCBH=\"BD-02\" GCMC=\"页面标段\" XiangMuMC=\"页面项目\" UseZBTempCode=\"T01\" /><TBFileTender>"
                + Node("01", "开标一览表", "9", new byte[0]) + Node("02", "资格表", "26", Sheet) + Node("03", "损坏表", "26", Encoding.ASCII.GetBytes("PK\u0003\u0004 damaged"))
                + "</TBFileTender><ZBFileTender><ZBFile FileType=\"108\" FileName=\"水印.pdf\" /></ZBFileTender>"
                + "<KBYiLanBiao><Item ID=\"1\" MC=\"投标总价\" DW=\"元\" Type=\"1\" Value=\"1000\" /></KBYiLanBiao></BiaoShu></XiangMuInfo>";
            string package = Path.Combine(Dir, name + ".bdzZF");
            File.WriteAllBytes(package, Zip(new Dictionary<string, byte[]> { { "PBZB.xml", Encoding.UTF8.GetBytes(pbzb) }, { "水印.pdf", WaterPdf() } }));
            MakeProject(Path.Combine(Dir, name + ".bdzXM"), package);
            main.Show();
            return main;
        }

        /// <summary>
        /// 测试时程序目录（Application.StartupPath）是测试宿主的目录：把程序目录下的文件（模板、操作说明）放到那里。
        /// </summary>
        static void Provide(string file)
        {
            string target = Path.Combine(Application.StartupPath, file);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            // The copy overwrites and creates the subfolder first, so calling Provide twice is
            // harmless.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), target, true);
        }

        /// <summary>
        /// 在 Mono 的保存对话框里填入文件名并按“保存”。
        /// </summary>
        static void SaveAs(Form form, string path)
        {
            // The second ComboBox of Mono's dialog form takes the path. The button is found by its
            // English caption "Save".
            form.Controls.OfType<ComboBox>().ElementAt(1).Text = path;
            form.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        }

        [Fact]
        public void SpreadsheetPage_ShowsTheSheetWatermarked_RefusesEditing_AndTheCurrentPagePdfIsMadeAgain()
        {
            frmMain main = StartWithProject("表格");
            ProjectFileInfo projectFileInfo = TBContext.Instance.ProjectFileInfo;
            BaseForm page = main.ShowNodePage("资格表", "02", "26");
            // Display type 26 opens the spreadsheet import page.
            Assert.IsType<TorveRex.UI.DORRIRIA.frmExcelImport>(page);

            FileShowCtl show = Find<FileShowCtl>(page);
            Assert.EndsWith("_water.pdf", show.FilePath);
            Bitmap image = (Bitmap)Find<PictureBox>(show).Image;
            // The centre pixel's red lies between 100 and 160, around the watermark's 0.5 gray
            // (about 128).
            Assert.InRange(image.GetPixel(image.Width / 2, image.Height / 2).R, 100, 160);
            // At least one pixel in the top quarter has red below 100, darker than the watermark,
            // so the sheet's content shows on top of it.
            Assert.Contains(Enumerable.Range(0, image.Height / 4), y => Enumerable.Range(0, image.Width).Any(x => image.GetPixel(x, y).R < 100));
            Assert.Equal("8", projectFileInfo.GetFileLX("资格表", "02"));
            Assert.True(File.Exists(projectFileInfo.GetPDFFile("资格表", "02")));

            Assert.Contains("该类型文档暂不支持编辑功能！", WhileModal(() => Click(page, "btnEdit")));

            // Deleting the PDF first shows that ConvertToPDFProcess makes it again. Afterwards no
            // frmProcess window may remain open.
            projectFileInfo.DeletePDF("资格表", "02");
            List<string> texts = WhileModal(() => main.RunModule("LorroLin.ConvertToPDFProcess"));
            Assert.Contains("生成PDF文件成功！", texts);
            Assert.True(File.Exists(projectFileInfo.GetPDFFile("资格表", "02")));
            Assert.Empty(Application.OpenForms.OfType<GarteRel.frmProcess>());
            main.Close();
        }

        [Fact]
        public void SpreadsheetPage_ExportsTemplateOriginalAndAllTemplates()
        {
            frmMain main = StartWithProject("导出");
            BaseForm page = main.ShowNodePage("资格表", "02", "26");
            string output = Directory.CreateDirectory(Path.Combine(Dir, "导出" + Guid.NewGuid().ToString("N"))).FullName;
            List<string> names = new List<string>();
            // Returns an action only when the form's dialog is a SaveFileDialog, and null
            // otherwise. The action records the proposed name and filter, then saves to 1.xlsx,
            // 2.xlsx and so on in call order.
            Func<Form, Action> save = form => DialogOf(form) is SaveFileDialog ? () =>
            {
                SaveFileDialog dialog = (SaveFileDialog)DialogOf(form);
                names.Add(dialog.FileName + "|" + dialog.Filter);
                SaveAs(form, Path.Combine(output, names.Count + ".xlsx"));
            } : (Action)null;

            List<string> texts = Drive(() => Click(page, "btnStartImportFile"), save);
            texts.AddRange(Drive(() => Click(page, "btnExp"), save));
            // The template export proposes the sheet's name, while the original export prefixes it
            // with the project name 页面项目.
            Assert.Equal(new[] { "资格表|支持文件类型(*.xlsx)|*.xlsx", "页面项目资格表.xlsx|支持文件类型(*.xlsx)|*.xlsx" }, names);
            Assert.Equal(Sheet, File.ReadAllBytes(Path.Combine(output, "1.xlsx")));
            Assert.Equal(Sheet, File.ReadAllBytes(Path.Combine(output, "2.xlsx")));
            Assert.Contains("已成功导出原始文档!", texts);
            Assert.Contains("导出成功!", texts);

            // 导出全部模板：写出后交给 Explorer，Linux 上没有这个程序
            Assert.Throws<Win32Exception>(() => Drive(() => Click(page, "btnStartImportAllFile"), form => () =>
            {
                ((FolderBrowserDialog)DialogOf(form)).SelectedPath = output;
                form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            }));
            // The export creates exactly one folder under output, with a 页面标段 subfolder holding
            // both type-26 attachments, the damaged one included. The ordinal sort fixes the
            // comparison order.
            string folder = Directory.GetDirectories(output).Single();
            Assert.Equal(new[] { "损坏表.xlsx", "资格表.xlsx" }, Directory.GetFiles(Path.Combine(folder, "页面标段")).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            main.Close();
        }

        [Fact]
        public void ConvertToPDFProcess_OnASheetTheConverterCannotRead_ReportsTheConverterError()
        {
            frmMain main = StartWithProject("损坏");
            // 转换程序自己的提示框（标题“转换PDF”）
            Assert.Contains("转换PDF", WhileModal(() => main.ShowNodePage("损坏表", "03", "26")));

            // 再次转换（上次的副本还在）

            List<string> texts = WhileModal(() => main.RunModule("LorroLin.ConvertToPDFProcess"));
            // The message names the converted copy as catalog_name.xlsx, and no PDF is left for
            // that attachment.
            Assert.Contains(texts, t => t.StartsWith("生成PDF出错转换PDF失败：03_损坏表.xlsx 无法转换。"));
            Assert.False(File.Exists(TBContext.Instance.ProjectFileInfo.GetPDFFile("损坏表", "03")));
            main.Close();
        }

        [Fact]
        public void SummaryFormPage_OpensFor9And19_AndLeavingItKeepsTheStoredValues()
        {
            // Type 19 resolves to the same form that type 9 opens.
            Assert.Equal(typeof(TorveRex.UI.DORRIRIA.TBYLBFrm), frmMain.FindModule("19"));
            frmMain main = StartWithProject("一览表");
            Provide("Template/开标一览表.html");
            BaseForm page = main.ShowNodePage("开标一览表", "01", "9");
            Assert.IsType<TorveRex.UI.DORRIRIA.TBYLBFrm>(page);
            // The page copies the provided template into TemplateTmpPath.
            Assert.True(File.Exists(TBContext.Instance.TemplateTmpPath + "开标一览表.html"));

            Assert.NotNull(main.ShowNodePage("资格表", "02", "26"));
            // After switching to another page, TBYiLanBiao still holds the 1000 from the package.
            Assert.Equal("1000", TBContext.Instance.ProjectFileInfo.ExecuteDataView("select Value from TBYiLanBiao")[0]["Value"]);
            main.Close();
        }

        [Theory]
        [InlineData("28", "此处预览将不会显示图纸文件，不会影响正常投标。")]
        [InlineData("5", "如预览未显示签章信息，将不会影响正常投标/应答，签章信息以文件列表中的签章情况为准。")]
        public void UploadPage_HintFollowsPdfOpenType_PreviewShowsAGeneratedPdf(string pdfOpenType, string hint)
        {
            // The settings string passes PdfOpenType to Start; each row expects the hint text for
            // its value.
            frmMain main = StartWithProject("上传" + pdfOpenType, "PdfOpenType=" + pdfOpenType);
            main.ShowNodePage("资格表", "02", "26");
            main.RunModule("TorveRex.UI.dradarix.GenBiaoShu.TBFileUpload");

            BaseForm page = TBContext.Instance.CurrentBaseForm;
            Assert.Equal(hint, page.Controls.Find("lblInfo", true)[0].Text);
            // The list shows only 资格表, whose PDF was made when its page was opened above.
            Assert.Equal(new[] { "资格表" }, ((DataView)Find<ListBox>(page).DataSource).Cast<DataRowView>().Select(r => r["RealName"]));
            Assert.EndsWith("02_资格表.pdf", Find<FileShowCtl>(page).FilePath);
            main.Close();
        }

        [Fact]
        public void Question_OpensTheAreasOperatingGuideModeless()
        {
            frmMain main = Start();
            Provide("dradarix/操作说明.pdf");
            main.RunModule("M_Question");
            frmViewHelpPDF help = Application.OpenForms.OfType<frmViewHelpPDF>().Single();
            FileShowCtl show = Find<FileShowCtl>(help);
            // Waits up to 100 × 50 ms = 5 s for FilePath to be set.
            for (int i = 0; i < 100 && show.FilePath == null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.False(help.Modal);
            Assert.Equal("操作指南", help.Text);
            Assert.False(help.lblPrompt.Visible || help.lblCAhelp.Visible);
            // The path is joined with backslashes, whatever the platform's separator.
            Assert.Equal(Application.StartupPath + "\\dradarix\\操作说明.pdf", show.FilePath);
            Assert.Equal(2, Find<Panel>(show).Controls.Count);
            help.Close();
        }

        [Fact]
        public void Manual_OpensAsTheCurrentPage()
        {
            // Mono 的 WebBrowser 没有引擎：TB_Manual.html 载不进来，Url 读回 null
            frmMain main = Start();
            main.Show();
            // RunModule returns the form it opened, and that form becomes the current page.
            LorroLin.ManualForm manual = (LorroLin.ManualForm)main.RunModule("LorroLin.ManualForm");
            Assert.Same(manual, TBContext.Instance.CurrentBaseForm);
            Assert.True(manual.Visible);
        }
    }
}
