// 替身：清单报表插件 PDFWriter.dll 的 PDFWriter.PDFApp 与 PDFWriter.BDApp（外部插件，无法获得），
// 山东临沂(_15)的清标用：PDFApp 导入投标清单，BDApp 导入招标清单；报告名即清单在清单信息表(FileInfo)中的序号。
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using QDPlugins;

namespace PDFWriter
{
    /// <summary>
    /// 导入日志
    /// </summary>
    public delegate void PDFAppLogHandler(string log);

    public class PDFApp
    {
        public event PDFAppLogHandler OnPDFAppLog;

        public string DQInfo { get; set; }

        public void ImportZBQDWeb(string writerPath, string reportName, Database db, DbConnection conn)
        {
            QDStore.Prepare(conn, QDStore.FileInfoTable, reportName);
        }

        public void ImportTBQD(string writerPath, string reportName, string fileName, byte[] xml, Database db, DbConnection conn, string xmType, string biaoDuanType)
        {
            QDList list = QDStore.Save(conn, QDStore.FileInfoTable, reportName, fileName, xml, DQInfo, xmType, biaoDuanType);
            Log(OnPDFAppLog, "导入投标清单 " + fileName + "：" + list.Units.Count + " 个单位工程");
        }

        internal static void Log(PDFAppLogHandler handler, string log)
        {
            if (handler != null)
            {
                handler(log);
            }
        }
    }

    public class BDApp
    {
        public event PDFAppLogHandler OnPDFAppLog;

        public string DQInfo { get; set; }

        public void ImportZBQDWeb(string writerPath, Database db, DbConnection conn)
        {
            QDStore.Prepare(conn, QDStore.FileInfoTable, QDStore.ZBIndex);
        }

        public void ImportTBQD(string writerPath, byte[] xml, Database db, DbConnection conn, string xmType, string biaoDuanType)
        {
            QDList list = QDStore.Save(conn, QDStore.FileInfoTable, QDStore.ZBIndex, "招标清单", xml, DQInfo, xmType, biaoDuanType);
            PDFApp.Log(OnPDFAppLog, "导入招标清单：" + list.Units.Count + " 个单位工程");
        }
    }
}
