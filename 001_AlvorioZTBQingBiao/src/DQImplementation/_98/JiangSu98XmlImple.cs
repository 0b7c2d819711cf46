/*
 * Region implementation picked when the software region code is "98". All its other
 * AreaIdentAttribute fields are empty, so they match any value. It overrides GenDQTable: when
 * economic project info is available, it reads the entered properties from a bid XML file into a
 * JSON table, and otherwise it falls back to the inherited PDF-writer path.
 */
using System;
using System.Data;
using Alvorio.ZTB.QingBiao.Common;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._98
{
    /// <summary>
    /// 江苏地区XML处理类
    /// </summary>
    [AreaIdentAttribute("98", "", "", "", "", "")]
    class JiangSu98XmlImple : QDCommon
    {
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(string content);
        #region 对比表
        /// <summary>
        /// 生成对比表
        /// </summary>
        /// <param name="dllPath">对比生成程序所在路径</param>
        /// <param name="qdPath">清单所在路径</param>
        /// <param name="XMType">项目类型</param>
        public override string GenDQTable(string dllPath, string qdPath, string XMType = "")
        {
            // An empty result sends the call to the inherited PDFWriter-based generator instead.
            string econInfo = ComFunction.GetEconGCInfo();
            if (string.IsNullOrEmpty(econInfo))
            {
                return GenDQTableByQDPDFWriterDlg(dllPath, qdPath, XMType);
            }
            string baseInfoStr, unitInfoStr;
            DataTable dt = new DataTable("已录入信息");
            dt.Columns.Add(new DataColumn("序号"));
            dt.Columns.Add(new DataColumn("属性名称"));
            dt.Columns.Add(new DataColumn("属性值"));
            // The info is split on '|'. Part 0 is the XPath used to select nodes, part 1 is the
            // attribute name read into the 属性名称 column, and part 2 is the attribute read into the
            // 属性值 column. For example, "A|B|C" selects nodes "A" and reads their attributes "B"
            // and "C".
            string[] baseInfo = econInfo.Split('|');
            baseInfoStr = "工程名称|项目编号|投标文件编制人|报价类型|费率模式|专业类型|单项工程名称|地区代码|";
            unitInfoStr = "工程名称|金额";
            int rowIndex = 0;
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            // Any load or read failure is swallowed, so the result still returns with whatever
            // rows were added before the failure.
            try
            {
                doc.Load(qdPath);
                foreach (XmlNode node in doc.SelectNodes(baseInfo[0]))
                {
                    // Row numbers start at 1 and follow document order.
                    rowIndex++;
                    DataRow dr = dt.NewRow();
                    dr["序号"] = rowIndex.ToString();
                    dr["属性名称"] = node.Attributes[baseInfo[1]].Value;
                    dr["属性值"] = node.Attributes[baseInfo[2]].Value;
                    dt.Rows.Add(dr);
                }
            }
            catch (Exception)
            {
            }
            // The result has three parts joined by '#': the base field names, the unit field
            // names, then the table as JSON.
            return baseInfoStr + "#" + unitInfoStr + "#" + JSONHelper.JsonSerializer<DataTable>(dt);
        }
        #endregion
    }
}
