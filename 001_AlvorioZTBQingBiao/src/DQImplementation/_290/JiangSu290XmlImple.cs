/*
 * Builds the item-table payload for area "290". With no configured spec it defers to
 * GenDQTableByQDPDFWriterDlg; otherwise the '|'-separated spec gives an XPath and two attribute
 * names. Each selected node becomes a row numbered from 1, and the result joins two header values
 * and the table's JSON with a separator.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Data;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._290
{
	[AreaIdent("290", "", "", "", "", "")]
	internal class JiangSu290XmlImple : QDCommon
	{
		[DllImport("StringCal.Dll")]
		public static extern IntPtr StringSet(string content);

		public override string GenDQTable(string dllPath, string qdPath, string XMType = "")
		{
			string econGCInfo = ComFunction.GetEconGCInfo();
			if (string.IsNullOrEmpty(econGCInfo))
			{
				return GenDQTableByQDPDFWriterDlg(dllPath, qdPath, XMType);
			}
			string text;
			string text2;
			DataTable dataTable = new DataTable(ValueSaver.qZdWvqGMnV(2268));
			dataTable.Columns.Add(new DataColumn(ValueSaver.qZdWvqGMnV(2280)));
			dataTable.Columns.Add(new DataColumn(ValueSaver.qZdWvqGMnV(2288)));
			dataTable.Columns.Add(new DataColumn(ValueSaver.qZdWvqGMnV(2296)));
			string[] array = econGCInfo.Split('|');
			text = ValueSaver.qZdWvqGMnV(2308);
			text2 = ValueSaver.qZdWvqGMnV(2320);
			int num = 0;
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			// Failures are swallowed. A node lacking either attribute ends the loop but keeps the
			// rows built before it, and a load failure returns an empty table.
			try
			{
				xmlDocument.Load(qdPath);
				foreach (XmlNode item in xmlDocument.SelectNodes(array[0]))
				{
					num++;
					DataRow dataRow = dataTable.NewRow();
					dataRow[ValueSaver.qZdWvqGMnV(2280)] = num.ToString();
					dataRow[ValueSaver.qZdWvqGMnV(2288)] = item.Attributes[array[1]].Value;
					dataRow[ValueSaver.qZdWvqGMnV(2296)] = item.Attributes[array[2]].Value;
					dataTable.Rows.Add(dataRow);
				}
			}
			catch (Exception)
			{
			}
			return text + ValueSaver.qZdWvqGMnV(2332) + text2 + ValueSaver.qZdWvqGMnV(2332) + JSONHelper.JsonSerializer(dataTable);
		}
	}
}
