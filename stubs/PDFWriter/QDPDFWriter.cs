// 替身：清单报表插件 PDFWriter.dll 的 PDFWriter.QDPDFWriter（外部插件，无法获得）：
// 把清单导入清标结果库(AddInstance)，清单转 PDF（各地区处理类按名称和参数个数查找的方法），地区代码表格(GetDQJsonString)。
// 工作交给 Stubs 的 QDPlugins（QDStore、QDReport）。
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json;
using QDPlugins;

namespace PDFWriter
{
    /// <summary>
    /// 导入进度(步骤名称、百分比、用时)
    /// </summary>
    public delegate void StepHandler(string stepName, int percent, string stepUserTime);

    public class QDPDFWriter
    {
        public event StepHandler OnStep;

        /// <summary>
        /// 地区信息
        /// </summary>
        public string DQInfo { get; set; }

        /// <summary>
        /// 准备投标(标底)清单的序号
        /// </summary>
        public void AddInstance(string table, string index, Database db, DbConnection conn)
        {
            QDStore.Prepare(conn, table, index);
        }

        /// <summary>
        /// 导入投标(标底)清单
        /// </summary>
        public void AddInstance(string table, string index, string name, byte[] xml, Database db, DbConnection conn, string xmType, string biaoDuanType)
        {
            Import(table, index, name, xml, conn, xmType, biaoDuanType);
        }

        /// <summary>
        /// 准备招标清单
        /// </summary>
        public void AddInstance(string table, Database db, DbConnection conn)
        {
            QDStore.Prepare(conn, table, QDStore.ZBIndex);
        }

        /// <summary>
        /// 导入招标清单
        /// </summary>
        public void AddInstance(string table, byte[] xml, Database db, DbConnection conn, string xmType, string biaoDuanType)
        {
            Import(table, QDStore.ZBIndex, "招标清单", xml, conn, xmType, biaoDuanType);
        }

        private void Import(string table, string index, string name, byte[] xml, DbConnection conn, string xmType, string biaoDuanType)
        {
            Stopwatch watch = Stopwatch.StartNew();
            Step("导入" + name, 0, watch);
            QDStore.Save(conn, table, index, name, xml, DQInfo, xmType, biaoDuanType);
            Step("导入" + name, 100, watch);
        }

        private void Step(string stepName, int percent, Stopwatch watch)
        {
            if (OnStep != null)
            {
                OnStep(stepName, percent, watch.Elapsed.TotalSeconds.ToString("0.0") + "秒");
            }
        }

        /// <summary>
        /// 地区代码表格：“中标^^中标^^[{NO, 值, 代码}...]”，每个单位工程一行
        /// </summary>
        public string GetDQJsonString(string xmType, string qdPath)
        {
            QDList list = QDList.Load(File.ReadAllBytes(qdPath));
            object rows = list.Units.Select((u, i) => new System.Collections.Generic.Dictionary<string, string> { { "NO", (i + 1).ToString() }, { "值", u.Name }, { "代码", u.Code } });
            return "中标^^中标^^" + JsonConvert.SerializeObject(rows);
        }

        public void ConvertXML2PDF(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName)
        {
            QDReport.Write("QDPDFWriter.ConvertXML2PDF/8", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, "");
        }

        public void ConvertXML2PDF(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string option)
        {
            QDReport.Write("QDPDFWriter.ConvertXML2PDF/9", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, option);
        }

        public void ConvertXML2PDF(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string extFile, string option)
        {
            QDReport.Write("QDPDFWriter.ConvertXML2PDF/10", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, Attachment(extFile) + option);
        }

        public void ExportPdfFile(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName)
        {
            QDReport.Write("QDPDFWriter.ExportPdfFile/8", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, "");
        }

        public void ExportPdfFile(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string option)
        {
            QDReport.Write("QDPDFWriter.ExportPdfFile/9", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, option);
        }

        public void ExportPdfFile(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string extFile, string option)
        {
            QDReport.Write("QDPDFWriter.ExportPdfFile/10", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, Attachment(extFile) + option);
        }

        /// <summary>
        /// 第一个参数是插件目录，最后一个是错误报告文件名
        /// </summary>
        public void CreatePDF2(string writerPath, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string errorReport)
        {
            QDReport.Write("QDPDFWriter.CreatePDF2", "", xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, errorReport);
        }

        public void ConvertXML2PDF_AnHui(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string areaCode)
        {
            QDReport.Write("QDPDFWriter.ConvertXML2PDF_AnHui", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, areaCode);
        }

        public void ConvertQDPDF(string template, string xmlPath, string smPdf, string coverPdf, string outPdf, string xmType, string biaoDuanType, string areaName, string extFile, string option)
        {
            QDReport.Write("QDPDFWriter.ConvertQDPDF", template, xmlPath, smPdf, coverPdf, outPdf, xmType, biaoDuanType, areaName, Attachment(extFile) + option);
        }

        private static string Attachment(string extFile)
        {
            return string.IsNullOrEmpty(extFile) ? "" : "附件：" + Path.GetFileName(extFile) + " ";
        }
    }
}
