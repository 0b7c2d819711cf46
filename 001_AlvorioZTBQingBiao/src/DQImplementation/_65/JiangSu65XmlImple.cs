/*
 * Builds a table for area code 65 from the attributes of XML nodes, as described by a
 * pipe-separated configuration string. It returns the table as JSON together with header and
 * footer text. When there is no configuration it defers to GenDQTableByQDPDFWriterDlg.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._65
{
    /// <summary>
    /// 江苏65新清单实现
    /// </summary>
    [AreaIdent("65", "", "", "", "", "")]
    class JiangSu65XmlImple : QDCommon
    {
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(String content);

        /// <summary>
        /// 工程量清单单工序明细
        /// </summary>
        public override string GenDQTable(string dllPath, string qdPath, string XMType = "")
        {
            string qdjson = ComFunction.GetEconGCInfo();
            if (string.IsNullOrEmpty(qdjson))
            {
                return GenDQTableByQDPDFWriterDlg(dllPath, qdPath, XMType);
            }
            string head = "", foot = "";

            DataTable dt = new DataTable("表实例1");
            dt.Columns.Add(new DataColumn("序号"));
            dt.Columns.Add(new DataColumn("列名"));
            dt.Columns.Add(new DataColumn("数值"));
            // Params[0] is an XPath that selects the nodes, and Params[1] and Params[2] name the
            // attributes copied into 列名 and 数值; for example, "//Item|Name|Val" over two Item nodes
            // gives rows numbered 1 and 2.
            string[] Params = qdjson.Split('|');

            head = "";
            foot = "#浏览器黑 宋体 四号";

            int iIndex = 0;
            XmlDocument allDoc = new XmlDocument();
            // Any failure is swallowed and the rows added so far are kept; this covers a file that
            // will not load, fewer than three parts, or a missing attribute.
            try
            {
                allDoc.Load(qdPath);
                XmlNodeList allNodes = allDoc.SelectNodes(Params[0]);
                foreach (XmlNode eachS in allNodes)
                {
                    iIndex = iIndex + 1;
                    DataRow dr = dt.NewRow();
                    dr["序号"] = iIndex.ToString();
                    dr["列名"] = eachS.Attributes[Params[1]].Value;
                    dr["数值"] = eachS.Attributes[Params[2]].Value;
                    dt.Rows.Add(dr);
                }
            }
            catch (Exception)
            {
            }
            string strJSON = "";
            strJSON = head + "^^" + foot;
            // The result has the form head^^foot^^json; because head is empty, it begins with
            // "^^".
            return strJSON + "^^" + JSONHelper.JsonSerializer(dt);
        }

    }
}
