/*
 * Builds the page table for area 180 from the list XML. When ComFunction.GetEconGCInfo returns
 * nothing, it hands off to GenDQTableByQDPDFWriterDlg instead. Otherwise the info string is split
 * on '|' into an XPath and two attribute names. Each node the XPath selects becomes one row of a
 * PageInfo table, which is returned as JSON behind a fixed prefix.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.Xml;

using Microsoft.Win32;
using System.Data;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._180
{/// <summary>
    /// 整合180项目
    /// </summary>
    [AreaIdent("180", "", "", "", "", "")]
    class JiangSu180XmlImple : QDCommon
    {
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(String content);
        public override string GenDQTable(string dllPath, string qdPath, string XMType = "")
        {

         
            // Expected to hold three '|'-separated parts: the node path, the page-number attribute
            // and the page attribute.
            string myString = ComFunction.GetEconGCInfo();

            if(string.IsNullOrEmpty(myString))
            {
                return GenDQTableByQDPDFWriterDlg(dllPath, qdPath, XMType);
            }
            string TableBianHao, TableHTML;

            DataTable tableTemp = new DataTable("PageInfo");
            tableTemp.Columns.Add(new DataColumn("Guid"));
            tableTemp.Columns.Add(new DataColumn("PageNum"));
            tableTemp.Columns.Add(new DataColumn("Page"));

            string[] splitstrs = myString.Split('|');
            TableBianHao = "CurPage";
            TableHTML = "ZG";

            // Guid is a 1-based running count, so three matching nodes get "1", "2" and "3".
            int idx = 0;
            XmlDocument xmld = new XmlDocument();
            xmld.XmlResolver = null;

            // Any failure, such as a missing attribute on one node, is swallowed, and the rows
            // added before it are still returned.
            try
            {
                xmld.Load(qdPath);
                foreach (XmlNode node in xmld.SelectNodes(splitstrs[0]))
                {
                    idx++;
                    var rowTr = tableTemp.NewRow();
                    rowTr["Guid"] = idx.ToString();
                    rowTr["PageNum"] = node.Attributes[splitstrs[1]].Value;
                    rowTr["Page"] = node.Attributes[splitstrs[2]].Value;
                    tableTemp.Rows.Add(rowTr);
                }
            }
            catch (Exception)
            {
            }
            // The result has the shape "CurPage|ZG|" followed by the serialized table.
            return TableBianHao + "|" + TableHTML + "|" + JSONHelper.JsonSerializer(tableTemp);
        }
    }
}
