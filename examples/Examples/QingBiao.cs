/*
 * Acts as a host program for the checking library. QingBiao splits the arguments, initializes the
 * library through AlvoRioQD.Init, and then runs one job against the shared AlvoRioQD.qdBase and
 * AlvoRioQD.context. Most jobs print library results to the console. check writes a fresh SQLite
 * result database and then reuses QingBiaoShow to display each result table in a WinForms grid,
 * optionally saving a screenshot. calc runs on its own, without Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Alvorio.Data;
using Alvorio.ZTB.QingBiao;
using Alvorio.ZTB.QingBiao.Common;
using Alvorio.ZTB.QingBiao.DQImplementation._243;

namespace Examples
{
    static partial class Program
    {
        // qingbiao <job> [参数...] [初始化键=值...]：充当加载清标库的评标程序。
        // 键=值 参数组成 AlvoRioQD.Init 的参数表（如 安装地区代码=DQHeBei XSD校验文件区域=248 项目类型=1）。
        static int QingBiao(string[] args)
        {
            // args[0] is the command name and args[1] is the job, so at least two entries are
            // needed.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: qingbiao <init|dqtable|info|version|importcheck|xsd|pdf|check|show|calc> [args] [键=值...]");
                return 2;
            }
            string job = args[1];
            // calc skips argument parsing and Init and reads its expression directly from args[2].
            if (job == "calc")
            {
                return QingBiaoCalc(args[2]);
            }
            var map = new Dictionary<string, string>();
            var rest = new List<string>();
            // From args[2] on, an argument with '=' after its first character becomes an Init
            // parameter. It is split at the first '=', so values may contain more, and a later
            // duplicate key overwrites an earlier one. All other arguments, including one starting
            // with '=', go to rest in order: "a.xml 项目类型=1 b.xml" gives rest [a.xml, b.xml].
            foreach (string arg in args.Skip(2))
            {
                int eq = arg.IndexOf('=');
                if (eq > 0) map[arg.Substring(0, eq)] = arg.Substring(eq + 1);
                else rest.Add(arg);
            }
            // Init runs before every job because the jobs then read AlvoRioQD.qdBase and
            // AlvoRioQD.context. The printed type shows which handler Init left in qdBase.
            Console.WriteLine("Init: " + AlvoRioQD.Init(map) + ", handler: " + AlvoRioQD.qdBase.GetType().FullName);
            var context = AlvoRioQD.context;
            // Positional parameters are indexed directly, so a job given too few throws
            // ArgumentOutOfRangeException.
            switch (job)
            {
                case "init":
                    var infor = AlvoRioQD.GetProjectInfor();
                    Console.WriteLine("ProjectInfor: AreaName=" + infor.AreaName + " XMType=" + infor.XMType + " BiaoDuanType=" + infor.BiaoDuanType
                        + " IsHaveNode=" + (infor.IsHaveNode == null ? "" : string.Join(",", infor.IsHaveNode.Select(kv => kv.Key + ":" + kv.Value))));
                    Console.WriteLine("context: SoftDQInfo=" + context.SoftDQInfo + " XSDCheckArea=" + context.XSDCheckArea
                        + " QDVersion=" + context.QDVersion + " QDType=" + context.QDType + " QBInfo tables=" + (context.QBInfo == null ? 0 : context.QBInfo.Count));
                    return 0;
                case "dqtable":
                    Console.WriteLine(AlvoRioQD.GenDQTable(Path.Combine(ComFunction.GetPDFWriterPath(), "PDFWriter.dll"), rest[0], AlvoRioQD.GetProjectInfor().XMType));
                    return 0;
                case "info":
                    return QingBiaoInfo(rest[0]);
                case "version":
                    string final;
                    Console.WriteLine("GetQDVersion: " + AlvoRioQD.GetQDVersion(rest[0], out final) + " -> " + final);
                    Console.WriteLine("context: ZBQDVersion=" + context.ZBQDVersion + " ZBDecryptQDPath=" + context.ZBDecryptQDPath + " IsMutipleEcon=" + context.IsMutipleEcon);
                    Console.WriteLine("GetEconZBFile: " + AlvoRioQD.qdBase.GetEconZBFile(rest[0]));
                    // Without a second path, the same file also serves as the tender file.
                    string tbPath = rest.Count > 1 ? rest[1] : rest[0];
                    Console.WriteLine("GetOrgEconTBFile: " + AlvoRioQD.GetOrgEconTBFile(tbPath) + " (QDType " + context.QDType + ")");
                    Console.WriteLine("GetOrgEconXml: " + AlvoRioQD.GetOrgEconXml(tbPath));
                    return 0;
                case "importcheck":
                    if (rest.Count > 1)
                    {
                        Console.WriteLine("GetQDVersion(招标清单): " + AlvoRioQD.GetQDVersion(rest[1], out final));
                    }
                    // Started before QDImportCheck so that message boxes shown by the check are
                    // printed and closed instead of waiting for a user.
                    AnswerMessageBoxes();
                    string result = AlvoRioQD.QDImportCheck(rest[0]);
                    Console.WriteLine("QDImportCheck: " + (result == "" ? "(通过)" : result));
                    Console.WriteLine("QDExtCheck: " + AlvoRioQD.QDExtCheck(rest[0]));
                    // An empty string means the import passed; any text is the error, and the
                    // command exits 1.
                    return result == "" ? 0 : 1;
                case "xsd":
                    // XSD 错误说明插件按地区名在 pdfdlls 下查找(DQHeBei.dll)
                    string errors = AlvoRioQD.CheckQDXML(rest.Count > 1 ? rest[1] : "DQHeBei", rest[0]);
                    // An empty result means the XML passed validation, and the exit code follows
                    // it.
                    Console.WriteLine("CheckQDXML: " + (errors == "" ? "(通过)" : errors));
                    return errors == "" ? 0 : 1;
                case "pdf":
                    return QingBiaoPdf(rest[0], rest[1], rest.Count > 2 ? rest[2] : null);
                case "check":
                    return QingBiaoCheck(rest[0], rest[1], rest[2], rest.Count > 3 ? rest[3] : null);
                case "show":
                    return QingBiaoShow(rest[0], rest[1], rest.Count > 2 ? int.Parse(rest[2]) : 0, rest.Count > 3 ? rest[3] : null);
            }
            // Reached only for an unrecognised job, after Init has already run.
            Console.Error.WriteLine("unknown job: " + job);
            return 2;
        }

        // info <清单>：信息表、文件过滤、清单信息、提示
        static int QingBiaoInfo(string qdPath)
        {
            var qd = AlvoRioQD.qdBase;
            foreach (var kv in AlvoRioQD.GetQDHashTable())
            {
                Console.WriteLine("GetQDHashTable: " + kv.Key + " = " + string.Join("|", kv.Value));
            }
            Console.WriteLine("GetEconTBFileFilter: " + AlvoRioQD.GetEconTBFileFilter("*.xml"));
            Console.WriteLine("GetEconZBFileFilter: " + qd.GetEconZBFileFilter("*.xml", AlvoRioQD.GetProjectInfor().XMType));
            Console.WriteLine("GetEconKZJFileFilter: " + qd.GetEconKZJFileFilter("*.xml"));
            Dictionary<string, string> map;
            // The same map variable receives each out result in turn, so the second call's entries
            // replace the first's.
            qd.GetInfoList(qdPath, out map);
            foreach (var kv in map) Console.WriteLine("GetInfoList: " + kv.Key + " = " + kv.Value);
            qd.GetQDItems(qdPath, out map);
            foreach (var kv in map) Console.WriteLine("GetQDItems: " + kv.Key + " = " + kv.Value);
            Console.WriteLine("GetQDTips: " + qd.GetQDTips());
            Console.WriteLine("GetNodeByQDHashTable(Marker/GCInfoFlag): " + qd.GetNodeByQDHashTable("Marker/GCInfoFlag"));
            Console.WriteLine("GetFBNodeByQDHashTable(QDFileHashTable/x): " + qd.GetFBNodeByQDHashTable("QDFileHashTable/x"));
            // Reports only whether a map came back, not what it contains.
            Console.WriteLine("GetSpecialKeyValue: " + (qd.GetSpecialKeyValue(qdPath) == null ? "(null)" : "map"));
            return 0;
        }

        // pdf <清单> <输出目录> [附件]：评标程序加载清单报表插件，把它交给 ConvertXML2PDF，由地区处理类选方法
        static int QingBiaoPdf(string qdPath, string outDir, string extFile)
        {
            Directory.CreateDirectory(outDir);
            // Loads the report plug-in from the plug-in directory and finds its writer class by
            // the name in AssemblyData.PDFWriteClass. Both an instance and its Type are passed on.
            Type writerType = Assembly.LoadFile(Path.Combine(ComFunction.GetPDFWriterPath(), "PDFWriter.dll")).GetType(AssemblyData.PDFWriteClass);
            // Fixed file names inside outDir, passed to ConvertXML2PDF in this order.
            string[] pdfs = { Path.Combine(outDir, "sm.pdf"), Path.Combine(outDir, "cover.pdf"), Path.Combine(outDir, "qd.pdf") };
            AlvoRioQD.ConvertXML2PDF(Activator.CreateInstance(writerType), writerType, qdPath, pdfs[0], pdfs[1], pdfs[2], extFile == null ? null : new[] { extFile });
            foreach (string pdf in pdfs)
            {
                // Files that were not produced are listed as not written instead of causing a
                // failure.
                Console.WriteLine(pdf + ": " + (File.Exists(pdf) ? new FileInfo(pdf).Length + " bytes" : "(not written)"));
            }
            return 0;
        }

        // check <招标清单> <投标清单> <清标结果库> [截图.png]：清标主处理(CallQDCheck)，再显示各结果表
        static int QingBiaoCheck(string zbPath, string tbPath, string dbPath, string png)
        {
            string plugins = ComFunction.GetPDFWriterPath();
            // The progress callbacks are set before CallQDCheck so that import and check progress
            // reach the console.
            AlvoRioQD.qdBase.importProcess = (step, percent, time) => Console.WriteLine("导入: " + step + " " + percent + "% " + time);
            AlvoRioQD.qdBase.qbProcess = (step, dw, dwgc, process) => Console.WriteLine("清标: " + step + " " + dw + " " + process + "%");
            // Each run starts from an empty database; File.Delete does not throw when the file is
            // absent.
            File.Delete(dbPath);
            using (var conn = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                AlvoRioQD.CallQDCheck(Path.Combine(plugins, "PDFWriter.dll"), Path.Combine(plugins, "QB.dll"), conn, null, zbPath, tbPath, "", "河北省");
            }
            foreach (string table in new[] { "Search", "QDError", "Risk", "QHFC", "SingleRate" })
            {
                Console.WriteLine("== " + table);
                // Only the QDError table is captured to the given png path.
                QingBiaoShow(dbPath, table, 0, table == "QDError" ? png : null);
            }
            return 0;
        }

        // 评标程序的用户：把清标库弹出的消息框打印出来并按下确定
        static void AnswerMessageBoxes()
        {
            // A WinForms timer ticks on the UI thread and only while a message loop runs, such as
            // the one inside a modal box.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                // ToList takes a snapshot because closing forms changes Application.OpenForms
                // during the loop. Boxes are matched by type name only.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // Reads the private msgbox_text field by reflection; if that field does not
                    // exist, only the caption is printed.
                    var text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    Console.WriteLine("MessageBox [" + box.Text + "] " + (text == null ? "" : text.GetValue(box)));
                    box.Close();
                }
            };
            timer.Start();
        }

        // show <清标结果库> <表名> [模式] [截图.png]：清标导航树和结果表格
        static int QingBiaoShow(string dbPath, string tableName, int tp, string png)
        {
            var form = new Form { Text = "清标结果", Width = 900, Height = 420 };
            var tree = new TreeView { Dock = DockStyle.Left, Width = 220 };
            var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false };
            // The Fill grid is added before the left-docked tree so that it takes the remaining
            // space beside the tree.
            form.Controls.Add(grid);
            form.Controls.Add(tree);
            // Shown modeless so that the method goes on to fill, print and capture the window.
            form.Show();
            AlvoRioQD.qdBase.LoadTreeQB(tree);
            foreach (TreeNode fold in tree.Nodes)
            {
                Console.WriteLine("tree: " + fold.Text + " [" + string.Join(", ", fold.Nodes.Cast<TreeNode>().Select(n => n.Text + "=" + n.Tag)) + "]");
            }
            var db = new DB("Data Source=" + dbPath, ProviderType.SQLite);
            DataTable upper;
            Dictionary<string, string> tips;
            // Reads the named table through db, passing the same name twice, an empty list, "DWGC"
            // and a table of labels for error codes E1 to E4.
            AlvoRioQD.qdBase.ShowTableQB(grid, tableName, out upper, tableName, tp, db, new List<string>(), out tips, "DWGC", new Hashtable { { "E1", "编码不一致" }, { "E2", "工程量不一致" }, { "E3", "名称不一致" }, { "E4", "单位不一致" } });
            // Lets the grid handle pending messages before its columns and rows are read.
            Application.DoEvents();
            Console.WriteLine("columns: " + string.Join(" | ", grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)));
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Rows whose default text color is red are marked, so the highlighting shows in
                // the text output.
                Console.WriteLine("row: " + string.Join(" | ", row.Cells.Cast<DataGridViewCell>().Select(c => c.FormattedValue))
                    + (row.DefaultCellStyle.ForeColor == Color.Red ? "  (red)" : ""));
            }
            foreach (DataRow row in upper.Rows) Console.WriteLine("upper: " + row[0] + " " + row[1]);
            foreach (var kv in tips) Console.WriteLine("tip: " + kv.Key + " = " + kv.Value);
            if (png != null)
            {
                // Refresh and DoEvents make sure the window is painted before the screen is
                // copied.
                form.Refresh();
                Application.DoEvents();
                using (var bitmap = new Bitmap(form.Width, form.Height))
                {
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        // Copies screen pixels at the form's position, so anything on top of the
                        // form at that moment is captured too.
                        g.CopyFromScreen(form.Location, Point.Empty, form.Size);
                    }
                    bitmap.Save(png, ImageFormat.Png);
                }
            }
            // The database connection is closed before the window.
            db.CloseConn();
            form.Close();
            return 0;
        }

        // calc <算式>：三个报价计算器
        static int QingBiaoCalc(string expression)
        {
            // '×' is replaced with '*' for ScriptCalc and the 243 calculator, but BiaoJiaCalc gets
            // the original text, so "2×3" reaches it unchanged.
            Console.WriteLine("ScriptCalc.CalcStr: " + ScriptCalc.CalcStr(expression.Replace("×", "*")));
            Console.WriteLine("BiaoJiaCalc: " + new BiaoJiaCalc().GetValue(expression));
            // 辽宁243的计算器只用来检查公式：抛出异常即"公式有误"
            try
            {
                Console.WriteLine("LiaoNing243Imp.BiaoJiaCalc: " + new LiaoNing243Imp.BiaoJiaCalc().GetValue(expression.Replace("×", "*")));
            }
            catch (Exception ex)
            {
                Console.WriteLine("LiaoNing243Imp.BiaoJiaCalc: 公式有误 (" + ex.Message + ")");
            }
            return 0;
        }
    }
}
