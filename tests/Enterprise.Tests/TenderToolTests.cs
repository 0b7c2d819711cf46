/*
 * Shared helpers and tests for start-up and module dispatch of the tender tool. Start writes a
 * settings ini, loads it into BasicDB.Instance, builds TBContext.Instance from it, clears the
 * browser stub's record and returns a new main window; since these are static, each call replaces
 * the state left by earlier tests. Drive and WhileModal run code that opens modal windows, polling
 * with a UI timer to collect each window's text and then answer or close it, while Find and
 * AllTexts walk control trees. The tests cover the title per area alias, menu key resolution, page
 * switching and each menu module reached through RunModule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using LorroLin;
using Stubs.Browser;
using TorveRex;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.@global;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 投标文件制作工具：启动（设置、地区上下文、主窗口）和菜单调度，各模块经调度运行。
    /// </summary>
    public partial class TenderToolTests
    {
        /// <summary>
        /// PEM certificate text that tests write to a temp file and pass as CACertFile; they expect
        /// the unit name 比德测试投标单位 after it is loaded.
        /// </summary>
        const string Cert = @"-----BEGIN CERTIFICATE-----
MIICTzCCAbigAwIBAgIDGis8MA0GCSqGSIb3DQEBCwUAMEExCzAJBgNVBAYTAkNO
MSEwHwYDVQQKDBjmr5TlvrfmtYvor5XmipXmoIfljZXkvY0xDzANBgNVBAMMBuW8
oOS4iTAgFw0yNjEyMTMxMDQ3NDdaGA8yMTI2MTExOTEwNDc0N1owQTELMAkGA1UE
BhMCQ04xITAfBgNVBAoMGOavlOW+t+a1i+ivleaKleagh+WNleS9jTEPMA0GA1UE
AwwG5byg5LiJMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQC1ZWtdbfoZKO66
BZmFWyxSJXpTH/stPAb7Lw9/oUH7Xcj0TNX8cvDb6N0mObrqfW9RT6laL36aUXhy
5pW8OX+JbvstyoKbrOAt1+YMsCu1U3kWWaXsMEYaUFpOf0BB6RYgjrKVbJE/h+H5
WfLgL6HlwzTq73Jhlo9rEwabLDjM5wIDAQABo1MwUTAdBgNVHQ4EFgQU5W4XCqaM
+jtZe4t6TqSOLIFXg60wHwYDVR0jBBgwFoAU5W4XCqaM+jtZe4t6TqSOLIFXg60w
DwYDVR0TAQH/BAUwAwEB/zANBgkqhkiG9w0BAQsFAAOBgQBQjMCKP2FbT300OgAP
an28xfWUMePYUS6ihgKii9pXrFXkrXI5w7leooRgHS+Pzb7grPoymOn09o6NXx5i
DPilAcCKon9fn0aVa8I9ezJqZibfEKVhvLKU4UDGXYIvt7O+HAwyWe7FO3aeCE0o
+8vYjgQudtZd1jnq8YWQndV+tA==
-----END CERTIFICATE-----";

        internal static frmMain Start(string settings = "")
        {
            string file = Path.Combine(Path.GetTempPath(), "TenderTool_BasicDB.ini");
            // settings lines land inside [BasicDB] after the defaults, so a test can repeat a key
            // such as Area, and the area test expects the later value to take effect. AreaBM maps
            // the alias to 3201 and PlatForm maps 5101 to PG-5101, both seen in the expected URLs;
            // the six FAQ entries fill two pages.
            File.WriteAllText(file, "[BasicDB]\nArea=dradarix\nAreaAliasName=比德\nSoftWareArea=比德\nFileFilter=.bdz\n" + settings
                + "\n[AreaBM]\n比德=3201\n[PlatForm]\n5101=PG-5101\n[MsgCode]\n#1914=http://127.0.0.1/college?id=1\nmsgCAi=http://127.0.0.1/faq?type=ca\n"
                + "[FAQ]\n" + string.Concat(Enumerable.Range(1, 6).Select(i => "问题" + i + "=http://127.0.0.1/faq?id=" + i + "\n")));
            BasicDB.Instance = BasicDB.Load(file);
            TBContext.Instance = TBContext.CreateInstance(BasicDB.Instance);
            // The browser stub's record is static, so clearing it keeps each test's URL list to
            // its own calls.
            DefaultBrowser.Opened.Clear();
            return new frmMain(TBContext.Instance);
        }

        /// <summary>
        /// 运行 run；其间出现的每个模态窗口先交给 handle，再（若还开着）关闭。返回这些窗口里的全部文字。
        /// </summary>
        internal static List<string> WhileModal(Action run, Action<Form> handle = null)
        {
            // The handler returns null, so every window is closed after handle has run on it, if
            // it is still open.
            return Drive(run, form =>
            {
                if (handle != null)
                {
                    handle(form);
                }
                return null;
            });
        }

        /// <summary>
        /// 运行 run；其间出现的每个模态窗口先收下文字，再交给 handle：它给出的操作在窗口自己的消息循环里执行
        /// （Mono 的计时器不重入，这样操作中打开的模态窗口也能接着处理）；给出 null 的窗口（若还开着）随即关闭。
        /// 返回这些窗口里的全部文字。
        /// </summary>
        internal static List<string> Drive(Action run, Func<Form, Action> handle)
        {
            List<string> texts = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread and keeps ticking while a modal window
            // runs its own message loop, which is what lets it reach windows opened inside run.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // The snapshot is taken with ToList because handling a window can open or close
                // forms and change OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && !seen.Contains(f)).ToList())
                {
                    // Marked before handling so later ticks skip it even while its queued action
                    // is still pending.
                    seen.Add(form);
                    // Text is collected before the handler changes or closes the window.
                    texts.AddRange(AllTexts(form));
                    Action action = handle(form);
                    if (action != null)
                    {
                        // BeginInvoke queues the action on the window's own loop and lets the tick
                        // return, so modal windows the action opens are seen by later ticks.
                        form.BeginInvoke(action);
                    }
                    else if (!form.IsDisposed && form.Visible)
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                // run blocks until its modal windows are closed; finally stops the timer even if
                // run throws, so no ticks carry into later tests.
                run();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }

        internal static IEnumerable<string> AllTexts(Control control)
        {
            // Pre-order and lazy; empty texts are included.
            yield return control.Text;
            foreach (Control child in control.Controls)
            {
                foreach (string text in AllTexts(child))
                {
                    yield return text;
                }
            }
        }

        internal static T Find<T>(Control control) where T : Control
        {
            // Direct children are checked first, then each child's subtree in turn, so a shallow
            // match wins over a deeper one; null when nothing matches.
            return control.Controls.OfType<T>().FirstOrDefault() ?? control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        [Theory]
        [InlineData("铁塔", "铁塔投标文件制作工具")]
        [InlineData("比德", "比德投标文件制作工具")]
        public void Start_AreaContextSetsTitleByAlias(string alias, string title)
        {
            frmMain main = Start("AreaAliasName=" + alias);
            // The context type stays the same for both aliases; only the window title changes.
            Assert.IsType<TorveRex.Bizlogic.dradarix.TBContext>(TBContext.Instance);
            Assert.Equal(title, main.Text);
        }

        [Fact]
        public void MenuBar_EveryKeyButOpenFileFindsAModuleOrPage_AndTheMenuReachesTheseModules()
        {
            XmlDocument doc = new XmlDocument();
            // The menu definition is the MenuBar string resource in the main window's assembly.
            doc.LoadXml(new System.Resources.ResourceManager("TorveRex.UI.DORRIRIA.Properties.Resources", typeof(frmMain).Assembly).GetString("MenuBar"));
            // Takes the Key attribute of every Item element at any depth.
            List<string> keys = doc.SelectNodes("//Item/@Key").Cast<XmlNode>().Select(n => n.Value).ToList();
            // M_OpenFile 由主窗口自己打开项目文件
            foreach (string key in keys.Where(k => k != "M_OpenFile"))
            {
                Type type = frmMain.FindModule(key);
                // Each key must resolve to a type that is an IRunner or a BaseForm; the key is the
                // failure message.
                Assert.True(type != null && (typeof(IRunner).IsAssignableFrom(type) || typeof(BaseForm).IsAssignableFrom(type)), key);
            }
            // Each of these seven modules must be reachable from at least one menu key.
            foreach (Type module in new[] { typeof(CAModel), typeof(DocCollege), typeof(EBidder), typeof(Instruction), typeof(QuestionCA), typeof(Qusetion), typeof(ConvertToPDFProcess) })
            {
                Assert.Contains(keys, k => frmMain.FindModule(k) == module);
            }
        }

        [Fact]
        public void FindModule_AreaOverrideWins_ClassNameFallsBack_UnknownKeyIsReported()
        {
            // The two M_View keys resolve to their area-specific types, while a full class name
            // resolves directly to that class.
            Assert.Equal(typeof(TorveRex.UI.DORRIRIA.TBFileView), frmMain.FindModule("M_ViewTBFile"));
            Assert.Equal(typeof(TorveRex.UI.DORRIRIA.BDFileView), frmMain.FindModule("M_ViewBDFile"));
            Assert.Equal(typeof(CAModel), frmMain.FindModule("LorroLin.CAModel"));

            frmMain main = Start();
            object module = null;
            // An unknown key makes RunModule return null and show a message naming the key.
            List<string> texts = WhileModal(() => module = main.RunModule("M_NoSuchModule"));
            Assert.Null(module);
            Assert.Contains(texts, t => t.Contains("M_NoSuchModule"));
        }

        /// <summary>
        /// A page that records the calls made on it: AllowClose is what OnPrepareClose returns, and
        /// ConvertToPDF notes whether a progress window is visible and throws Failure when it is
        /// set.
        /// </summary>
        class TestPage : BaseForm
        {
            public bool Loaded, AllowClose = true, Converted, ProgressShown;
            public Exception Failure;

            public override void ShowLoad() { Loaded = true; }
            public override bool OnPrepareClose() { return AllowClose; }
            public override void ConvertToPDF()
            {
                Converted = true;
                ProgressShown = Application.OpenForms.OfType<GarteRel.frmProcess>().Any(f => f.Visible);
                if (Failure != null) throw Failure;
            }
        }

        [Fact]
        public void ShowPage_PageBecomesCurrent_UnlessTheCurrentOneRefusesToClose()
        {
            frmMain main = Start();
            TestPage first = new TestPage { AllowClose = false };
            Assert.True(main.ShowPage(first));
            Assert.Same(first, TBContext.Instance.CurrentBaseForm);
            Assert.True(first.Loaded);

            // The current page refuses to close, so ShowPage returns false and the first page
            // stays current.
            Assert.False(main.ShowPage(new TestPage()));
            Assert.Same(first, TBContext.Instance.CurrentBaseForm);

            first.AllowClose = true;
            TestPage second = new TestPage();
            Assert.True(main.ShowPage(second));
            Assert.Same(second, TBContext.Instance.CurrentBaseForm);
        }

        [Fact]
        public void CAModel_OnOk_SetsModeAndTakesUnitNameFromCertificate()
        {
            string certFile = Path.Combine(Path.GetTempPath(), "TenderTool_cert.pem");
            File.WriteAllText(certFile, Cert);
            frmMain main = Start("CACertFile=" + certFile);
            TBContext.Instance.ProjectFileInfo.CurrentProject = new ProjectInfor();
            // The placeholder text, which the test expects to be replaced by the certificate's
            // unit name.
            TBContext.Instance.TBDW = "点击此处进行单位认证(请先选择证书)";

            // Chooses proxy mode and confirms.
            WhileModal(() => main.RunModule("LorroLin.CAModel"), form =>
            {
                ((RadioButton)form.Controls.Find("rbProxy", true)[0]).Checked = true;
                ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick();
            });
            Assert.Equal(BasicDB.EpCAModeType.Proxy, BasicDB.Instance.CAModeType);
            Assert.Equal("比德测试投标单位", TBContext.Instance.TBDW);

            // 已确认的单位名称不被替换；取消时什么也不做
            TBContext.Instance.TBDW = "已认证单位";
            // Confirms again without touching the options; a name that is already set must stay.
            WhileModal(() => main.RunModule("LorroLin.CAModel"), form => ((Button)form.Controls.Find("btnOK", true)[0]).PerformClick());
            Assert.Equal("已认证单位", TBContext.Instance.TBDW);
        }

        [Fact]
        public void DocCollege_UsesDirectLinkOrBuildsUrlFromMessageCode()
        {
            frmMain main = Start();
            // Three runs: no DQInfo gives the direct college link plus bm=3201; DQInfo 5101 with
            // template T01 builds a URL with siteguid PG-5101 and menutitle T01; a set
            // BiaoQiaoLink is opened verbatim.
            main.RunModule("LorroLin.DocCollege");
            TBContext.Instance.DQInfo = "5101";
            TBContext.Instance.ProjectFileInfo.CurrentProject = new ProjectInfor { UseZBTempCode = "T01" };
            main.RunModule("LorroLin.DocCollege");
            BasicDB.Instance.BiaoQiaoLink = "http://127.0.0.1/bq";
            main.RunModule("LorroLin.DocCollege");

            Assert.Equal(new[]
            {
                "http://127.0.0.1/college?id=1&bm=3201",
                "http://127.0.0.1/college?id=1&action=showzbp&tblogin=true&menutitle=T01&siteguid=PG-5101&bm=3201",
                "http://127.0.0.1/bq",
            }, DefaultBrowser.Opened);
        }

        [Fact]
        public void EBidder_OpensMemberSite_AndWarnsWhenItIsNotSet()
        {
            frmMain main = Start("HuiYuanIP=http://127.0.0.1/hy");
            // With HuiYuanIP set, no modal window is shown.
            Assert.Empty(WhileModal(() => main.RunModule("LorroLin.EBidder")));

            BasicDB.Instance.HuiYuanIP = "";
            List<string> texts = WhileModal(() => main.RunModule("LorroLin.EBidder"));
            Assert.Contains(texts, t => t.Contains("电子投标文件系统没有配置系统登录IP."));
            // The stub records the empty address as well as the configured one.
            Assert.Equal(new[] { "http://127.0.0.1/hy", "" }, DefaultBrowser.Opened);
        }

        [Fact]
        public void InstructionAndQuestionCA_OpenTheirPages()
        {
            frmMain main = Start();
            main.RunModule("LorroLin.Instruction");
            main.RunModule("LorroLin.QuestionCA");
            TBContext.Instance.DQInfo = "5101";
            main.RunModule("LorroLin.QuestionCA");

            // Instruction opens a fixed help page; QuestionCA adds the area code to the msgCAi
            // link, and also platform_guid once DQInfo is set.
            Assert.Equal(new[]
            {
                "http://help.example/blog-srv/q/blogid/37274",
                "http://127.0.0.1/faq?type=ca&yszm_areacode=3201",
                "http://127.0.0.1/faq?type=ca&platform_guid=PG-5101&yszm_areacode=3201",
            }, DefaultBrowser.Opened);
        }

        [Fact]
        public void Qusetion_ShowsFAQPageByPage()
        {
            frmMain main = Start();
            List<int> rows = new List<int>();
            WhileModal(() => main.RunModule("LorroLin.Qusetion"), form =>
            {
                Assert.IsType<ShowFAQInfo>(form);
                Pager pager = Find<Pager>(form);
                rows.Add(Find<FlowLayoutPanel>(form).Controls.OfType<FAQTabControl>().Count());
                Assert.Equal(2, pager.PageCount);
                pager.CurrentPage = 2;
                pager.Bind();
                rows.Add(Find<FlowLayoutPanel>(form).Controls.OfType<FAQTabControl>().Count());
            });
            // Six FAQ entries give five controls on page 1 and one on page 2.
            Assert.Equal(new[] { 5, 1 }, rows);
        }

        [Fact]
        public void ConvertToPDFProcess_ConvertsCurrentPageWithProgress_AndReportsFailure()
        {
            frmMain main = Start();
            List<string> events = new List<string>();
            TBContext.Instance.InitProcessBar += (s, e) => events.Add("init:" + e.Title);
            TBContext.Instance.ProcessEnd += (s, e) => events.Add("end");
            TestPage page = new TestPage();
            main.ShowPage(page);

            List<string> texts = WhileModal(() => main.RunModule("LorroLin.ConvertToPDFProcess"));
            Assert.True(page.Converted);
            // The progress window must be visible while the page converts and closed afterwards.
            Assert.True(page.ProgressShown);
            Assert.Empty(Application.OpenForms.OfType<GarteRel.frmProcess>());
            Assert.Contains(texts, t => t.Contains("生成PDF文件成功！"));

            page.Failure = new Exception("外层", new Exception("没有模板"));
            texts = WhileModal(() => main.RunModule("LorroLin.ConvertToPDFProcess"));
            // The expected message joins its prefix with the inner exception's message, not the
            // outer one.
            Assert.Contains(texts, t => t.Contains("生成PDF出错没有模板"));
            // Each run raises exactly one init and one end event, the failing run included.
            Assert.Equal(new[] { "init:正在生成PDF...", "end", "init:正在生成PDF...", "end" }, events);
        }
    
        [Fact]
        public void RepairEvn_RunsTheEnvironmentChecksAndReportsThem()
        {
            frmMain main = Start("IsEnableGZT=false");
            List<string> texts = WhileModal(() => main.RunModule("LorroLin.RepairEvn"));
            // With GZT disabled, the environment checks run and report a result starting with
            // 环境检测完成.
            Assert.Contains(texts, t => t.StartsWith("环境检测完成"));
        }

        [Fact]
        public void RepairEvn_WithGZTEnabled_StartsTheGZTToolOnItsOwnThread()
        {
            frmMain main = Start("IsEnableGZT=true");
            // The stub counts how many times the tool was started; the counter is read first so
            // only this run's start is counted.
            int started = Stubs.GZT.GZTTool.Started;
            main.RunModule("LorroLin.RepairEvn");
            Form gzt = null;
            // Polls up to 200 × 50 ms, ten seconds, for the visible form named GZTTool.
            for (int i = 0; i < 200 && gzt == null; i++)
            {
                Thread.Sleep(50);
                gzt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "GZTTool" && f.Visible);
            }
            Assert.NotNull(gzt);
            Assert.Equal(started + 1, Stubs.GZT.GZTTool.Started);
            // The form belongs to another thread, so it is closed through Invoke on that thread.
            gzt.Invoke(new Action(gzt.Close));
        }
    }
}
