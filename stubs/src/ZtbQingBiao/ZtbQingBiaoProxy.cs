// 替身：清标服务代理 ZtbQingBiaoProxy 与其结果 QingBiaoInfo（外部服务，无法获得）。
// 手动制作地区（QDHandAreaPath 存在时）才会用到；交给与插件相同的替身做：
// XSD 校验用地区目录里的 XSD（地区名.xsd，没有时用目录里全部 .xsd），转 PDF 用 QDReport，清标用 QBCheck（结果写成 XML）。
// 出错不抛出异常，写在 ErrorInfo 里。
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Schema;
using AlvorioXSDCheck;
using QDPlugins;

namespace Alvorio.ZTB
{
    public class QingBiaoInfo
    {
        public string Message { get; set; }
        public string ErrorInfo { get; set; }
    }

    public class ZtbQingBiaoProxy
    {
        public QingBiaoInfo CheckQDXSD(string areaPath, string xmlFile, string areaName)
        {
            return Run(() =>
            {
                string[] files = File.Exists(Path.Combine(areaPath, areaName + ".xsd"))
                    ? new[] { Path.Combine(areaPath, areaName + ".xsd") }
                    : Directory.GetFiles(areaPath, "*.xsd");
                if (files.Length == 0)
                {
                    throw new FileNotFoundException("地区目录里没有 XSD 校验文件：" + areaPath);
                }
                XmlSchemaSet schemas = new XmlSchemaSet();
                foreach (string file in files)
                {
                    schemas.Add(null, file);
                }
                return string.Join("\r\n", FileXSDCheck.Validate(xmlFile, schemas));
            });
        }

        public QingBiaoInfo ConvertQDPDF(string areaPath, string xmlFile, string smPdfFile, string coverPdfFile, string outPdf,
            string xmType, string biaoDuanType, string xsdCheckArea, string areaName, string extFile, int timeout)
        {
            return Run(() =>
            {
                QDReport.Write("ZtbQingBiaoProxy.ConvertQDPDF", Path.GetFileName(areaPath), xmlFile, smPdfFile, coverPdfFile, outPdf,
                    xmType, biaoDuanType, areaName, xsdCheckArea + " " + extFile);
                return "";
            });
        }

        public QingBiaoInfo DoQingBiao(string areaPath, string zbXml, string tbXml, string resultFile, string extFile)
        {
            return Run(() =>
            {
                QBResult result = new QBResult();
                QDList tb = QDList.Load(File.ReadAllBytes(tbXml));
                QBCheck.SingleRate(tb, result);
                QBCheck.Compare(QDList.Load(File.ReadAllBytes(zbXml)), tb, result);
                XElement root = new XElement("QingBiao", result.Rows.Select(table => new XElement(table.Key,
                    table.Value.Select(row => new XElement("Row", QBResult.Tables[table.Key].Select((column, i) => new XAttribute(column.Split(' ')[0], row[i])))))));
                Directory.CreateDirectory(Path.GetDirectoryName(resultFile));
                root.Save(resultFile);
                return "";
            });
        }

        private static QingBiaoInfo Run(Func<string> call)
        {
            try
            {
                return new QingBiaoInfo { Message = call(), ErrorInfo = "" };
            }
            catch (Exception ex)
            {
                return new QingBiaoInfo { Message = "", ErrorInfo = ex.Message };
            }
        }
    }
}
