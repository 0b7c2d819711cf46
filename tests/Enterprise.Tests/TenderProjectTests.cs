/*
 * Tests the tender tool's project-file and tender-package flows by building packages on the fly
 * and driving the modal windows each menu module opens. Package zips a PBZB.xml assembled from
 * Pbzb, Node and ZBFile together with file entries, where PDF entries are one-page PDFs from Pdf.
 * MakeProject unpacks such a package and creates and opens a project from it without any dialog.
 * Tests run a module through frmMain.RunModule inside Drive, whose handler uses DialogOf to tell
 * file and folder dialogs from ordinary forms and answers them with ChooseFile or Click.
 * Assertions then read the collected window texts, the project state in TBContext.Instance and the
 * project tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LorroLin;
using TorveRex;
using TorveRex.Bizlogic.@global;
using Xunit;
using static Enterprise.Tests.TenderToolTests;

namespace Enterprise.Tests
{
    /// <summary>
    /// 投标文件制作工具的项目文件与招标文件包：新建、打开、招标基本信息、答疑对比与导入、解开招标文件、查看文件，各经菜单调度运行。
    /// </summary>
    public class TenderProjectTests
    {
        /// <summary>
        /// Created once, when the class is first used; CreateDirectory returns an existing folder
        /// as is, so files from earlier runs can remain, which is why some tests delete their
        /// target first or use a fresh GUID-named folder.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "TenderProject")).FullName;

        static string Pbzb(string tempCode, string nodes, string zbFiles, string extra = "")
        {
            // The tender info is fixed (GCBH BD-01, section name 测试标段 and so on) except the
            // template code; nodes go inside TBFileTender, zbFiles inside ZBFileTender, and extra
            // follows them inside BiaoShu. The fixed EcoMain element is what the unpack test
            // expects to find in 工程量清单.xml.
            return "<XiangMuInfo><BiaoShu><ZBInfo XMType=\"1\" GCBH=\"BD-01\" GCMC=\"测试标段\" XiangMuMC=\"测试项目\" ZBDL=\"测试代理\" JSDW=\"测试建设单位\" UseZBTempName=\"测试范本\" UseZBTempCode=\""
                + tempCode + "\" BiaoDuanType=\"1\" IsZGYS=\"0\" /><TBFileTender>" + nodes + "</TBFileTender><ZBFileTender>" + zbFiles + "</ZBFileTender>" + extra
                + "</BiaoShu><JingJiBiao><EcoMain><QdItem MC=\"货架\" /></EcoMain></JingJiBiao></XiangMuInfo>";
        }

        static string Node(string catalog, string name, string content)
        {
            // The content is stored as Base64 of its UTF-8 bytes; the answer-import test reads
            // BinFile back as UTF-8 and expects, for example, 承诺（修改）. The new-file test expects
            // catalog 0101 to appear as a child of 01 in the tree.
            return "<TBFileMx FileCatalog=\"" + catalog + "\" FileName=\"" + name + "\" DisplayType=\"24\" IsNeedQianZhang=\"1\" FileBase64=\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(content)) + "\" />";
        }

        static string ZBFile(string type, string name)
        {
            // Only FileType and FileName vary; the answer-import test later looks up the file
            // stored for type 107.
            return "<ZBFile FileType=\"" + type + "\" FileName=\"" + name + "\" SignatureType=\"\" TenderLx=\"1\" />";
        }

        /// <summary>
        /// 招标文件包：PBZB.xml（为 null 时没有）和各文件（PDF 文件为一页的 PDF，其他为一行文字）。
        /// </summary>
        static string Package(string name, string pbzb, params string[] files)
        {
            string path = Path.Combine(Dir, name);
            // ToDictionary throws on a repeated name, so each file may be listed once; names are
            // used verbatim as entry names, including ones with ../ segments.
            Dictionary<string, byte[]> entries = files.ToDictionary(f => f, f => f.EndsWith(".pdf") ? Pdf() : Encoding.UTF8.GetBytes("内容：" + f));
            // A null pbzb yields a package with no PBZB.xml, which the refusal test relies on;
            // passing a file named PBZB.xml as well would make Add throw.
            if (pbzb != null)
            {
                entries.Add("PBZB.xml", Encoding.UTF8.GetBytes(pbzb));
            }
            File.WriteAllBytes(path, TenderPagesTests.Zip(entries));
            return path;
        }

        /// <summary>
        /// 一页 200×100 的 PDF；page 是页面字典中 MediaBox 之后的部分，extra 是其后的对象（从 4 号起）。
        /// </summary>
        internal static byte[] Pdf(string page = "", params string[] extra)
        {
            // Objects are numbered from 1 in array order: catalog 1, page tree 2, the page 3, and
            // the extra objects from 4 on, which is why page and extra may refer to 4 0 R and
            // later numbers.
            string[] objects = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>", "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 100]" + page + " >>" }.Concat(extra).ToArray();
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                // Each offset is the character count before the object header; it equals the byte
                // offset because the text is encoded as ASCII, one byte per character.
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            // The cross-reference table holds the free entry 0 followed by one ten-digit offset
            // per object; with only the three base objects the subsection reads 0 4 and the
            // trailer says /Size 4.
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n").Append(string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
            // startxref points at the position saved just before the table was written.
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// 由招标文件包建立项目文件并打开。
        /// </summary>
        internal static void MakeProject(string project, string package)
        {
            // Uses the same area code that Start writes into the settings and unpacks into the
            // shared unpack folder.
            ZBFileInfo zbFileInfo = ZBFileInfo.CreateInstance("dradarix", Path.Combine(Dir, "unpack"));
            zbFileInfo.InitFormFile(package);
            zbFileInfo.SeparateZBFile();
            // The steps run in order: load and split the package, open the project path with the
            // flag set, then fill it with NewProject; no window is shown, so tests can call this
            // outside Drive.
            TBContext.Instance.ProjectFileInfo.OpenProject(project, true);
            TBContext.Instance.ProjectFileInfo.NewProject(zbFileInfo);
        }

        /// <summary>
        /// Mono 的文件、目录对话框是一个窗体，它的 owner 字段是对话框对象。
        /// </summary>
        internal static CommonDialog DialogOf(Form form)
        {
            // Ordinary forms have no such private field and give null, so callers treat null as
            // "not a dialog"; a field holding something other than a CommonDialog also gives null.
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
            return owner == null ? null : owner.GetValue(form) as CommonDialog;
        }

        /// <summary>
        /// 在 Mono 的文件对话框里填入文件名并按“打开”。
        /// </summary>
        static void ChooseFile(Form form, string path)
        {
            // Relies on the dialog's control order and English labels: the second ComboBox takes
            // the file name and the button labelled Open confirms it; fewer than two combo boxes
            // makes ElementAt throw.
            form.Controls.OfType<ComboBox>().ElementAt(1).Text = path;
            form.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
        }

        /// <summary>
        /// Find searches every descendant; a missing name throws on the [0] index and a non-button
        /// control fails the cast.
        /// </summary>
        internal static void Click(Form form, string name)
        {
            ((Button)form.Controls.Find(name, true)[0]).PerformClick();
        }

        static TreeNode ProjectRoot(frmMain main)
        {
            // Takes the first TreeView found under the main window and its first node, which the
            // tests expect to carry the section name GCMC.
            return Find<TreeView>(main).Nodes[0];
        }

        [Fact]
        public void NewFile_UnitNameOnlyThroughMemberLogin_CreatesProjectWithItsTree()
        {
            frmMain main = Start();
            // The package has chapter 01 with child 0101, chapter 02 and one attached file 正文.pdf
            // of type 101.
            string package = Package("新建.bdzZF", Pbzb("T01", Node("01", "第一章", "") + Node("0101", "投标函", "函") + Node("02", "第二章", ""), ZBFile("101", "正文.pdf")), "正文.pdf");
            string project = Path.Combine(Dir, "新建.bdzXM");
            // Removes a project left by an earlier run so the new-file flow starts without it.
            File.Delete(project);
            // A page already shown beforehand; the test expects creating the project to dispose it
            // and leave no current page.
            BaseForm oldPage = new BaseForm();
            main.ShowPage(oldPage);
            List<string> filters = new List<string>();
            bool dwNameEnabled = true;
            string dwNameAfterLogin = null;
            // One handler serves every modal window: file dialogs get the package, the member
            // login gets demo credentials and the new-project form gets the script below; every
            // other window is closed.
            List<string> texts = Drive(() => main.RunModule("M_NewFile"), form =>
            {
                FileDialog fileDialog = DialogOf(form) as FileDialog;
                if (fileDialog != null)
                {
                    return () =>
                    {
                        filters.Add(fileDialog.Filter);
                        ChooseFile(form, package);
                    };
                }
                if (form is InputHYLoginID)
                {
                    return () =>
                    {
                        form.Controls.Find("txtLoginID", true)[0].Text = "demo";
                        form.Controls.Find("txtPassword", true)[0].Text = "123456";
                        Click(form, "btnOK");
                    };
                }
                if (!(form is LorroLin.frmNew))
                {
                    return null;
                }
                // Runs on the form's own message loop, so the file dialog and the login window
                // opened by these clicks are picked up by the same timer. The first btnNew, with
                // no unit name yet, produces the 读取单位名称 prompt; btnReadCA opens the login, after
                // which the name box holds the unit name, and the second btnNew creates the
                // project.
                return () =>
                {
                    TextBox dwName = (TextBox)form.Controls.Find("txtDWName", true)[0];
                    dwNameEnabled = dwName.Enabled;
                    Click(form, "btnNew");
                    Click(form, "btnZBFile");
                    form.Controls.Find("txtPrjFile", true)[0].Text = project;
                    Click(form, "btnReadCA");
                    dwNameAfterLogin = dwName.Text;
                    Click(form, "btnNew");
                };
            });
            // The name box is disabled, so the unit name can only come from the login.
            Assert.False(dwNameEnabled);
            Assert.Contains("请点击'读取单位名称'按钮获取投标单位名称!", texts);
            Assert.Equal("比德测试投标单位", dwNameAfterLogin);
            // Exactly one filter recorded means the file dialog was shown once.
            Assert.Equal(new[] { "招标文件、资格审查文件|*.bdzZF;*.bdzZS" }, filters);

            ProjectFileInfo projectFileInfo = TBContext.Instance.ProjectFileInfo;
            Assert.Equal(project, projectFileInfo.FileName);
            Assert.True(oldPage.IsDisposed);
            Assert.Null(TBContext.Instance.CurrentBaseForm);
            Assert.Equal("BD-01", projectFileInfo.CurrentProject.GCBH);
            Assert.Equal("比德测试投标单位", TBContext.Instance.TBDW);
            // The project's extra info holds exactly these two keys, compared after sorting.
            Assert.Equal(new[] { "DanWeiGuid", "TBDW" }, projectFileInfo.GetProjectInforEx().Cast<DataRowView>().Select(r => r["KeyName"].ToString()).OrderBy(k => k));
            Assert.True(File.Exists(projectFileInfo.PbzbPath));
            TreeNode root = ProjectRoot(main);
            Assert.Equal("测试标段", root.Text);
            Assert.Equal(new[] { "第一章", "第二章" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("投标函", root.Nodes[0].Nodes[0].Text);
        }

        [Fact]
        public void NewFile_RefusesPackagesWithoutPBZBOrNotZip()
        {
            frmMain main = Start();
            // The first package lacks PBZB.xml and the second path is overwritten with plain text;
            // each btnZBFile click dequeues one of them.
            Queue<string> packages = new Queue<string>(new[] { Package("无PBZB.bdzZF", null, "正文.pdf"), Path.Combine(Dir, "文本.bdzZF") });
            File.WriteAllText(packages.Last(), "不是 zip");
            string chosen = null;
            List<string> texts = Drive(() => main.RunModule("M_NewFile"), form =>
            {
                if (DialogOf(form) is FileDialog)
                {
                    return () => ChooseFile(form, packages.Dequeue());
                }
                if (!(form is LorroLin.frmNew))
                {
                    return null;
                }
                return () =>
                {
                    Click(form, "btnZBFile");
                    Click(form, "btnZBFile");
                    chosen = form.Controls.Find("txtZBFile", true)[0].Text;
                    form.Close();
                };
            });
            // After both refusals the package box is still empty.
            Assert.Equal("", chosen);
            Assert.Contains("“无PBZB.bdzZF”不是有效的招标文件：没有 PBZB.xml。", texts);
            Assert.Contains("“文本.bdzZF”不是有效的招标文件。", texts);
        }

        [Fact]
        public void OpenFile_ZhongYanProjectInitialisesCAThenOpens()
        {
            // The Area setting given here follows the default Area line, and the test expects the
            // area-specific ProjectFileInfo subtype.
            Start("Area=中盐");
            Assert.IsType<TorveRex.Bizlogic.中盐.ProjectFileInfo>(TBContext.Instance.ProjectFileInfo);
            string project = Path.Combine(Dir, "打开.bdzXM");
            MakeProject(project, Package("打开.bdzZF", Pbzb("T01", Node("01", "投标函", "函"), ""), "正文.pdf"));
            bool opened = true;
            // A handler that returns null closes each window after its text is collected; opening
            // a missing path returns false and reports it.
            List<string> texts = Drive(() => opened = TBContext.Instance.ProjectFileInfo.OpenProject(Path.Combine(Dir, "没有.bdzXM")), form => null);
            Assert.False(opened);
            Assert.Contains("项目文件不存在：" + Path.Combine(Dir, "没有.bdzXM"), texts);

            // A fresh start gives a new main window and context before opening through the menu.
            frmMain main = Start("Area=中盐");
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyyMMdd") + ".log");
            // Counts today's log lines first so that only lines written during the open are
            // checked.
            int logLines = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
            // Searches the second-level menu items for the one labelled 打开项目文件.
            ToolStripItem open = main.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.Cast<ToolStripItem>()).First(i => i.Text == "打开项目文件");
            // Every modal window is treated as the file dialog here.
            Drive(() => open.PerformClick(), form => () => ChooseFile(form, project));

            Assert.Equal("BD-01", TBContext.Instance.ProjectFileInfo.CurrentProject.GCBH);
            Assert.Equal("投标函", ProjectRoot(main).Nodes[0].Text);
            Assert.Contains(File.ReadAllLines(log).Skip(logLines), line => line.Contains("CA驱动模式"));
        }

        [Fact]
        public void ZBInfor_ShowsSixRowsOfTheTender()
        {
            frmMain main = Start();
            // A package with no nodes and no attached files is enough for the info page.
            MakeProject(Path.Combine(Dir, "信息.bdzXM"), Package("信息.bdzZF", Pbzb("T01", "", "")));
            main.Show();
            main.RunModule("TorveRex.UI.DORRIRIA.ZBInfor");
            // The grid's DataSource is a DataTable with Name and Content columns; its six rows
            // map, in order, GCBH, GCMC, ZBDL, JSDW, UseZBTempName and UseZBTempCode, for example
            // 范本编号=T01.
            DataTable rows = ((DataTable)Find<DataGridView>(TBContext.Instance.CurrentBaseForm).DataSource);
            Assert.Equal(new[] { "标段（包）编号=BD-01", "标段（包）名称=测试标段", "采购代理=测试代理", "采购人=测试建设单位", "范本名称=测试范本", "范本编号=T01" },
                rows.Rows.Cast<DataRow>().Select(r => r["Name"] + "=" + r["Content"]));
            main.Close();
        }

        [Fact]
        public void DYFileCompare_MarksEachEntry_AndImportsTheChosenChanges()
        {
            frmMain main = Start();
            string nodes = Node("01", "投标函", "函") + Node("02", "承诺书", "承诺") + Node("03", "附录", "附录");
            // Base project with nodes 01 投标函, 02 承诺书 and 03 附录 under template T01.
            MakeProject(Path.Combine(Dir, "答疑.bdzXM"), Package("答疑底.bdzZF", Pbzb("T01", nodes, "")));
            ProjectFileInfo projectFileInfo = TBContext.Instance.ProjectFileInfo;

            // Dequeued in order: first a package under template T02, which must be rejected, then
            // a T01 package that keeps 01, changes 02, drops 03, adds 04 and attaches a type-107
            // file.
            Queue<string> packages = new Queue<string>(new[]
            {
                Package("其他范本.bdzCF", Pbzb("T02", nodes, "")),
                Package("答疑.bdzCF", Pbzb("T01", Node("01", "投标函", "函") + Node("02", "承诺书", "承诺（修改）") + Node("04", "新表", "新"), ZBFile("107", "说明.pdf")), "说明.pdf"),
            });
            Dictionary<string, string> changes = null;
            string shownFile = null;
            object unchangedChosen = null;
            bool changesLocked = false;
            BaseForm page = new BaseForm();
            main.ShowPage(page);
            // Only the file dialog is answered, so the mismatch message is shown and collected.
            List<string> texts = Drive(() => main.RunModule("TorveRex.UI.DORRIRIA.DYFileCompare"), form => DialogOf(form) is FileDialog ? () => ChooseFile(form, packages.Dequeue()) : (Action)null);
            Assert.Contains("导入的答疑文件范本跟目前制作的文件范本不一致，请使用答疑文件新建！", texts);
            // A maximum ZBDYTimes of 0 shows nothing was imported by the rejected package.
            Assert.Equal(0, projectFileInfo.ExecuteToInt("select max(ZBDYTimes) from TBFiles"));

            texts = Drive(() => main.RunModule("TorveRex.UI.DORRIRIA.DYFileCompare"), form =>
            {
                if (DialogOf(form) is FileDialog)
                {
                    return () => ChooseFile(form, packages.Dequeue());
                }
                if (!(form is TorveRex.UI.DORRIRIA.DYFileCompare))
                {
                    return null;
                }
                // Grid columns used: cell 1 the name, cell 2 the change description, cell 3 the
                // import tick box.
                return () =>
                {
                    DataGridView grid = Find<DataGridView>(form);
                    changes = ((DataView)grid.DataSource).Cast<DataRowView>().ToDictionary(r => r["RealName"].ToString(), r => r["ChangeDesc"].ToString());
                    shownFile = Find<TorveRex.UI.FileShowCtl>(form).FilePath;
                    DataGridViewRow unchanged = grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells[1].Value.ToString() == "投标函");
                    unchangedChosen = unchanged.Cells[3].Value;
                    // Every row whose change is not 不变 must have a read-only tick box.
                    changesLocked = grid.Rows.Cast<DataGridViewRow>().Where(r => r.Cells[2].Value.ToString() != "不变").All(r => r.Cells[3].ReadOnly);
                    // Ticks the unchanged row, which starts unticked, before importing.
                    unchanged.Cells[3].Value = true;
                    Click(form, "btnImport");
                };
            });
            Assert.Equal(new Dictionary<string, string> { { "投标函", "不变" }, { "承诺书", "修改" }, { "新表", "新增" }, { "附录", "删除" } }, changes);
            Assert.EndsWith("说明.pdf", shownFile);
            Assert.Equal(false, unchangedChosen);
            Assert.True(changesLocked);
            Assert.Contains("答疑文件导入成功！", texts);
            // Unlike a new project, the import keeps the page that was current.
            Assert.Same(page, TBContext.Instance.CurrentBaseForm);

            // Catalog order gives 01, 02, 04; the dropped 附录 is gone and each remaining row
            // carries ZBDYTimes 1.
            DataView files = projectFileInfo.ExecuteDataView("select RealName, ZBDYTimes, BinFile from TBFiles where FileType='0' order by FileCatalog");
            Assert.Equal(new[] { "投标函:1", "承诺书:1", "新表:1" }, files.Cast<DataRowView>().Select(r => r["RealName"] + ":" + r["ZBDYTimes"]));
            // Row 1 is 承诺书, whose stored bytes must now be the changed content.
            Assert.Equal("承诺（修改）", Encoding.UTF8.GetString((byte[])files[1]["BinFile"]));
            string dir;
            Assert.EndsWith("说明.pdf", projectFileInfo.GetFilePathByFileType("107", out dir, 1));
            // The added 新表 node is the third child of the project root.
            Assert.Equal("新表", ProjectRoot(main).Nodes[2].Text);
        }

        [Fact]
        public void ExpZBFile_CopiesFilesDrawingsAndBillOfQuantities_NothingOutsideTheFolders()
        {
            // With this setting the expected filter also lists the *.ztjZF and *.ztjZS extensions.
            frmMain main = Start("EconZBFileFilter=jszb");
            // The drawing list names two drawings, but only 总图.dwg is included in the package.
            string cad = "<CADTender><CADFile><CAD CADTenderName=\"总图.dwg\" /><CAD CADTenderName=\"缺图.dwg\" /></CADFile></CADTender>";
            // Besides 正文.pdf and the drawing, the package holds entries whose names climb out of
            // the folder with ../ segments, and one attached file is named ../外面.pdf.
            string package = Package("解开.bdzZF", Pbzb("T01", "", ZBFile("101", "正文.pdf") + ZBFile("102", "../外面.pdf"), cad), "正文.pdf", "总图.dwg", "../外面.pdf", "../../../逃逸.txt");
            // A fresh GUID-named output folder, so leftovers from earlier runs cannot affect the
            // file listing.
            string output = Directory.CreateDirectory(Path.Combine(Dir, "解开" + Guid.NewGuid().ToString("N"))).FullName;
            List<string> filters = new List<string>();
            List<string> texts = Drive(() => main.RunModule("M_ExpZBFile", "ZB"), form =>
            {
                CommonDialog dialog = DialogOf(form);
                if (dialog is FileDialog)
                {
                    return () =>
                    {
                        filters.Add(((FileDialog)dialog).Filter);
                        ChooseFile(form, package);
                    };
                }
                // The folder dialog gets the output folder and is confirmed with its OK button.
                if (dialog is FolderBrowserDialog)
                {
                    return () =>
                    {
                        ((FolderBrowserDialog)dialog).SelectedPath = output;
                        form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    };
                }
                return null;
            });
            Assert.Equal(new[] { "招标文件、资格审查文件|*.bdzZF;*.bdzZS;*.ztjZF;*.ztjZS" }, filters);
            // Exactly one subfolder is created, named after GCBH BD-01.
            string dir = Directory.GetDirectories(output).Single();
            Assert.EndsWith("BD-01", dir);
            Assert.Contains("文件解开成功!\r\n请查看" + dir + "目录", texts);
            // Ordinal sort makes the order fixed; only these three files are expected, so 外面.pdf,
            // 缺图.dwg and 逃逸.txt must not appear.
            Assert.Equal(new[] { "工程量清单.xml", "总图.dwg", "正文.pdf" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            Assert.StartsWith("<EcoMain>", File.ReadAllText(Path.Combine(dir, "工程量清单.xml")));
            // Nothing may be written directly into the chosen folder itself.
            Assert.Empty(Directory.GetFiles(output));
            Assert.False(File.Exists(Path.Combine(Application.StartupPath, "逃逸.txt")));
        }

        [Theory]
        [InlineData("M_ViewZBFile", "招标文件、资格审查文件|*.bdzZF;*.bdzZS")]
        [InlineData("M_ViewTBFile", "投标文件、资格预审申请文件|*.nbdzTF;*.nbdzSF")]
        [InlineData("M_ViewDYFile", "答疑文件、资审澄清文件|*.bdzCF;*.bdzCS")]
        [InlineData("M_ViewBDFile", "控制价文件|*.bdzBF")]
        public void ViewFile_FilterFromFileFilter_ViewerGetsTheChosenFile(string key, string filter)
        {
            frmMain main = Start();
            string viewerDir = Directory.CreateDirectory(Path.Combine(Dir, "viewer")).FullName;
            string args = Path.Combine(viewerDir, "args.txt");
            File.Delete(args);
            File.WriteAllText(Path.Combine(viewerDir, "文件查看工具.exe"), "#!/bin/sh\necho \"$@\" > '" + args + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(viewerDir, "文件查看工具.exe") + "\"").WaitForExit();
            TBContext.Instance.ZTBFileViewPath = viewerDir + "\\";
            File.WriteAllText(Path.Combine(Dir, "要看的文件"), "");
            List<string> filters = new List<string>();
            // Every modal window is treated as the file dialog, whose filter is recorded before
            // the file is chosen.
            Drive(() => main.RunModule(key), form => () =>
            {
                filters.Add(((FileDialog)DialogOf(form)).Filter);
                ChooseFile(form, Path.Combine(Dir, "要看的文件"));
            });
            Assert.Equal(new[] { filter }, filters);
            // The viewer runs as a separate process, so this waits up to 100 × 50 ms, five
            // seconds, for its output.
            for (int i = 0; i < 100 && !File.Exists(args); i++)
            {
                Thread.Sleep(50);
            }
            // The only argument passed to the viewer is the chosen path.
            Assert.Equal(Path.Combine(Dir, "要看的文件"), File.ReadAllText(args).Trim());
        }
    }
}
