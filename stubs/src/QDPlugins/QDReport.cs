// 替身：清单报表插件 PDFWriter.dll（外部插件，无法获得）的清单转 PDF：
// 封面（项目信息）、首页（单位工程汇总）和清单报表（各单位工程的清单项目与材料）各写一个 PDF，路径为空的不写。
using System.Globalization;
using System.IO;

namespace QDPlugins
{
    public static class QDReport
    {
        /// <param name="creator">调用的插件方法，写进 PDF 的文件信息</param>
        /// <param name="template">报表模板（各地区处理类传入的第一个参数）</param>
        /// <param name="option">附加参数（附件、地区选项等）</param>
        public static void Write(string creator, string template, string xmlPath, string smPdf, string coverPdf, string outPdf,
            string xmType, string biaoDuanType, string areaName, string option)
        {
            QDList list = QDList.Load(File.ReadAllBytes(xmlPath));
            string total = Money(list.Total);

            if (!string.IsNullOrEmpty(coverPdf))
            {
                QDPdf cover = new QDPdf { Creator = creator, Columns = new[] { 0, 120 } };
                cover.Title(string.IsNullOrEmpty(list["Bidder"]) ? "工程量清单" : "投标报价");
                foreach (var kv in list.Info)
                {
                    cover.Line(kv.Key, kv.Value);
                }
                cover.Line("总价", total);
                cover.Save(coverPdf);
            }

            if (!string.IsNullOrEmpty(smPdf))
            {
                QDPdf summary = new QDPdf { Creator = creator, Columns = new[] { 0, 40, 240, 340 } };
                summary.Title("单位工程汇总表  " + list["ProjectName"]);
                summary.Line("序号", "单位工程", "编号", "金额");
                for (int i = 0; i < list.Units.Count; i++)
                {
                    summary.Line((i + 1).ToString(), list.Units[i].Name, list.Units[i].Code, Money(list.Units[i].Total));
                }
                summary.Line("", "合计", "", total);
                summary.Save(smPdf);
            }

            if (!string.IsNullOrEmpty(outPdf))
            {
                QDPdf report = new QDPdf { Creator = creator, Columns = new[] { 0, 90, 250, 290, 350, 420 } };
                report.Title("分部分项工程量清单  " + list["ProjectName"]);
                report.Line("模板：" + template + "  地区：" + areaName + "  项目类型：" + xmType + "  标段类型：" + biaoDuanType + "  " + option);
                foreach (QDUnit unit in list.Units)
                {
                    report.Line("单位工程：" + unit.Name + "（" + unit.Code + "）");
                    report.Line("项目编码", "项目名称", "单位", "工程量", "综合单价", "合价");
                    foreach (QDRow item in unit.Items)
                    {
                        report.Line(item.Code, item.Name, item.Unit, Number(item.Quantity), item.Price == null ? "" : Money(item.Price.Value), Money(item.Total));
                    }
                    foreach (QDRow material in unit.Materials)
                    {
                        report.Line(material.Code, material.Name, material.Unit, Number(material.Quantity), material.Price == null ? "" : Money(material.Price.Value), "材料");
                    }
                    report.Line("", "小计", "", "", "", Money(unit.Total));
                }
                report.Save(outPdf);
            }
        }

        private static string Money(decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private static string Number(decimal value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }
}
