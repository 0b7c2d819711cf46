/*
 * Builds the item-table payload for area "274" from an XML file, or defers to the base when no
 * element spec is configured. The configured info is split on ';', and the project's template-code
 * setting picks one segment. That segment names an element and two attributes, and each matching
 * element becomes a numbered row.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._274
{
	[AreaIdent("274", "", "", "2", "", "")]
	internal class AnHuiGL274Imp : QDCommon
	{
		public override string GenDQTable(string dllPath, string path, string XMType = "")
		{
			string econGCInfo = ComFunction.GetEconGCInfo();
			List<string> list = new List<string>(econGCInfo.Split(';'));
			// Taking index 1 needs at least two ';'-separated segments; with "A|b|c;D|e|f" the
			// spec "D|e|f" is used.
			if (AlvoRioQD.GetProjectInfor().UseZBTempCode == ValueSaver.qZdWvqGMnV(4948))
			{
				econGCInfo = list[1];
			}
			else
			{
				econGCInfo = list[0];
			}
			if (string.IsNullOrEmpty(econGCInfo))
			{
				return base.GenDQTable(dllPath, path, XMType);
			}
			string empty = "";
			string empty2 = "";
			DataTable dataTable = new DataTable(ValueSaver.qZdWvqGMnV(2268));
			dataTable.Columns.Add(new DataColumn(ValueSaver.qZdWvqGMnV(2280)));
			dataTable.Columns.Add(new DataColumn(ValueSaver.qZdWvqGMnV(2288)));
			dataTable.Columns.Add(new DataColumn(ValueSaver.qZdWvqGMnV(2296)));
			string[] array = econGCInfo.Split('|');
			XmlReader xmlReader = XmlReader.Create(path);
			empty = ValueSaver.qZdWvqGMnV(2308);
			empty2 = ValueSaver.qZdWvqGMnV(2320);
			int num = 0;
			while (xmlReader.Read())
			{
				// Rows are numbered from 1 in document order, so three matches give rows 1, 2 and
				// 3, and a missing attribute stores null.
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == array[0])
				{
					num++;
					DataRow dataRow = dataTable.NewRow();
					dataRow[ValueSaver.qZdWvqGMnV(2280)] = num.ToString();
					dataRow[ValueSaver.qZdWvqGMnV(2288)] = xmlReader.GetAttribute(array[1]);
					dataRow[ValueSaver.qZdWvqGMnV(2296)] = xmlReader.GetAttribute(array[2]);
					dataTable.Rows.Add(dataRow);
				}
			}
			xmlReader.Close();
			return empty + ValueSaver.qZdWvqGMnV(2332) + empty2 + ValueSaver.qZdWvqGMnV(2332) + JSONHelper.JsonSerializer(dataTable);
		}
	}
}
