/*
 * Maps one area name onto another before the base XML-to-PDF call, keeping ExtFile, and checks
 * imports for area "294" by version.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.IO;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._294
{
	[AreaIdent("294", "", "", "1", "", "")]
	internal class HeilLongJiangFJ294 : QDCommon
	{
		public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
		{
			if (AreaName == ValueSaver.qZdWvqGMnV(4728))
			{
				AreaName = ValueSaver.qZdWvqGMnV(4748);
			}
			base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile);
		}

		/// <summary>
		/// Reads the version attribute of the first element with the expected name and returns a
		/// message when it differs from the context version. Any exception returns the same
		/// message, and an empty string means the file passed.
		/// </summary>
		public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
		{
			XMLPath = ComFunction.GetEconTBFile(XMLPath);
			string empty = "";
			try
			{
				new XmlDocument();
				XmlReader xmlReader = XmlReader.Create(XMLPath);
				while (xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == ValueSaver.qZdWvqGMnV(2976))
					{
						empty = xmlReader.GetAttribute(ValueSaver.qZdWvqGMnV(3000));
						break;
					}
				}
				xmlReader.Close();
				if (empty != context.QDVersion)
				{
					return ValueSaver.qZdWvqGMnV(4436);
				}
			}
			catch
			{
				return ValueSaver.qZdWvqGMnV(4436);
			}
			return "";
		}
	}
}
