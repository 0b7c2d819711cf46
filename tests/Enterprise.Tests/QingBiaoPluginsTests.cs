/*
 * Tests drive the tender-list checking engine AlvoRioQD through its plugin-backed operations.
 * These are XSD validation of bid lists, conversion of a list into three PDFs by a writer type
 * loaded through reflection, and the main comparison run that fills a SQLite result database. They
 * also cover import checks on encrypted parameters, signatures and dongles, and reading the
 * version of packed lists. Each test first calls Init with key=value settings that choose the
 * area, XSD region and project type, then writes its inputs into the test directory. BidList
 * supplies the shared sample list and QingBiaoFiles builds the packed, signed and hex-encoded
 * inputs the engine reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Alvorio.Data;
using Alvorio.ZTB.QingBiao;
using Alvorio.ZTB.QingBiao.Common;
using GARSALIX.Components.PDFRender4NET;
using Mono.Data.Sqlite;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// 清标引擎(001)经外部插件和本机库做的工作：XSD 校验、清单转 PDF、清标主处理、签名校验、授权参数、压缩清单。
    /// 插件在测试输出目录的 pdfdlls 下（模拟清单方式下 BinPathQD 即输出目录）。
    /// </summary>
    public partial class QingBiaoTests
    {
        /// <summary>
        /// Resolved through ComFunction.GetPDFWriterPath; PDFWriter.dll and QB.dll are loaded from
        /// this folder.
        /// </summary>
        static string Plugins => ComFunction.GetPDFWriterPath();

        /// <summary>
        /// Holds the timer created by AnswerMessageBoxes; each call replaces it.
        /// </summary>
        Timer messageBoxTimer;

        /// <summary>
        /// A null bidder gives the tender list (no Bidder attribute, material price 4000),
        /// otherwise a bid (material 4300). Values are concatenated unescaped. With tender
        /// 86.5/5600 against bid 85/9000, the foundation quantity and the rebar price are the only
        /// item differences. A non-numeric quantity such as 八十五 breaks XSD validation.
        /// </summary>
        static string BidList(string bidder, string foundationQuantity, string rebarPrice) =>
            "<MUDDLEObject version=\"HB2019\" ProjectName=\"某住宅楼\" ProjectCode=\"SJZ-001\"" + (bidder == null ? "" : " Bidder=\"" + bidder + "\"") + ">"
            + "<UnitProject Name=\"1#楼\" Code=\"DW01\">"
            + "<QDItem Code=\"010501003001\" Name=\"独立基础\" Unit=\"m3\" Quantity=\"" + foundationQuantity + "\" Price=\"520\" />"
            + "<QDItem Code=\"010515001001\" Name=\"现浇构件钢筋\" Unit=\"t\" Quantity=\"40\" Price=\"" + rebarPrice + "\" />"
            + "<Material Code=\"C0101\" Name=\"钢筋\" Unit=\"t\" Quantity=\"42\" Price=\"" + (bidder == null ? "4000" : "4300") + "\" />"
            + "</UnitProject></MUDDLEObject>";

        /// <summary>
        /// 评标程序的用户：记下清标库弹出的消息框标题并按下确定
        /// </summary>
        List<string> AnswerMessageBoxes()
        {
            // Returned at once but filled later by timer ticks, so the caller reads it only after
            // the call that raised the boxes.
            var captions = new List<string>();
            // A WinForms timer ticks on the UI message loop, which a modal form keeps pumping, so
            // boxes get closed while the engine call is still blocked in them.
            messageBoxTimer = new Timer { Interval = 100 };
            messageBoxTimer.Tick += (sender, e) =>
            {
                // Only forms whose runtime type is named MessageBoxForm are caught. ToList takes a
                // snapshot because Close removes forms from OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    // The caption is recorded before closing so the test can assert which box
                    // appeared.
                    captions.Add(box.Text);
                    box.Close();
                }
            };
            messageBoxTimer.Start();
            return captions;
        }

        [Fact]
        public void CheckQDXML_ValidListPasses_InvalidListGetsDescribedErrors()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");

            // An empty result means the list passed validation.
            Assert.Equal("", AlvoRioQD.CheckQDXML("DQHeBei", Write("tb.xml", BidList("某建筑公司", "85", "9000"))));

            // Two faults are injected: a non-numeric Quantity and a missing ProjectCode attribute.
            string errors = AlvoRioQD.CheckQDXML("DQHeBei", Write("bad.xml", BidList("某建筑公司", "八十五", "9000").Replace("ProjectCode=\"SJZ-001\"", "")));
            // The report starts with the XSD region code followed by a blank line.
            Assert.StartsWith("248\r\n\r\n", errors);
            Assert.Contains("第1行第2列 节点 <MUDDLEObject> ", errors);
            Assert.Contains("节点 <Quantity> ", errors);
            // Entries are separated by blank lines and the first chunk is the region header, so
            // two faults give 3 chunks, minus one is 2.
            Assert.Equal(2, errors.Split(new[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length - 1);
        }

        [Fact]
        public void CheckQDXML_ErrorDescriptionPlugin_RawErrorsWithoutItsType_AndNoPluginFileThrows()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");
            string bad = Write("bad.xml", BidList(null, "八十五", "5600"));

            // PDFWriter.dll 里没有 XSD 错误说明类：错误原样列出
            Assert.Contains("|Quantity|", AlvoRioQD.CheckQDXML("PDFWriter", bad));
            // An area name with no matching plugin file makes the lookup throw instead of
            // returning text.
            Assert.Throws<FileNotFoundException>(() => AlvoRioQD.CheckQDXML("DQNoSuchArea", bad));
        }

        [Theory]
        [InlineData("DQHeBei", "248", "", "1", false, "QDPDFWriter.ConvertXML2PDF/8")]
        [InlineData("DQAnHui", "24", "马鞍山", "3", false, "QDPDFWriter.ExportPdfFile/9")]
        [InlineData("DQAnHui", "221", "德州", "2", false, "QDPDFWriter.ConvertXML2PDF_AnHui")]
        [InlineData("DQAnHui", "147", "京", "1", false, "QDPDFWriter.CreatePDF2")]
        [InlineData("DQHeBei", "0", "", "2", true, "QDPDFWriter.ConvertXML2PDF/10")]
        [InlineData("DQShanDong", "197", "DQZiBo", "1", true, "QDPDFWriter.ConvertQDPDF")]
        [InlineData("DQHeBei", "269", "", "1", false, "QDPDFWriter.ExportPdfFile/10")]      // 没有附件：十个参数的方法拿到空串
        [InlineData("DQHeBei", "59", "", "1", false, "QDPDFWriter.ConvertXML2PDF/10")]
        public void ConvertXML2PDF_TheAreaHandlerPicksTheWriterMethod_AndThePdfsComeOut(string soft, string xsd, string area, string xmType, bool withAttachment, string creator)
        {
            // The area, XSD region, service area and project type together decide which writer
            // method the engine picks. The creator column names that method, and the suffix after
            // the slash is its parameter count, as the 269 row's note shows.
            Init("安装地区代码=" + soft, "XSD校验文件区域=" + xsd, "服务地区代码=" + area, "项目类型=" + xmType, "标段类型=1");
            // The writer class name comes from AssemblyData.PDFWriteClass. The instance and its
            // Type are passed separately so the engine can find the method by reflection.
            Type writerType = Assembly.LoadFile(Path.Combine(Plugins, "PDFWriter.dll")).GetType(AssemblyData.PDFWriteClass);
            string sm = Path.Combine(dir, "sm.pdf"), cover = Path.Combine(dir, "cover.pdf"), qd = Path.Combine(dir, "qd.pdf");

            // Without an attachment the array is null.
            AlvoRioQD.ConvertXML2PDF(Activator.CreateInstance(writerType), writerType, Write("tb.xml", BidList("某建筑公司", "85", "9000")),
                sm, cover, qd, withAttachment ? new[] { Write("附件.txt", "") } : null);

            // The PDF is searched as text for the Creator entry the chosen writer method stamps.
            Assert.Contains("/Creator (" + creator + ")", File.ReadAllText(qd));
            foreach (string pdf in new[] { sm, cover, qd })
            {
                // Each of the three outputs must open without a password and hold exactly one
                // page.
                using (PDFFile file = PDFFile.Open(pdf, null))
                {
                    Assert.Equal(1, file.PageCount);
                }
            }
        }

        [Fact]
        public void ConvertXML2PDF_ConverterWithoutTheMethodFails()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");

            // A plain object has none of the writer methods, so conversion throws.
            Assert.ThrowsAny<Exception>(() => AlvoRioQD.ConvertXML2PDF(new object(), typeof(object), Write("tb.xml", BidList(null, "85", "5600")), "", "", Path.Combine(dir, "qd.pdf")));
            // A failed conversion must leave no qd.pdf behind.
            Assert.False(File.Exists(Path.Combine(dir, "qd.pdf")));
        }

        [Theory]
        [InlineData("DQHeBei", "248", "")]
        [InlineData("DQShanDong", "15", "DQLinYi")]   // PDFApp、BDApp 与 BDQB，日志交给处理类的 PDFApp_OnPDFAppLog、QB_OnBDQBLog
        public void CallQDCheck_ComparesTheBidWithTheTenderListIntoTheResultDatabase(string soft, string xsd, string area)
        {
            Init("安装地区代码=" + soft, "XSD校验文件区域=" + xsd, "服务地区代码=" + area, "项目类型=1", "标段类型=1");
            var steps = new List<string>();
            // Each progress step is recorded as its name joined to its percent, e.g. 导入TB with 0
            // gives 导入TB0.
            AlvoRioQD.qdBase.importProcess = (step, percent, time) => steps.Add(step + percent);
            string dbPath = Path.Combine(dir, "result.db");
            // The engine writes through this open connection; the using block closes it before the
            // results are read through a separate DB object.
            using (var conn = new SqliteConnection("Data Source=" + dbPath))
            {
                conn.Open();
                AlvoRioQD.CallQDCheck(Path.Combine(Plugins, "PDFWriter.dll"), Path.Combine(Plugins, "QB.dll"), conn, null,
                    Write("zb.xml", BidList(null, "86.5", "5600")), Write("tb.xml", BidList("某建筑公司", "85", "9000")), "", "河北省");
            }

            var db = new DB("Data Source=" + dbPath, ProviderType.SQLite);
            DataView errors = db.ExecuteDataView("select * from QDError");
            // Only the foundation quantity differs (86.5 against 85), so exactly one QDError row
            // appears, for that item with type E2.
            Assert.Equal(1, errors.Count);
            Assert.Equal("010501003001", errors[0]["XMBM"]);
            Assert.Equal("E2", errors[0]["ErrorTypeKey"]);
            // Rebar is 9000 in the bid against 5600 in the tender: (9000 − 5600) / 5600 ≈
            // 0.607143, compared to six decimals.
            DataView risk = db.ExecuteDataView("select * from Risk where Pan = 'σ'");
            Assert.Equal("010515001001", risk[0]["XMBM"]);
            Assert.Equal((9000 - 5600) / 5600.0, Convert.ToDouble(risk[0]["RiskRate"]), 6);
            // 300 equals the material price gap between bid and tender, 4300 − 4000.
            Assert.Equal(300.0, Convert.ToDouble(db.ExecuteDataView("select JCDJ from QHFC")[0][0]), 6);
            Assert.Equal("100.00%", db.ExecuteToString("select SMRate from SingleRate"));
            db.CloseConn();
            // Progress order is checked only for the Hebei case: the bid is imported before the
            // tender list, each reporting 0 then 100.
            if (area == "")
            {
                Assert.Equal(new[] { "导入TB0", "导入TB100", "导入招标清单0", "导入招标清单100" }, steps);
            }
        }

        [Fact]
        public void CallQDCheck_BrokenBidListStopsTheRun()
        {
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1");
            using (var conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "result.db")))
            {
                conn.Open();
                // The bid file is an unclosed root element, so the run must throw rather than
                // write partial results.
                Assert.ThrowsAny<Exception>(() => AlvoRioQD.CallQDCheck(Path.Combine(Plugins, "PDFWriter.dll"), Path.Combine(Plugins, "QB.dll"), conn, null,
                    Write("zb.xml", BidList(null, "86.5", "5600")), Write("tb.xml", "<MUDDLEObject>"), "", "河北省"));
            }
        }

        [Theory]
        [InlineData("40", "合肥市本级", "项目信息", "工程编号", "合肥-2024-0001", "")]
        [InlineData("40", "合肥市本级", "项目信息", "工程编号", "上海-2024-0001", "第三方工程编号不正确！")]
        [InlineData("106", "", "安徽省建设工程投标参数", "备注", "110103|V5.2", "")]
        [InlineData("106", "", "安徽省建设工程投标参数", "备注", "999999|V5.2", "此加密文件无法使用本软件进行导入！")]
        // 开放接口授权码没有登记任何授权码：授权检查总是不通过
        [InlineData("199", "", "wangcheng", "value", "00000000-0000-0000-0000-000000000001", "上传驱动程序失败，请插入安徽省安徽省电子招投标交易平台水利驱动程序")]
        public void ImportCheck_DecodesTheEncryptedParameterWithStringSet(string xsd, string area, string element, string attribute, string parameter, string expected)
        {
            Init("安装地区代码=DQAnHui", "XSD校验文件区域=" + xsd, "服务地区代码=" + area, "项目类型=1");
            // The parameter is stored hex-encoded twice, in malibianma and in the element and
            // attribute the XSD region selects.
            string file = Write("tb.xml", "<root><malibianma value=\"" + QingBiaoFiles.Hex(parameter) + "\" />"
                + "<" + element + " " + attribute + "=\"" + QingBiaoFiles.Hex(parameter) + "\" /></root>");

            // Empty means accepted. In region 40 the Hefei-prefixed project number passes while
            // the Shanghai one is rejected, and in region 106 code 110103 passes while 999999 is
            // refused.
            Assert.Equal(expected, AlvoRioQD.QDImportCheck(file));
        }

        [Fact]
        public void ImportCheck_SignedBidFileVerifies_TamperedOneFails()
        {
            Init("安装地区代码=DQAnHui", "XSD校验文件区域=24", "服务地区代码=芜湖", "项目类型=3");
            // The signed project info is ProductName followed by ProjectNameForShort, i.e.
            // 水利投标某河道整治.
            string xml = "<Tender><Package ProductName=\"水利投标\"><ZhuangTaiMiaoShu ProjectNameForShort=\"某河道整治\" /></Package></Tender>";
            byte[] signed = QingBiaoFiles.Signed(QingBiaoFiles.DotZLib(Encoding.UTF8.GetBytes(xml)), "水利投标某河道整治");
            string good = Path.Combine(dir, "good.zlib");
            File.WriteAllBytes(good, signed);
            // A matching signature yields an empty result.
            Assert.Equal("", AlvoRioQD.QDImportCheck(good));
            // 检查不改动投标人的文件：签名还在
            Assert.Equal(signed, File.ReadAllBytes(good));

            // 签名之后改了内容
            byte[] changed = QingBiaoFiles.DotZLib(Encoding.UTF8.GetBytes(xml.Replace("某河道", "另一河道")));
            string bad = Path.Combine(dir, "bad.zlib");
            // A changed body with the original's last 128 bytes (its signature) appended no longer
            // verifies.
            File.WriteAllBytes(bad, changed.Concat(signed.Skip(signed.Length - 128)).ToArray());
            // Started before the call so the engine's prompt is closed instead of blocking the
            // test.
            List<string> boxes = AnswerMessageBoxes();
            Assert.Equal("工程量清单的版本与相应地区模板不符！", AlvoRioQD.QDImportCheck(bad));
            Assert.Equal(new[] { "提示" }, boxes);
        }

        [Fact]
        public void ImportCheck_DongleDecryptionRefusesWithoutADongle()
        {
            // This area and region route the import check to dongle decryption, which fails with
            // no dongle present and shows one 提示 box.
            Init("安装地区代码=DQHNGGZY", "XSD校验文件区域=210", "项目类型=3");
            List<string> boxes = AnswerMessageBoxes();

            Assert.Equal("上传驱动程序失败，请插入安徽省安徽省电子招投标交易平台水利驱动程序", AlvoRioQD.QDImportCheck(Write("tb.xml", "<Root />")));
            Assert.Equal(new[] { "提示" }, boxes);
        }

        [Fact]
        public void Version_ReadsDotZLibLists_AndXceedZipIsNotLicensed()
        {
            // The DotZLib file type setting tells the engine the tender list is packed.
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=1", "标段类型=1", "招标造价文件类型=DotZLib");
            string packed = Path.Combine(dir, "zb.HBZB");
            File.WriteAllBytes(packed, QingBiaoFiles.DotZLib(Encoding.UTF8.GetBytes(HeBeiList("HB2019"))));
            string final;
            // The version is read from the unpacked list's root version attribute.
            Assert.Equal("HB2019", AlvoRioQD.GetQDVersion(packed, out final));
            // GetEconZBFile unpacks to a file whose text matches the original list exactly.
            Assert.Equal(HeBeiList("HB2019"), File.ReadAllText(AlvoRioQD.qdBase.GetEconZBFile(packed)));

            // 货物项目：ZBQD 元素里 Base64 的 Xceed 加密压缩包(MDB)。Xceed 组件未获许可，拒绝解压：版本从未解开的文件本身读，为空
            Init("安装地区代码=DQHeBei", "XSD校验文件区域=248", "项目类型=" + AssemblyData.clsProjectHW, "标段类型=1");
            string mdb = Write("zb.xml", QingBiaoFiles.Ocx(HeBeiList("HB2013")));
            // The licence refusal leaves the file packed, so no version is found and the final
            // path is the input file unchanged.
            Assert.Equal("", AlvoRioQD.GetQDVersion(mdb, out final));
            Assert.Equal(mdb, final);
        }
    }

    /// <summary>
    /// 清标测试和示例数据用的文件：DotZLib 压缩、Xceed 加密压缩包、签名（签名私钥只在这里，公钥在资源 PublicKey 里）、StringSet 的参数
    /// </summary>
    public static class QingBiaoFiles
    {
        /// <summary>
        /// RSA private key in XML form, used only by Signed to produce signatures the engine checks
        /// against its public key.
        /// </summary>
        const string PrivateKey = "<RSAKeyValue><Modulus>yLVmdcmdDENLS6RjUFRyuIaGAelo5pbBV9ZuMAKv2DTuKWxcStvbwI+X2Lq49hieqqvvVts3sKhqpxzEua+viindpsv1aRNWOKjqaV9un2ChhyFPf4Le79oZvClEas5xtNOPrS3RkwzBUSzoDtmcek2aaLHaeb3t6orTnUQ6Jy0=</Modulus><Exponent>AQAB</Exponent><P>zcgo15Cx71y+zc+PvvRrcYxMlreaCSEPGzcivz8szY2OlFGJtyAKa0YH4wxuFCBlSntnJSHlTuf5Y1w3iGRXFQ==</P><Q>+bBMCrfIEt6lAzQNifAcMC6QihRFUGkpI2Pz65KhIEDIOCrlPGACog3Y37aujsV23aJun8dvWatOBjCZWuiVuQ==</Q><DP>LUfvHMgdL1OUNMuIkPdNsTWzILMT9RBON6nhPn4TSMPubNqoWCB3ynUlhSOWEV2zjDktUDFuOPe4m9GN8rhJpQ==</DP><DQ>GzbK4vQq+1uG8rVusFUaTWoV2ObisyPzFudjA48EvsYwzGZoe88fGliWBbQcjHUbQobctc9/5G8WXvhXDqCBCQ==</DQ><InverseQ>EnemeE/4ArPQGz4egkwOgGVmuuETRNeCK7adciLxSRRX9EPhCa/dwSvcsZ4L2+MtEmSOPv3F1wvcnbMs37xORQ==</InverseQ><D>LdGDd2Y0LOV73ePELEVq/wbutqcDJIjL0HKKKvmiDPhgWiJ7mzc/nmDpaDeQG9YY+ptPgwN+XhzEZCvkGQOrTbYwpclTiivcdTRoYrTOh4cz/yEo6zokNdoQelU4cumxQbjZwr3reGyMHjqM/qJQ5B9opd3jWvTaAR2KnQOPhGE=</D></RSAKeyValue>";

        /// <summary>
        /// DotZLib 格式：4 字节(小端)原文长度 + zlib 数据流
        /// </summary>
        public static byte[] DotZLib(byte[] raw)
        {
            var output = new MemoryStream();
            // Four-byte length prefix from BitConverter, e.g. a 100-byte input starts with 64 00
            // 00 00.
            output.Write(BitConverter.GetBytes(raw.Length), 0, 4);
            var zlib = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(output, new ICSharpCode.SharpZipLib.Zip.Compression.Deflater());
            zlib.Write(raw, 0, raw.Length);
            // Finish writes the remaining compressed data and the zlib trailer; without it the
            // stream would be truncated.
            zlib.Finish();
            return output.ToArray();
        }

        /// <summary>
        /// 在压缩后的清单后面加 128 字节签名：签的是 SHA1(项目信息) 与 SHA1(压缩后的清单) 两个十六进制串
        /// </summary>
        public static byte[] Signed(byte[] body, string projectInfo)
        {
            // The same CheckHashQD.Sha1 the engine uses hashes the project info, so both sides
            // build the same string before the lowercase hex of the body's SHA1 is appended.
            string hash = CheckHashQD.Sha1(projectInfo) + Hex(SHA1.Create().ComputeHash(body));
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(PrivateKey);
                // The signature is as long as the key modulus; the tamper test's 128-byte slice
                // from the end depends on that.
                return body.Concat(rsa.SignData(Encoding.ASCII.GetBytes(hash), "SHA1")).ToArray();
            }
        }

        /// <summary>
        /// 货物清单的 MDB 格式：ZBQD 元素里是 Base64 的(256 字节 + 密码为 alvorio 的 zip(zip.txt) + 256 字节)
        /// </summary>
        public static string Ocx(string text)
        {
            var zip = new MemoryStream();
            // Setting Password encrypts the single zip.txt entry. Disposing closes the
            // MemoryStream, but ToArray still works on a closed MemoryStream.
            using (var stream = new ICSharpCode.SharpZipLib.Zip.ZipOutputStream(zip) { Password = "alvorio" })
            {
                stream.PutNextEntry(new ICSharpCode.SharpZipLib.Zip.ZipEntry("zip.txt"));
                byte[] bytes = Encoding.UTF8.GetBytes(text);
                stream.Write(bytes, 0, bytes.Length);
            }
            // 256 zero bytes pad each side of the zip archive before Base64 encoding.
            byte[] packed = new byte[256].Concat(zip.ToArray()).Concat(new byte[256]).ToArray();
            return "<ZBQD QDType=\"MDB\">" + Convert.ToBase64String(packed) + "</ZBQD>";
        }

        /// <summary>
        /// StringSet 还原的参数按其文字(UTF-8)字节的十六进制保存
        /// </summary>
        public static string Hex(string text) => Hex(Encoding.UTF8.GetBytes(text));

        /// <summary>
        /// Each byte becomes two lowercase digits, e.g. ASCII A gives 41.
        /// </summary>
        static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));
    }
}
