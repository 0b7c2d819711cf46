/*
 * Tests the pages that work with outside services, the guarantee-order list and the dongle info
 * page, each run through frmMain.RunModule. WriteBaoHanData writes the order XML that
 * Service_BaoHan.DataFile is pointed at, plus a PDF for one issued order; StartWithCertificate
 * starts the tool with the Cert certificate file and a current project on template T01. Call
 * invokes private handlers by reflection to press pager buttons and grid cells, and Column reads
 * bound values from the grid. Browser and explorer actions are read back from the stub records
 * DefaultBrowser.Opened and WindowsExplorer.Selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Alvorio.CtlSkin;
using LorroLin;
using Stubs.Browser;
using TorveRex;
using TorveRex.Bizlogic.@global;
using TorveRex.Bizlogic.Service;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 投标文件制作工具中与外部服务打交道的页面：保函订单、加密锁信息（经主窗口的菜单调度运行）。
    /// </summary>
    public partial class TenderToolTests
    {
        /// <summary>
        /// 证书 1A2B3C（即 Cert）在模板 T01 下有 count 笔订单，BH0001 最早；另有别的证书和别的模板各一笔。
        /// 编号为 issued 的订单已出具保函文件（返回该文件的路径）。
        /// </summary>
        static string WriteBaoHanData(int count, string issued)
        {
            string dir = Path.Combine(Path.GetTempPath(), "TenderTool_BaoHan");
            Directory.CreateDirectory(dir);
            StringBuilder xml = new StringBuilder("<BaoHan LoginUrl=\"http://127.0.0.1/baohan/login\">");
            for (int i = 1; i <= count; i++)
            {
                // Four-digit numbering, so i = 7 gives BH0007; the dates grow with i, which makes
                // BH0001 the oldest and puts the highest number first in the list.
                string no = "BH" + i.ToString("0000");
                // Orders are stored with a lower-case CertSN; the tests still expect all count of
                // them listed for the certificate, and the view URL carries 1A2B3C. Only the
                // issued order gets a File attribute.
                xml.AppendFormat("<Order CertSN=\"1a2b3c\" ZBTempCode=\"T01\" ApplyNo=\"{0}\" RowGuid=\"g{1}\" JiGou=\"银行{1}\" ApplyDate=\"{2:yyyy-MM-dd HH:mm}\" Status=\"已出函\"{3} />",
                    no, i, new DateTime(2024, 1, 1).AddDays(i), no == issued ? " File=\"" + no + ".pdf\"" : "");
            }
            // Two orders that must not be listed: another certificate under T01, and the same
            // certificate under T02.
            xml.Append("<Order CertSN=\"FFFF\" ZBTempCode=\"T01\" ApplyNo=\"X1\" ApplyDate=\"2025-01-01 00:00\" /><Order CertSN=\"1A2B3C\" ZBTempCode=\"T02\" ApplyNo=\"X2\" ApplyDate=\"2025-01-01 00:00\" /></BaoHan>");
            // A static setting, so it stays pointed at this file for later tests until another
            // call overwrites it.
            Service_BaoHan.DataFile = Path.Combine(dir, "BaoHan.xml");
            File.WriteAllText(Service_BaoHan.DataFile, xml.ToString());
            string file = Path.Combine(dir, issued + ".pdf");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("%PDF-1.4 保函 " + issued));
            return file;
        }

        /// <summary>
        /// Writes the certificate to a temp file for CACertFile and sets a current project on T01
        /// so orders are filtered to that template; the main window is shown so pages have a
        /// visible host.
        /// </summary>
        static frmMain StartWithCertificate()
        {
            string certFile = Path.Combine(Path.GetTempPath(), "TenderTool_cert.pem");
            File.WriteAllText(certFile, Cert);
            frmMain main = Start("CACertFile=" + certFile);
            TBContext.Instance.ProjectFileInfo.CurrentProject = new ProjectInfor { UseZBTempCode = "T01", GCBH = "GC-1" };
            main.Show();
            return main;
        }

        static object Call(object target, string method, params object[] args)
        {
            // Looks only at non-public instance methods; a wrong name gives a null method and a
            // NullReferenceException, and exceptions thrown by the handler arrive wrapped in
            // TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        static IEnumerable<Control> Descendants(Control control)
        {
            // Pre-order walk over every level, unlike Find, which returns only the first match.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        static List<string> Column(DataGridView grid, string name)
        {
            // Reads through DataBoundItem, so every grid row must be bound to a DataRowView.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => ((DataRowView)r.DataBoundItem)[name].ToString()).ToList();
        }

        [Fact]
        public void BaoHanOrder_ListsTheCertificatesOrdersPageByPage()
        {
            WriteBaoHanData(45, "BH0045");
            frmMain main = StartWithCertificate();
            frmBaoHanOrder form = (frmBaoHanOrder)main.RunModule("LorroLin.frmBaoHanOrder");
            Pager pager = Find<Pager>(form);
            EpDataGridView grid = Find<EpDataGridView>(form);

            Assert.Same(form, TBContext.Instance.CurrentBaseForm);
            // 45 orders at 20 per page give 3 pages holding 20, 20 and 5 rows.
            Assert.Equal(new[] { 45, 3 }, new[] { pager.TotalCount, pager.PageCount });
            Assert.Equal(20, grid.Rows.Count);
            Assert.Equal(new[] { "1", "BH0045" }, new[] { Column(grid, "XH")[0], Column(grid, "BH")[0] });

            Call(pager, "btnNext_Click", pager, EventArgs.Empty);
            // Page 2 starts at running number 21, which is order BH0025 (45 − 20).
            Assert.Equal(new[] { "21", "BH0025" }, new[] { Column(grid, "XH")[0], Column(grid, "BH")[0] });
            Call(pager, "btnLast_Click", pager, EventArgs.Empty);
            Assert.Equal(3, pager.CurrentPage);
            // The last page holds running numbers 41 to 45 and ends with the oldest order.
            Assert.Equal(Enumerable.Range(41, 5).Select(i => i.ToString()), Column(grid, "XH"));
            Assert.Equal("BH0001", Column(grid, "BH").Last());
            Call(pager, "btnFirst_Click", pager, EventArgs.Empty);
            Assert.Equal("BH0045", Column(grid, "BH")[0]);
            // 在页码框里输入页码：跳到那一页
            Find<TextBox>(pager).Text = "2";
            Assert.Equal(new[] { "21", "BH0025" }, new[] { Column(grid, "XH")[0], Column(grid, "BH")[0] });

            // 每页 50 条：一页装下全部
            pager.PageSize = 50;
            // Changing PageSize does not rebind by itself; after Bind, 50 per page fits all 45
            // rows on one page.
            pager.Bind();
            Assert.Equal(new[] { 1, 45 }, new[] { pager.PageCount, grid.Rows.Count });
        }

        [Fact]
        public void BaoHanOrder_ViewOpensTheLoginUrl_DownloadSavesTheFileWhereChosen()
        {
            string issued = WriteBaoHanData(3, "BH0002");
            frmMain main = StartWithCertificate();
            frmBaoHanOrder form = (frmBaoHanOrder)main.RunModule("LorroLin.frmBaoHanOrder");
            EpDataGridView grid = Find<EpDataGridView>(form);
            int view = grid.Columns["colView"].Index, download = grid.Columns["colDownload"].Index;
            // Newest first, so row 1 is BH0002, the issued order.
            Assert.Equal(new[] { "BH0003", "BH0002", "BH0001" }, Column(grid, "BH"));

            // The view cell opens the login URL with the apply number, certificate serial and
            // template code as query parameters.
            Call(form, "DgvOrder_CellClick", grid, new DataGridViewCellEventArgs(view, 1));
            Assert.Equal(new[] { "http://127.0.0.1/baohan/login?applyNo=BH0002&certSN=1A2B3C&zbTempCode=T01" }, DefaultBrowser.Opened);

            // The target has no extension; the test expects .pdf to be appended on save.
            string target = Path.Combine(Path.GetTempPath(), "TenderTool_BaoHanOut", "保函");
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Delete(target + ".pdf");
            string suggested = null;
            WhileModal(() => Call(form, "DgvOrder_CellClick", grid, new DataGridViewCellEventArgs(download, 1)), dialog =>
            {
                // The save dialog's file-name box is prefilled with the apply number, which is how
                // the box is found.
                ComboBox name = Descendants(dialog).OfType<ComboBox>().First(c => c.Text == "BH0002");
                suggested = name.Text;
                name.Text = target;
                Descendants(dialog).OfType<Button>().First(b => b.Text == "Save").PerformClick();
            });
            Assert.Equal("BH0002", suggested);
            Assert.Equal(File.ReadAllBytes(issued), File.ReadAllBytes(target + ".pdf"));
            // After saving, the explorer stub records the saved file as selected.
            Assert.Equal(target + ".pdf", Stubs.Explorer.WindowsExplorer.Selected.Last());

            // 尚未出具保函的订单：服务的错误原样提示
            List<string> texts = WhileModal(() => Call(form, "DgvOrder_CellClick", grid, new DataGridViewCellEventArgs(download, 0)));
            Assert.Contains(texts, t => t.Contains("保函尚未出具：BH0003"));
        }

        [Fact]
        public void BaoHanOrder_WithoutCertificate_AsksForTheCAKeyAndCloses()
        {
            WriteBaoHanData(3, "BH0001");
            frmMain main = Start();
            TBContext.Instance.ProjectFileInfo.CurrentProject = new ProjectInfor { UseZBTempCode = "T01" };
            main.Show();
            frmBaoHanOrder form = null;
            List<string> texts = WhileModal(() => form = (frmBaoHanOrder)main.RunModule("LorroLin.frmBaoHanOrder"));
            // With no CACertFile the page asks for the CA key.
            Assert.Contains(texts, t => t.Contains("请插入您绑定的CA锁再试。"));
            // The page is not kept, so no page is current.
            Assert.Null(TBContext.Instance.CurrentBaseForm);
        }

        [Fact]
        public void LockInfo_WithoutDongle_ShowsTheMessagePanel()
        {
            frmMain main = Start();
            main.Show();
            LockInfo form = (LockInfo)main.RunModule("LorroLin.LockInfo");
            // Without a dongle the message panel is shown and the company name stays empty.
            Assert.True(form.Controls.Find("panMsg", true)[0].Visible);
            Assert.Equal("", form.Controls.Find("lblCompanyName", true)[0].Text);
        }
    }
}
