using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Alvorio.Data;
using Alvorio.ZTB.QingBiao;
using Alvorio.ZTB.QingBiao.Common;
using Alvorio.ZTB.QingBiao.DQImplementation._243;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 清标引擎(001)：像评标程序那样经 AlvoRioQD.Init 和静态接口调用。
    /// 测试进程的程序不在 QingBiao.dll 旁边，所以按模拟清单方式(TBContext.IsMockQD)指明 QingBiao.dll 所在目录；
    /// 这种方式下清单版本由调用方设置(context.QDVersion)。
    /// </summary>
    public partial class QingBiaoTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "qb-" + Guid.NewGuid().ToString("N"));

        public QingBiaoTests()
        {
            Directory.CreateDirectory(dir);
            TBContext.IsMockQD = true;
            TBContext.BinPathQD = AppDomain.CurrentDomain.BaseDirectory;
        }

        public void Dispose()
        {
            TBContext.IsMockQD = false;
            messageBoxTimer?.Dispose();
            Directory.Delete(dir, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        string Zip(string name, string entry, string text)
        {
            string path = Path.Combine(dir, name);
            using (var zip = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(File.Create(path)))
            {
                zip.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry(entry) { IsUnicodeText = true });
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
                zip.Write(bytes, 0, bytes.Length);
            }
            return path;
        }

        static string HeBeiList(string version) =>
            "<MUDDLEObject version=\"" + version + "\" ProjectName=\"某住宅楼\" ProjectCode=\"SJZ-001\" Tenderee=\"某开发公司\">"
            + "<UnitProject Name=\"1#楼\" Code=\"DW01\" /><UnitProject Name=\"车库\" Code=\"DW02\" /></MUDDLEObject>";

        QDBase Init(params string[] pairs)
        {
            var map = new Dictionary<string, string> { { "模板路径", dir + "/" } };
            foreach (string pair in pairs)
            {
                map[pair.Split('=')[0]] = pair.Split('=')[1];
            }
            Assert.Equal(1, AlvoRioQD.Init(map));
            return AlvoRioQD.qdBase;
        }

        [Theory]
        [InlineData("DQHeBei", "248", "", "1", "HeBeiFJ248Imp")]
        [InlineData("DQShanDong", "225", "DQTaiAn", "1", "ShanDongSheng225Imp_TA")]
        [InlineData("DQZheJiang", "336", "DQJiaXing", "3", "JiaXingSL336Imp")]   // 项目类型留空的属性是通配
        [InlineData("DQAnHui", "0", "", "2", "AnHuiBZGL")]
        [InlineData("DQRiZhao", "258", "", "1", "ShanDongSheng258Imp")]
        [InlineData("DQXinJiangNew", "210", "", "3", "BZSL305Imp")]
        [InlineData("DQShanDong", "225", "DQNoSuchCity", "1", "QDCommonImp")]    // 没有处理类的地区
        [InlineData("DQShanDong", "999", "", "1", "QDCommonImp")]                // 未知的校验代码
        [InlineData("DQNoSuchArea", "248", "", "1", "QDCommonImp")]              // 没有组态资源的安装地区
        public void Init_ChoosesTheAreaHandler(string soft, string xsd, string area, string xmType, string handler)
        {
            QDBase qd = Init("安装地区代码=" + soft, "XSD校验文件区域=" + xsd, "服务地区代码=" + area, "项目类型=" + xmType);

            Assert.Equal(handler, qd.GetType().Name);
            Assert.Equal(area, AlvoRioQD.GetProjectInfor().AreaName);
            Assert.Equal(xmType, AlvoRioQD.GetProjectInfor().XMType);
        }

        [Fact]
        public void GenDQTable_ListsUnitProjectsAsJson()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");

            string table = AlvoRioQD.GenDQTable("", Write("zb.xml", HeBeiList("HB2019")), "1");

            Assert.Equal("中标^^中标^^[{\"NO\":\"1\",\"值\":\"1#楼\",\"代码\":\"DW01\"},{\"NO\":\"2\",\"值\":\"车库\",\"代码\":\"DW02\"}]", table);
        }

        [Fact]
        public void InfoMapsAndFilters_ComeFromTheAreaConfiguration()
        {
            string zb = Write("zb.xml", HeBeiList("HB2019"));
            QDBase qd = Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1", "服务地区代码=DQShiJiaZhuang");
            AlvoRioQD.context.QDVersion = "HB2019";

            // 指明地区的信息表优先于通用的
            Dictionary<string, string[]> hash = AlvoRioQD.GetQDHashTable();
            Assert.Equal(new[] { "MUDDLEObject", "ProjectCode" }, hash["02_工程编号"]);
            Assert.False(hash.ContainsKey("02_招标人"));
            Assert.Equal("*.HBTB", AlvoRioQD.GetEconTBFileFilter("*.xml"));
            Assert.Equal("*.HBZB", qd.GetEconZBFileFilter("*.xml", "1"));
            Assert.Equal("*.HBKZJ", qd.GetEconKZJFileFilter("*.xml"));

            Dictionary<string, string> map;
            Assert.True(qd.GetInfoList(zb, out map));
            Assert.Equal("某住宅楼", map["基本信息"]);
            qd.GetQDItems(zb, out map);
            Assert.Equal("SJZ-001", map["工程编号"]);
            Assert.Equal("某住宅楼", map["工程名称"]);
            Assert.Equal("导入前请确认投标清单版本与招标清单一致。", qd.GetQDTips());
            Assert.Equal("UnitProject|Name|Code", qd.GetNodeByQDHashTable("Marker/GCInfoFlag"));
            Assert.Equal("基本信息|MUDDLEObject|ProjectName", qd.GetFBNodeByQDHashTable("QDFileHashTable/x"));
            Assert.Null(qd.GetSpecialKeyValue(zb));
        }

        [Fact]
        public void Filters_JoinEveryVersionWhenZBTypeIsOne_AndFallBackToProjectType()
        {
            Init("安装地区代码=DQZheJiang", "项目类型=1", "服务地区代码=DQJiaXing");
            Assert.Equal("*.JXTB|*.JXTB18", AlvoRioQD.GetEconTBFileFilter("*.xml"));

            // 没有组态的地区：服务项目用内置过滤器，工程项目沿用调用方的
            Init("安装地区代码=DQNoSuchArea", "项目类型=" + AssemblyData.clsProjectFW, "标段类型=1");
            Assert.Equal(AssemblyData.FilterOpenEconGC, AlvoRioQD.GetEconTBFileFilter("*.xml"));
            Assert.Equal(new[] { "serviceinformation", "分包情况" }, AlvoRioQD.GetQDHashTable()[AssemblyData.PdfPage.SMFenBD]);
            Init("安装地区代码=DQNoSuchArea", "项目类型=1", "标段类型=1");
            Assert.Equal("*.xml", AlvoRioQD.GetEconTBFileFilter("*.xml"));

            // 没给招标清单筛选时，清单的扩展名按组态的 *.xml 形式比较：SD2016 的清单用 223
            Init("安装地区代码=DQShanDong", "XSD校验文件区域=134", "项目类型=1");
            AlvoRioQD.context.QDVersion = "SD2016";
            ComFunction.ResetXSDCodeByQDFilter(Write("zb.xml", "<招标文件 投标标书版本号=\"SD2016\" />"));
            Assert.Equal("223", AlvoRioQD.context.XSDCheckArea);
        }

        [Fact]
        public void Version_ReadsXmlAndZipLists()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");
            string zb = Write("zb.xml", HeBeiList("HB2019"));
            string final;
            Assert.Equal("HB2019", AlvoRioQD.GetQDVersion(zb, out final));
            Assert.Equal(zb, final);
            Assert.Equal(zb, AlvoRioQD.GetOrgEconXml(zb));
            // 版本类型取 "Ver"+类型 的版本属性
            AlvoRioQD.context.GetVersionType = "Default";
            Assert.Equal("HB2019", ((QDCommon)AlvoRioQD.qdBase).GetQDXmlVersion(zb));

            // 读投标清单的版本不改招标清单的解密路径
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1", "PDFWriter程序=" + zb, "招标清单=" + Write("tb.xml", HeBeiList("HB2019")));
            Assert.Equal(zb, AlvoRioQD.context.ZBDecryptQDPath);

            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1", "招标造价文件类型=Zip");
            string zbZip = Zip("zb.zip", "招标清单.xml", HeBeiList("HBZIP"));
            Assert.Equal("HBZIP", AlvoRioQD.GetQDVersion(zbZip, out final));
            Assert.Equal("招标清单.xml", Path.GetFileName(final));
            Assert.Equal(final, AlvoRioQD.context.ZBDecryptQDPath);
            Assert.Equal(final, AlvoRioQD.qdBase.GetEconZBFile(zbZip));
            AlvoRioQD.context.QDVersion = AlvoRioQD.context.ZBQDVersion;

            // HBZIP 版本的清单类型是 Zip：投标文件从包里的 TBSaveData.vb 取
            string tbFile = AlvoRioQD.GetOrgEconTBFile(Zip("tb.zip", "TBSaveData.vb", HeBeiList("HB2019")));
            Assert.Equal("TBSaveData.vb", Path.GetFileName(tbFile));
            Assert.Contains("某住宅楼", File.ReadAllText(tbFile));

            // 货物项目的 Zip 招标清单同样从解开的文件取版本
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=HW", "招标造价文件类型=Zip");
            Assert.Equal("HBZIP", AlvoRioQD.GetQDVersion(zbZip, out final));

            // 服务项目的清单解不开时沿用原文件
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=FW");
            Assert.Equal("", AlvoRioQD.GetQDVersion(zbZip, out final));
            Assert.Equal(zbZip, final);
        }

        [Fact]
        public void ImportCheck_ComparesTheBidVersionWithTheTenderList()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");
            string final;
            AlvoRioQD.GetQDVersion(Write("zb.xml", HeBeiList("HB2019")), out final);
            AlvoRioQD.context.QDVersion = AlvoRioQD.context.ZBQDVersion;

            Assert.Equal("", AlvoRioQD.QDImportCheck(Write("tb.xml", HeBeiList("HB2019"))));
            Assert.Equal("工程量清单的版本与相应地区模板不符！", AlvoRioQD.QDImportCheck(Write("old.xml", HeBeiList("HB2013"))));
            Assert.True(AlvoRioQD.QDExtCheck(Write("tb.xml", HeBeiList("HB2019"))));
        }

        [Fact]
        public void ImportCheck_MissingVersionNodeIsADataError()
        {
            Init("安装地区代码=DQShanDong", "XSD校验文件区域=134", "项目类型=1");
            AlvoRioQD.context.QDVersion = "SD2013";

            Assert.Equal("", AlvoRioQD.QDImportCheck(Write("tb.xml", "<EconTB><ctrl ver=\"SD2013\" /></EconTB>")));
            Assert.Equal("导入文件与当前版本不一致!", AlvoRioQD.QDImportCheck(Write("tb2.xml", "<EconTB><ctrl ver=\"SD2016\" /></EconTB>")));
            Assert.Equal("【数据异常】请确认企业投标时未使用旧版本清单制作投标文件！", AlvoRioQD.QDImportCheck(Write("tb3.xml", "<EconTB />")));
        }

        [Fact]
        public void ImportCheck_BidPackageCatalogMustCarryTheFormatVersion()
        {
            Init("安装地区代码=DQShanDong", "XSD校验文件区域=225", "项目类型=1", "服务地区代码=DQTaiAn");

            Assert.Equal("", AlvoRioQD.QDImportCheck(Zip("ok.zip", "标书.bqi", "<catalog Version=\"" + Constant.Version + "\" />")));
            Assert.StartsWith("您上传的电子标书与招标文件的文本格式不符", AlvoRioQD.QDImportCheck(Zip("old.zip", "标书.bqi", "<catalog Version=\"0.9\" />")));
            Assert.Equal("文件错误！", AlvoRioQD.QDImportCheck(Zip("none.zip", "readme.txt", "no catalog")));
        }

        [Fact]
        public void ResultView_BuildsTheTreeAndFillsTheGridFromTheResultDatabase()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");
            var db = new DB("Data Source=" + Path.Combine(dir, "result.db"), ProviderType.SQLite);
            Assert.Equal(2, db.ExecuteToInt(
                "create table QDError (DWGC text, XMBM text, XMMC text, ErrorTypeKey text);"
                + "insert into QDError values ('1#楼','010101001001','平整场地','E1');"
                + "insert into QDError values ('1#楼','010401001001','砖基础','');"
                + "create table Risk (XMBM text, XMMC text, RiskRate real, TenderRate real, Pan text);"
                + "insert into Risk values ('010101001001','平整场地',0,0.012,'');"
                + "insert into Risk values ('010401001001','砖基础',0.25,0.1,'');"
                + "create table QHFC (ID integer, XMBM text, CLMC text, DW text, JZDJ real, JCDJ real, SL real);"
                + "insert into QHFC values (1,'010501001001','商品混凝土','m3',420,15.5,120);"
                + "select count(*) from Risk"));
            using (var form = new Form())
            {
                var tree = new TreeView();
                var grid = new DataGridView { AllowUserToAddRows = false };
                form.Controls.Add(tree);
                form.Controls.Add(grid);
                form.Show();

                AlvoRioQD.qdBase.LoadTreeQB(tree);
                Assert.Equal(new[] { "清单符合性检查()", "报价分析()" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("QDError", tree.SelectedNode.Tag);

                DataTable upper;
                Dictionary<string, string> tips;
                var errors = new Hashtable { { "E1", "编码不一致" } };
                AlvoRioQD.qdBase.ShowTableQB(grid, "QDError", out upper, "QDError", 0, db, new List<string>(), out tips, "", errors);
                Assert.Equal(new[] { "单位工程", "项目编码", "项目名称", "错误类型" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                DataView rows = (DataView)grid.DataSource;
                Assert.Equal(1, rows.Count);   // 查询条件 QDError_0 只留下有错误的项
                Assert.Equal("编码不一致", rows[0]["ErrorTypeKey"]);

                AlvoRioQD.qdBase.ShowTableQB(grid, "Risk", out upper, "Risk", 0, db, new List<string>(), out tips, "", errors);
                rows = (DataView)grid.DataSource;
                Assert.Equal(25.0, Convert.ToDouble(rows[1]["RiskRate"]), 6);
                Assert.NotEqual(System.Drawing.Color.Red, grid.Rows[0].DefaultCellStyle.ForeColor);
                Assert.Equal(System.Drawing.Color.Red, grid.Rows[1].DefaultCellStyle.ForeColor);

                AlvoRioQD.qdBase.ShowTableQB(grid, "QHFC", out upper, "QHFC", 0, db, new List<string>(), out tips, "", errors);
                Assert.Equal(1860.0, Convert.ToDouble(((DataView)grid.DataSource)[0]["SL"]), 6);

                // 没有自动生成的查询项时，查询页列出固定的检查项
                AlvoRioQD.qdBase.ShowTableQB(grid, "Search", out upper, "Search", 0, db, new List<string>(), out tips, "", errors);
                Assert.Equal(2, upper.Rows.Count);
                Assert.Equal("1.", upper.Rows[0][0]);
            }
            db.CloseConn();
        }

        [Fact]
        public void PriceCalculators_EvaluateFormulas()
        {
            Assert.Equal(7m, ScriptCalc.CalcStr("(1+2)*3-4/2"));
            Assert.Equal(14m, new BiaoJiaCalc().GetValue("2×(3+4)"));
            Assert.ThrowsAny<Exception>(() => new BiaoJiaCalc().GetValue("FBFXF+1"));
            // 辽宁243的计算器只用来检查公式能否计算：括号公式能算，少了左括号的抛出异常
            new LiaoNing243Imp.BiaoJiaCalc().GetValue("1+1*1");
            new LiaoNing243Imp.BiaoJiaCalc().GetValue("(1+1)*1");
            Assert.ThrowsAny<Exception>(() => new LiaoNing243Imp.BiaoJiaCalc().GetValue("1+1)"));
            // 多余的运算符、不是费用代号的字母：公式有误
            Assert.ThrowsAny<Exception>(() => new LiaoNing243Imp.BiaoJiaCalc().GetValue("1+1+"));
            Assert.ThrowsAny<Exception>(() => new LiaoNing243Imp.BiaoJiaCalc().GetValue("1+ABC"));
        }
    }
}
