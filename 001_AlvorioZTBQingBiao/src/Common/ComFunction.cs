using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Alvorio.ZTB.QingBiao.Properties;

namespace Alvorio.ZTB.QingBiao.Common
{
	public class ComFunction
	{
		public static string GetQDFilter()
		{
			bool flag = false;
			List<string> list = new List<string>();
			XmlNode xmlNodeByAreaName = ComFunction.GetXmlNodeByAreaName();
			if (xmlNodeByAreaName == null)
			{
				return "";
			}
			XmlNode xmlNode = xmlNodeByAreaName.SelectSingleNode("MarkerList");
			// With ZBType="1", every matching Marker's filter is collected and the method returns
			// them all '|'-joined, instead of the first match.
			if (xmlNode.Attributes["ZBType"] != null && xmlNode.Attributes["ZBType"].Value.Equals("1"))
			{
				flag = true;
			}
			if (xmlNode.Attributes["ZBQDFitter"] != null && xmlNode.Attributes["ZBQDFitter"].Value.Equals("1"))
			{
				string infoByXSDCode = ComFunction.GetInfoByXSDCode(xmlNodeByAreaName);
				if (string.IsNullOrEmpty(infoByXSDCode))
				{
					return "";
				}
				return infoByXSDCode.Split(new char[]
				{
					'|'
				})[1];
			}
			foreach (XmlNode xmlNode2 in xmlNodeByAreaName.SelectNodes("Marker"))
			{
				string text = AlvoRioQD.context.QDVersion;
				if (AlvoRioQD.context.QDVersionDic != null && xmlNode2.Attributes["CustomKey"] != null && AlvoRioQD.context.QDVersionDic.ContainsKey("Ver" + xmlNode2.Attributes["CustomKey"].Value))
				{
					text = AlvoRioQD.context.QDVersionDic["Ver" + xmlNode2.Attributes["CustomKey"].Value];
				}
				if (!ComFunction.AttributeValEqual(xmlNode2.Attributes["XMType"], AlvoRioQD.GetProjectInfor().XMType))
				{
					continue;
				}
				
				if (xmlNode2.Attributes["AreaName"] != null)
				{
					if (!ComFunction.ContainsAreaName(xmlNode2.Attributes["AreaName"].Value, AlvoRioQD.GetProjectInfor().UseZBTempCode))
					{
						continue;
					}
					if (AlvoRioQD.context.MultiTBQD.Equals("1"))
					{
						if (xmlNode2.Attributes["isBasicQD"] == null || !xmlNode2.Attributes["isBasicQD"].Value.Equals("1"))
						{
							continue;
						}
						if (ComFunction.AttributeValEqual(xmlNode2.Attributes["QDVersion"], text))
						{
							return xmlNode2.InnerText.Split(new char[]
							{
								'|'
							})[1];
						}
					}
					else
					{
						return xmlNode2.InnerText.Split(new char[]
						{
							'|'
						})[1];
					}
				}
				// This is reached for Markers without AreaName, and also for AreaName Markers that
				// were not returned or skipped above.
				if (ComFunction.AttributeValEqual(xmlNode2.Attributes["XMType"], AlvoRioQD.GetProjectInfor().XMType))
				{
					if (flag || ComFunction.AttributeValEqual(xmlNode2.Attributes["QDVersion"], text))
					{
						// In collect mode, entries whose ZBTempCode equals the project's template
						// code are excluded.
						if (!flag || xmlNode2.Attributes["ZBTempCode"] == null || !ComFunction.AttributeValEqual(xmlNode2.Attributes["ZBTempCode"], AlvoRioQD.GetProjectInfor().UseZBTempCode))
						{
							string[] array2 = xmlNode2.InnerText.Split(new char[]
							{
								'|'
							});
							if (!flag)
							{
								if (AlvoRioQD.GetProjectInfor().IsHaveNode != null && AlvoRioQD.GetProjectInfor().IsHaveNode.Count > 0)
								{
									string text2 = "";
									using (Dictionary<string, string>.Enumerator enumerator2 = AlvoRioQD.GetProjectInfor().IsHaveNode.GetEnumerator())
									{
										while (enumerator2.MoveNext())
										{
											KeyValuePair<string, string> keyValuePair = enumerator2.Current;
											text2 = text2 + keyValuePair.Value + ";";
										}
										// The project's IsHaveNode values are joined with ';' in
										// dictionary order. The Marker attribute must list them in
										// the same order to match.
										if (!ComFunction.AttributeValEqual(xmlNode2.Attributes["IsHaveNode"], text2.TrimEnd(new char[]
										{
											';'
										})))
										{
											continue;
										}
										return array2[1];
									}
								}
								// When no DWGC type is known, the first version match is returned
								// without a DwgcType check.
								if (AlvoRioQD.context.DWGCInfo == null || string.IsNullOrEmpty(AlvoRioQD.context.DWGCInfo))
								{
									return array2[1];
								}
								if (!ComFunction.AttributeValEqual(xmlNode2.Attributes["DwgcType"], AlvoRioQD.context.DWGCInfo))
								{
									continue;
								}
								return array2[1];
							}
							else if (!list.Contains(array2[1]))
							{
								list.Add(array2[1]);
							}
						}
					}
				}
			}
			if (flag && list.Count > 0)
			{
				string text3 = "";
				using (List<string>.Enumerator enumerator3 = list.GetEnumerator())
				{
					while (enumerator3.MoveNext())
					{
						string str = enumerator3.Current;
						text3 = text3 + "|" + str;
					}
					// Every entry was prefixed with "|" above, so the leading separator is cut.
					return text3.Substring(1, text3.Length - 1);
				}
			}
			return "";
		}
		public static string GetPDFWriterPath()
		{
			// 清单报表PDF生成程序(PDFWriter)所在目录
			return (TBContext.IsMockQD ? TBContext.BinPathQD : Application.StartupPath) + AssemblyData.BinPath;
		}
		public static string GetEconType()
		{
			Dictionary<string, string> xmlInfo = ComFunction.GetXmlInfo(AlvoRioQD.GetProjectInfor());
			if (xmlInfo != null && xmlInfo.ContainsKey("DBType"))
			{
				return xmlInfo["DBType"];
			}
			return "0";
		}
		public static string GetXsdCode()
		{
			Dictionary<string, string> xmlInfo = ComFunction.GetXmlInfo(AlvoRioQD.GetProjectInfor());
			if (xmlInfo != null && xmlInfo.ContainsKey("XSDCode"))
			{
				return xmlInfo["XSDCode"];
			}
			return "";
		}
		public static string GetZBQDFilter()
		{
			Dictionary<string, string> xmlInfo = ComFunction.GetXmlInfo(AlvoRioQD.GetProjectInfor());
			if (xmlInfo != null && xmlInfo.ContainsKey("ZBQDFitter"))
			{
				return xmlInfo["ZBQDFitter"];
			}
			return "";
		}
		public static string GetKZJQDFilter()
		{
			Dictionary<string, string> xmlInfo = ComFunction.GetXmlInfo(AlvoRioQD.GetProjectInfor());
			if (xmlInfo != null && xmlInfo.ContainsKey("JSFileExtension"))
			{
				return xmlInfo["JSFileExtension"];
			}
			return "";
		}
		private static string GetInfoByXSDCode(XmlNode areaNode)
		{
			foreach (XmlNode xmlNode in areaNode.SelectNodes("Marker"))
			{
				if (ComFunction.AttributeValEqual(xmlNode.Attributes["XMType"], AlvoRioQD.GetProjectInfor().XMType) && xmlNode.InnerText.Split(new char[]
				{
					'|'
				})[0].Equals(AlvoRioQD.context.XSDCheckArea))
				{
					return xmlNode.InnerText;
				}
			}
			return null;
		}
		public static string GetEconGCInfo()
		{
			string qDHashTable = ResourceHelper.GetQDHashTable(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qDHashTable))
			{
				return "";
			}
			using (StringReader stringReader = new StringReader(qDHashTable))
			{
				XmlReader xmlReader = XmlReader.Create(stringReader);
				if (ComFunction.XmlReaderAttrFit(xmlReader, "Marker", "XSDCheckArea", ((AlvoRioQD.context.XSDCheckExtArea == null) ? AlvoRioQD.context.XSDCheckArea : AlvoRioQD.context.XSDCheckExtArea)))
				{
					return ComFunction.XmlReaderGetInnerXml(xmlReader, "GCInfoFlag", "Marker");
				}
				xmlReader.Close();
			}
			return "";
		}
		public static Dictionary<string, string> GetQDVersionAttr()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			XmlNode xmlNodeByAreaName = ComFunction.GetXmlNodeByAreaName();
			if (xmlNodeByAreaName == null)
			{
				return result;
			}
			XmlNode xmlNode = xmlNodeByAreaName.SelectSingleNode("MarkerVerList");
			if (xmlNode != null)
			{
				foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
				{
					if (xmlNode2.Name.Equals("VerName"))
					{
						if (xmlNode2.Attributes["typeVer"] != null)
						{
							result.Add("Ver" + xmlNode2.Attributes["typeVer"].Value, xmlNode2.InnerText);
						}
						else
						{
							result.Add("QDVersion", xmlNode2.InnerText);
						}
					}
					else if (xmlNode2.Name.Equals("VerType"))
					{
						result.Add("VerType", xmlNode2.InnerText);
					}
				}
			}
			return result;
		}
		public static string GetDWGCInfo(string xmlPath)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			XmlNode xmlNodeByAreaName = ComFunction.GetXmlNodeByAreaName();
			if (xmlNodeByAreaName == null)
			{
				return "";
			}
			XmlNode xmlNode = xmlNodeByAreaName.SelectSingleNode("DwgcType");
			if (xmlNode != null)
			{
				foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
				{
					if (xmlNode2.Name.Equals("ReadNodeName"))
					{
						dictionary.Add("DwgcType", xmlNode2.InnerText);
					}
					else if (xmlNode2.Name.Equals("ReadType"))
					{
						dictionary.Add("ReadType", xmlNode2.InnerText);
					}
					else if (xmlNode2.Name.Equals("DefaultType"))
					{
						dictionary.Add("DefaultType", xmlNode2.InnerText);
					}
				}
			}
			string result = "";
			using (Dictionary<string, string>.Enumerator enumerator2 = dictionary.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					KeyValuePair<string, string> keyValuePair = enumerator2.Current;
					// Only ReadNodeName is "element|attribute"; ReadType and DefaultType are not read
					// from the file.
					if (keyValuePair.Key != "DwgcType")
					{
						continue;
					}
					XmlReader xmlReader = XmlReader.Create(xmlPath);
					try
					{
						result = ComFunction.XmlReaderGetAttribute(xmlReader, keyValuePair.Value.Split(new char[]
						{
							'|'
						})[0], keyValuePair.Value.Split(new char[]
						{
							'|'
						})[1]);
						// ReadType may be a ','-separated list. The first candidate contained in
						// the read value wins and is stored in the context. A single-value match
						// is not stored.
						if (dictionary["ReadType"].Contains(','))
						{
							string[] array = dictionary["ReadType"].Split(new char[]
							{
								','
							});
							for (int i = 0; i < array.Length; i++)
							{
								string value = array[i];
								if (result.Contains(value))
								{
									AlvoRioQD.context.DWGCInfo = value;
									return value;
								}
							}
						}
						else if (result.Contains(dictionary["ReadType"]))
						{
							return dictionary["ReadType"];
						}
						// When no candidate matches, DefaultType is used. A missing ReadType or
						// DefaultType key throws, and the catch turns that into "".
						result = dictionary["DefaultType"];
					}
					catch
					{
						result = "";
					}
					xmlReader.Close();
				}
			}
			return result;
		}
		public static Dictionary<string, string> GetQDIsHaveNodeAttr()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			XmlNode xmlNodeByAreaName = ComFunction.GetXmlNodeByAreaName();
			if (xmlNodeByAreaName == null)
			{
				return result;
			}
			XmlNode xmlNode = xmlNodeByAreaName.SelectSingleNode("IsHaveNode");
			if (xmlNode != null)
			{
				foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
				{
					result.Add(xmlNode2.Attributes["CustomKey"].Value, xmlNode2.InnerText);
				}
			}
			return result;
		}
		public static Dictionary<string, string[]> GetQDHashTable()
		{
			Dictionary<string, string[]> dictionary = new Dictionary<string, string[]>();
			string qDHashTable = ResourceHelper.GetQDHashTable(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qDHashTable))
			{
				return dictionary;
			}
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(qDHashTable);
			string xsdCheckArea = ((AlvoRioQD.context.XSDCheckExtArea == null) ? AlvoRioQD.context.XSDCheckArea : AlvoRioQD.context.XSDCheckExtArea);
			string xMType = AlvoRioQD.GetProjectInfor().XMType;
			string biaoDuanType = AlvoRioQD.GetProjectInfor().BiaoDuanType;
			string areaName = AlvoRioQD.GetProjectInfor().AreaName;
			XmlNode xmlNode = null;
			XmlNode xmlNode2 = null;
			// The area code is concatenated into the XPath. A value holding a single quote would
			// break the query.
			foreach (object obj in xmlDocument.SelectNodes("/root/Marker[@XSDCheckArea='" + xsdCheckArea + "']/QDFileHashTable"))
			{
				XmlNode xmlNode3 = (XmlNode)obj;
				// An entry that names the exact area is preferred, and an entry without AreaName
				// is used only as a fallback. When several match, the last one wins in each case.
				if (xmlNode3.Attributes["XMType"].Value == xMType && xmlNode3.Attributes["BiaoDuanType"].Value == biaoDuanType && xmlNode3.Attributes["AreaName"] != null && xmlNode3.Attributes["AreaName"].Value == areaName)
				{
					xmlNode = xmlNode3;
				}
				if (xmlNode3.Attributes["XMType"].Value == xMType && xmlNode3.Attributes["BiaoDuanType"].Value == biaoDuanType && xmlNode3.Attributes["AreaName"] == null)
				{
					xmlNode2 = xmlNode3;
				}
			}
			if (xmlNode == null)
			{
				xmlNode = xmlNode2;
			}
			if (xmlNode != null)
			{
				foreach (XmlNode xmlNode4 in xmlNode.ChildNodes)
				{
					if (xmlNode4.NodeType == XmlNodeType.Element)
					{
						string[] array = xmlNode4.InnerXml.Split(new char[]
						{
							'|'
						});
						List<string> list = new List<string>();
						for (int i = 1; i < array.Length; i++)
						{
							list.Add(array[i]);
						}
						// The first '|' field is the key and the rest become the value array. A
						// duplicate key throws.
						dictionary.Add(array[0], list.ToArray());
					}
				}
				return dictionary;
			}
			return dictionary;
		}
		private static bool IsXml(string Path)
		{
			StreamReader streamReader = new StreamReader(Path);
			string text = streamReader.ReadToEnd();
			streamReader.Close();
			streamReader.Dispose();
			try
			{
				new XmlDocument().LoadXml(text);
				return true;
			}
			catch
			{
			}
			return false;
		}
		public static string GetEconTBFile(TBContext.EconType econType, string orgPath)
		{
			string result = "";
			switch (econType)
			{
			case TBContext.EconType.Xml:
				result = orgPath;
				break;
			case TBContext.EconType.DotZLib:
				if (ComFunction.IsZlibFile(orgPath))
				{
					// This temp name is shared with DotZLib_OCXZip, so each decompression
					// overwrites the previous one.
					string text = AlvoRioQD.context.TemplateTmpPath + "\\tbtmp.tmp";
					try
					{
						DelSole.DotZLibCompressor.DotZLib.Decompress(orgPath, text);
						orgPath = text;
					}
					catch
					{
					}
				}
				result = orgPath;
				break;
			case TBContext.EconType.XJSL5:
				if (ComFunction.IsXml(orgPath))
				{
					result = orgPath;
				}
				else
				{
					// XJSL5 and SL6 differ only in the decode generation. Plain XML files pass
					// through unchanged.
					result = CheckHashQD.GetXmlFromFileNew(orgPath, 1, CheckHashQD.EncryptGeneration.Fifth);
				}
				break;
			case TBContext.EconType.SL6:
				if (ComFunction.IsXml(orgPath))
				{
					result = orgPath;
				}
				else
				{
					result = CheckHashQD.GetXmlFromFileNew(orgPath, 1, CheckHashQD.EncryptGeneration.Sixth);
				}
				break;
			case TBContext.EconType.HNZip:
			{
				string text2 = AlvoRioQD.context.TemplatePath + "\\zipTmp";
				try
				{
					if (Directory.Exists(text2))
					{
						Directory.Delete(text2, true);
					}
					xZip xZip = new xZip(orgPath);
					// The catch keeps a partly extracted TBSaveData.vb when it exists, so an unzip
					// error after that file was written still gives a usable path.
					xZip.UnZip(text2, "");
					xZip.ReleaseZip();
					result = text2 + "\\TBSaveData.vb";
				}
				catch
				{
					if (!File.Exists(text2 + "\\TBSaveData.vb"))
					{
						result = "";
					}
					else
					{
						result = text2 + "\\TBSaveData.vb";
					}
				}
				break;
			}
			case TBContext.EconType.mdb:
				if (ComFunction.IsZlibFile(orgPath))
				{
					string text3 = AlvoRioQD.context.TemplateTmpPath + "\\mdbTmp";
					try
					{
						DelSole.DotZLibCompressor.DotZLib.Decompress(orgPath, text3);
						orgPath = text3;
					}
					catch
					{
					}
				}
				result = orgPath;
				break;
			case TBContext.EconType.OCXZip:
				try
				{
					Zip zip = new Zip();
					result = zip.FileDecode(orgPath, AlvoRioQD.context.TemplateTmpPath);
					if (!File.Exists(result))
					{
						result = orgPath;
					}
				}
				catch
				{
				}
				break;
			case TBContext.EconType.DotZLib_OCXZip:
			{
				string text4 = AlvoRioQD.context.TemplateTmpPath + "\\tbtmp.tmp";
				try
				{
					// zlib decompression is tried first. When it fails, the file is handed to the
					// OCX zip decoder, and when that produces nothing the original path is used.
					DelSole.DotZLibCompressor.DotZLib.Decompress(orgPath, text4);
					result = text4;
				}
				catch
				{
					Zip zip2 = new Zip();
					result = zip2.FileDecode(orgPath, AlvoRioQD.context.TemplateTmpPath);
					if (!File.Exists(result))
					{
						result = orgPath;
					}
				}
				break;
			}
			case TBContext.EconType.Zip:
			{
				if (!ComFunction.IsZipOrRar(orgPath))
				{
					return orgPath;
				}
				string text5 = AlvoRioQD.context.TemplateTmpPath + "\\ziptmp";
				if (DirectoryOpi.Exists(text5, false))
				{
					DirectoryOpi.TruncateDirPath(text5, false);
				}
				new ZipFile().UnZipFile(orgPath, text5, "");
				// When no TBSaveData.vb is in the archive, the result stays "".
				foreach (FileInfo fileInfo in new DirectoryInfo(text5).GetFiles("TBSaveData.vb"))
				{
					result = fileInfo.FullName;
				}
				break;
			}
			case TBContext.EconType.GXZip:
			{
				FileStream fileStream = File.OpenRead(orgPath);
				byte[] array = new byte[2];
				fileStream.Read(array, 0, 2);
				fileStream.Close();
				// The file is only unpacked when its first two bytes are the ZIP signature.
				// Otherwise the result stays empty.
				if (array[0] == 80 && array[1] == 75)
				{
					string text6 = AlvoRioQD.context.TemplatePath + "\\zipTmp";
					try
					{
						if (Directory.Exists(text6))
						{
							Directory.Delete(text6, true);
						}
						xZip xZip2 = new xZip(orgPath);
						string comment = xZip2.GetComment();
						xZip2.ReleaseZip();
						// The zip comment is wrapped in a root element so that a comment made of
						// several sibling elements still parses. The inner XML of every child is
						// joined to form the unpack filter suffix.
						comment = "<ziptype>" + comment + "</ziptype>";
						XmlDocument xmlDocument = new XmlDocument();
						xmlDocument.LoadXml(comment);
						XmlNode xmlNode = xmlDocument.SelectSingleNode("/ziptype");
						string str = "";
						foreach (XmlNode xmlNode2 in xmlNode.ChildNodes)
						{
							str += xmlNode2.InnerXml;
						}
						string filter = ConfigurationManager.AppSettings["epointztbdecompressgx"] + str;
						new ZipFile().UnZipFile(orgPath, text6, filter);
						result = text6 + "\\TBSaveData.vb";
					}
					catch
					{
						if (!File.Exists(text6 + "\\TBSaveData.vb"))
						{
							result = "";
						}
						else
						{
							result = text6 + "\\TBSaveData.vb";
						}
					}
				}
				break;
			}
			}
			return result;
		}
		public static bool IsMutipleEcon(string qdPath)
		{
			if (!ComFunction.IsZipOrRar(qdPath))
			{
				return false;
			}
			string text = AlvoRioQD.context.TemplateTmpPath + "\\ziptmp";
			if (DirectoryOpi.Exists(text, false))
			{
				DirectoryOpi.TruncateDirPath(text, false);
			}
			new ZipFile().UnZipFile(qdPath, text, "");
			foreach (FileInfo fileInfo in new DirectoryInfo(text).GetFiles())
			{
				if (fileInfo.Name.Equals("info.bin"))
				{
					return true;
				}
			}
			return false;
		}
		public static bool IsZipOrRar(string filename)
		{
			if (!FileOpi.Exists(filename))
			{
				return false;
			}
			FileStream fileStream = null;
			byte[] array = null;
			try
			{
				fileStream = File.OpenRead(filename);
				array = new byte[2];
				new BufferedStream(fileStream).Read(array, 0, 2);
			}
			catch
			{
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			return ComFunction.IsZipOrRar(array);
		}
		public static bool IsZipOrRar(byte[] fbts)
		{
			// The first two bytes are compared with the RAR and ZIP signatures. A read that failed
			// leaves the array null, which yields false.
			return fbts != null && fbts.Length != 0 && ((fbts[0] == 82 && fbts[1] == 97) || (fbts[0] == 80 && fbts[1] == 75));
		}
		public static string GetEconTBFile(string orgPath)
		{
			if (AlvoRioQD.context.QDType == null)
			{
				// The type is resolved lazily from the area config. GetXmlInfo may itself set
				// QDType through GetDicInfo before this assignment overwrites it.
				AlvoRioQD.context.QDType = ComFunction.GetEconType();
			}
			return ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(AlvoRioQD.context.QDType), orgPath);
		}
		public static bool ContainsAreaName(XmlReader xmlReader, string elementName, string attributeName, string attributeVal)
		{
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == elementName && xmlReader.GetAttribute(attributeName) != null)
				{
					string text = xmlReader.GetAttribute(attributeName);
					if (text.Contains(";"))
					{
						string[] array = xmlReader.GetAttribute(attributeName).Split(new char[]
						{
							';'
						});
						for (int i = 0; i < array.Length; i++)
						{
							string value = array[i];
							if (value.Equals(attributeVal))
							{
								return true;
							}
						}
					}
					else if (text.Equals(attributeVal))
					{
						return true;
					}
				}
			}
			return false;
		}
		public static bool ContainsAreaName(string attributeVal, string AreaName)
		{
			// This is an exact match or a match against one entry of a ';'-separated list.
			// Substrings do not count.
			if (attributeVal.Equals(AreaName))
			{
				return true;
			}
			if (attributeVal.Contains(";"))
			{
				string[] array = attributeVal.Split(new char[]
				{
					';'
				});
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i].Equals(AreaName))
					{
						return true;
					}
				}
			}
			return false;
		}
		public static bool AttributeValEqual(XmlAttribute xmlAttribute, string value)
		{
			// A missing attribute counts as a match, so Marker entries without XMType, QDVersion
			// and the like act as wildcards.
			if (xmlAttribute == null)
			{
				return true;
			}
			if (xmlAttribute.Value.Equals(value))
			{
				return true;
			}
			return false;
		}
		public static string XmlReaderGetAttribute(XmlReader xmlReader, string elementName, string attributeName)
		{
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == elementName)
				{
					return xmlReader.GetAttribute(attributeName);
				}
			}
			return "";
		}
		public static string XmlReaderGetInnerXml(XmlReader xmlReader, string elementName, string endElementName)
		{
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == elementName)
				{
					return xmlReader.ReadInnerXml();
				}
				if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == endElementName)
				{
					return "";
				}
			}
			return "";
		}
		public static Hashtable XmlReaderGetInnerXmlList(XmlReader xmlReader, string elementName, string endElementName, string attributeName = "")
		{
			Hashtable hashtable = new Hashtable();
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == elementName)
				{
					string text = "";
					if (xmlReader.GetAttribute(attributeName) != null)
					{
						text = xmlReader.GetAttribute(attributeName);
					}
					hashtable.Add(text, xmlReader.ReadInnerXml());
				}
				else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == endElementName)
				{
					return hashtable;
				}
			}
			return hashtable;
		}
		public static bool XmlReaderAttrFit(XmlReader xmlReader, string elementName, string attributeName, string attributeVal)
		{
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == elementName && xmlReader.GetAttribute(attributeName) != null && xmlReader.GetAttribute(attributeName).Equals(attributeVal))
				{
					return true;
				}
			}
			return false;
		}
		public static bool IsZlibFile(string filename)
		{
			if (!FileOpi.Exists(filename))
			{
				return false;
			}
			FileStream fileStream = null;
			byte[] array = null;
			try
			{
				fileStream = File.OpenRead(filename);
				array = new byte[6];
				new BufferedStream(fileStream).Read(array, 0, 6);
			}
			catch
			{
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			return ComFunction.IsZlibFile(array);
		}
		public static bool IsZlibFile(byte[] bts)
		{
			// Bytes 4 and 5 are the zlib header once a 4-byte prefix is skipped. Six bytes must
			// have been read; a file shorter than that leaves zeros in the array, and the null or
			// empty check does not cover it.
			return bts != null && bts.Length != 0 && ((bts[3] == 0 && 120 == bts[4]) || (120 == bts[4] && 156 == bts[5]) || (120 == bts[4] && 218 == bts[5]) || (bts[4] == 120 && bts[5] == 156) || (bts[4] == 120 && bts[5] == 1) || (bts[4] == 120 && bts[5] == 218));
		}
		public static string XmlReaderGetIsHaveNode(XmlReader xmlReader, string elementName)
		{
			if (elementName == "JZDL")
			{
				return ComFunction.XmlReaderGetSJNode(xmlReader);
			}
			try
			{
				if (xmlReader.ReadToFollowing(elementName))
				{
					return "1";
				}
			}
			catch
			{
				// "wufa" marks a file that could not be parsed, as distinct from "0" for not
				// found.
				return "wufa";
			}
			return "0";
		}
		private static string XmlReaderGetSJNode(XmlReader xmlReader)
		{
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			try
			{
				while (xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						string name = xmlReader.Name;
						if (name == "GCJH")
						{
							flag3 = true;
						}
						else if (name == "GCJZWZ")
						{
							flag2 = true;
						}
						else if (name == "JZDL")
						{
							flag = true;
						}
					}
				}
			}
			catch
			{
				string result = "wufa";
				return result;
			}
			// "0" means no GCJH element was found, "1" means both GCJZWZ and JZDL were found, and
			// "-1" means GCJH was found but the pair is incomplete.
			if (!flag3)
			{
				return "0";
			}
			if (flag2 && flag)
			{
				return "1";
			}
			return "-1";
		}
		public static string XmlDocumentGetAttribute(string xmlPath, string elementName, string attributeName)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(xmlPath);
			string result;
			try
			{
				XmlNode xmlNode = xmlDocument.SelectSingleNode(elementName);
				if (xmlNode != null)
				{
					if (xmlNode.Attributes != null)
					{
						result = xmlNode.Attributes[attributeName].Value;
						return result;
					}
				}
				result = "";
			}
			catch (Exception)
			{
				throw;
			}
			return result;
		}
		public static Dictionary<string, string> GetXmlInfo(ProjectInfor infor)
		{
			XmlNode xmlNodeByAreaName = ComFunction.GetXmlNodeByAreaName();
			if (xmlNodeByAreaName == null)
			{
				return null;
			}
			XmlNode xmlNode = xmlNodeByAreaName.SelectSingleNode("MarkerList");
			if (xmlNode.Attributes["ZBQDFitter"] != null && xmlNode.Attributes["ZBQDFitter"].Value.Equals("1"))
			{
				string infoByXSDCode = ComFunction.GetInfoByXSDCode(xmlNodeByAreaName);
				if (string.IsNullOrEmpty(infoByXSDCode))
				{
					return null;
				}
				return ComFunction.GetDicInfo(infoByXSDCode);
			}
			else
			{
				foreach (XmlNode xmlNode2 in xmlNodeByAreaName.SelectNodes("Marker"))
				{
					string text = AlvoRioQD.context.QDVersion;
					if (AlvoRioQD.context.QDVersionDic != null && xmlNode2.Attributes["CustomKey"] != null && AlvoRioQD.context.QDVersionDic.ContainsKey("Ver" + xmlNode2.Attributes["CustomKey"].Value))
					{
						text = AlvoRioQD.context.QDVersionDic["Ver" + xmlNode2.Attributes["CustomKey"].Value];
					}
					if (ComFunction.AttributeValEqual(xmlNode2.Attributes["XMType"], AlvoRioQD.GetProjectInfor().XMType) && xmlNode2.Attributes["AreaName"] != null)
					{
						if (!ComFunction.ContainsAreaName(xmlNode2.Attributes["AreaName"].Value, AlvoRioQD.GetProjectInfor().UseZBTempCode))
						{
							continue;
						}
						if (AlvoRioQD.context.MultiTBQD.Equals("1"))
						{
							if (xmlNode2.Attributes["isBasicQD"] == null || !xmlNode2.Attributes["isBasicQD"].Value.Equals("1"))
							{
								continue;
							}
							if (ComFunction.AttributeValEqual(xmlNode2.Attributes["QDVersion"], text))
							{
								return ComFunction.GetDicInfo(xmlNode2.InnerText);
							}
						}
						else
						{
							return ComFunction.GetDicInfo(xmlNode2.InnerText);
						}
					}
					if (ComFunction.AttributeValEqual(xmlNode2.Attributes["XMType"], AlvoRioQD.GetProjectInfor().XMType) && ComFunction.AttributeValEqual(xmlNode2.Attributes["QDVersion"], text))
					{
						if (infor.IsHaveNode != null && infor.IsHaveNode.Count > 0)
						{
							string text2 = "";
							foreach (KeyValuePair<string, string> keyValuePair in infor.IsHaveNode)
							{
								text2 = text2 + keyValuePair.Value + ";";
							}
							if (!ComFunction.AttributeValEqual(xmlNode2.Attributes["IsHaveNode"], text2.TrimEnd(new char[]
							{
								';'
							})))
							{
								continue;
							}
							return ComFunction.GetDicInfo(xmlNode2.InnerText);
						}
						else
						{
							if (AlvoRioQD.context.DWGCInfo != null && !string.IsNullOrEmpty(AlvoRioQD.context.DWGCInfo))
							{
								if (!ComFunction.AttributeValEqual(xmlNode2.Attributes["DwgcType"], AlvoRioQD.context.DWGCInfo))
								{
									continue;
								}
								return ComFunction.GetDicInfo(xmlNode2.InnerText);
							}
							else
							{
								return ComFunction.GetDicInfo(xmlNode2.InnerText);
							}
						}
					}
				}
				return null;
			}
		}
		public static Dictionary<string, string> GetDicInfo(string innerXml)
		{
			string[] array = innerXml.Split(new char[]
			{
				'|'
			});
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			for (int i = 0; i < array.Length; i++)
			{
				switch (i.ToString())
				{
				case "0":
					dictionary.Add("XSDCode", array[i]);
					break;
				case "1":
					dictionary.Add("SoftDQInfo", array[i]);
					break;
				case "2":
					dictionary.Add("DBType", array[i]);
					break;
				case "3":
					if (array[i].Contains(";"))
					{
						string[] array2 = array[i].Split(new char[]
						{
							';'
						});
						for (int j = 0; j < array2.Length; j++)
						{
							string text = array2[j];
							if (text.Split(new char[]
							{
								':'
							})[0].ToUpper().Equals("ZBQDFITTER"))
							{
								dictionary.Add("ZBQDFitter", text.Split(new char[]
								{
									':'
								})[1]);
							}
							else if (text.Split(new char[]
							{
								':'
							})[0].ToUpper().Equals("JSFILEEXTENSION"))
							{
								dictionary.Add("JSFileExtension", text.Split(new char[]
								{
									':'
								})[1]);
							}
						}
					}
					else if (array[i].Split(new char[]
					{
						':'
					})[0].ToUpper().Equals("ZBQDFITTER"))
					{
						dictionary.Add("ZBQDFitter", array[i].Split(new char[]
						{
							':'
						})[1]);
					}
					else if (array[i].Split(new char[]
					{
						':'
					})[0].ToUpper().Equals("JSFILEEXTENSION"))
					{
						dictionary.Add("JSFileExtension", array[i].Split(new char[]
						{
							':'
						})[1]);
					}
					break;
				}
			}
			// Side effect: the context's QDType and XSDCheckArea are overwritten on every call.
			// The input must have at least three '|' fields, or this line throws.
			AlvoRioQD.context.QDType = array[2];
			AlvoRioQD.context.XSDCheckArea = array[0];
			// For an area code such as "A:B", XSDCheckArea becomes "A" and the full "A:B" goes to
			// XSDCheckExtArea. Lookups then prefer the full form.
			if (array[0].Contains(":"))
			{
				AlvoRioQD.context.XSDCheckArea = array[0].Split(new char[]
				{
					':'
				})[0];
				AlvoRioQD.context.XSDCheckExtArea = array[0];
			}
			return dictionary;
		}
		public static Dictionary<string, string> GetQDIsHaveNode(string ZBQDPath)
		{
			Dictionary<string, string> qdisHaveNodeAttr = ComFunction.GetQDIsHaveNodeAttr();
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> keyValuePair in qdisHaveNodeAttr)
			{
				// Each key gets its own reader because ReadToFollowing consumes the stream.
				XmlReader xmlReader = XmlReader.Create(ZBQDPath);
				dictionary.Add(keyValuePair.Key, ComFunction.XmlReaderGetIsHaveNode(xmlReader, keyValuePair.Value));
				xmlReader.Close();
			}
			return dictionary;
		}
		public static void ResetXSDCodeByQDFilter(string TBQDPath)
		{
			string qdVersion;
			new QDCommonImp().GetQDVersion(TBQDPath, out qdVersion, TBContext.Econ.TB);
			if (string.IsNullOrEmpty(AlvoRioQD.context.TBQDFilter))
			{
				AlvoRioQD.context.TBQDFilter = "*" + Path.GetExtension(TBQDPath);
			}
			XmlNode xmlNodeByAreaName = ComFunction.GetXmlNodeByAreaName();
			if (xmlNodeByAreaName != null)
			{
				foreach (XmlNode xmlNode in xmlNodeByAreaName.SelectNodes("Marker"))
				{
					if (ComFunction.AttributeValEqual(xmlNode.Attributes["XMType"], AlvoRioQD.GetProjectInfor().XMType) && ComFunction.AttributeValEqual(xmlNode.Attributes["QDVersion"], AlvoRioQD.context.QDVersion))
					{
						string[] array = xmlNode.InnerText.Split(new char[]
						{
							'|'
						});
						// The filter is compared without a leading dot and without case, for
						// example "*.XML" against "*.xml".
						if (AlvoRioQD.context.TBQDFilter.TrimStart(new char[]
						{
							'.'
						}).ToLower().Equals(array[1].ToLower()))
						{
							AlvoRioQD.context.QDType = array[2];
							AlvoRioQD.context.XSDCheckArea = array[0];
						}
					}
				}
			}
		}
		public static TBContext.EconType XmlReaderGetQDType(string QDPath, out string orgQDPath)
		{
			orgQDPath = "";
			if (ComFunction.IsZlibFile(QDPath))
			{
				orgQDPath = ComFunction.GetEconTBFile(TBContext.EconType.DotZLib, QDPath);
				return TBContext.EconType.DotZLib;
			}
			XmlReader xmlReader = XmlReader.Create(QDPath);
			try
			{
				while (xmlReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "ZBQD")
					{
						string attribute = xmlReader.GetAttribute("QDType");
						if (attribute != null)
						{
							if (!(attribute == "JZC"))
							{
								if (attribute == "MDB")
								{
									// The MDB payload is Base64 inside the ZBQD element. It is
									// written to a uniquely named temp file and then decoded as
									// OCXZip.
									byte[] array = Convert.FromBase64String(xmlReader.ReadInnerXml());
									string text = AlvoRioQD.context.TemplateTmpPath + Guid.NewGuid().ToString();
									File.WriteAllBytes(text, array);
									orgQDPath = ComFunction.GetEconTBFile(TBContext.EconType.OCXZip, text);
									return TBContext.EconType.OCXZip;
								}
								if (attribute == "Alvorio_HEAD")
								{
									return TBContext.EconType.dat;
								}
							}
							else
							{
								return TBContext.EconType.mdb;
							}
						}
					}
				}
				xmlReader.Close();
			}
			catch
			{
				// Any parse failure, for example a binary file, is reported as Unknown rather than
				// thrown.
				return TBContext.EconType.Unknown;
			}
			// Reaching the end of the document without a recognised QDType means the file is plain
			// XML.
			return TBContext.EconType.Xml;
		}
		public static string GetTips()
		{
			string text = "";
			string qDHashTable = ResourceHelper.GetQDHashTable(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qDHashTable))
			{
				return text;
			}
			using (StringReader stringReader = new StringReader(qDHashTable))
			{
				XmlReader xmlReader = XmlReader.Create(stringReader);
				// ReadOuterXml takes only the matched Marker subtree, which is why the path below
				// starts at /Marker.
				if (ComFunction.XmlReaderAttrFit(xmlReader, "Marker", "XSDCheckArea", ((AlvoRioQD.context.XSDCheckExtArea == null) ? AlvoRioQD.context.XSDCheckArea : AlvoRioQD.context.XSDCheckExtArea)))
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(xmlReader.ReadOuterXml());
					XmlNode xmlNode = xmlDocument.SelectSingleNode("/Marker/Tips");
					if (xmlNode != null)
					{
						text = xmlNode.InnerText;
					}
				}
				xmlReader.Close();
			}
			return text;
		}
		public static string GetQDHashTableByNode(string nodeName)
		{
			string result = "";
			string qDHashTable = ResourceHelper.GetQDHashTable(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qDHashTable))
			{
				return result;
			}
			using (StringReader stringReader = new StringReader(qDHashTable))
			{
				XmlReader xmlReader = XmlReader.Create(stringReader);
				if (ComFunction.XmlReaderAttrFit(xmlReader, "Marker", "XSDCheckArea", ((AlvoRioQD.context.XSDCheckExtArea == null) ? AlvoRioQD.context.XSDCheckArea : AlvoRioQD.context.XSDCheckExtArea)))
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(xmlReader.ReadOuterXml());
					XmlNode xmlNode = xmlDocument.SelectSingleNode(nodeName);
					if (xmlNode != null)
					{
						result = xmlNode.InnerText;
					}
				}
				xmlReader.Close();
			}
			return result;
		}
		public static string GetQDHashTableByFBNode(string nodeName)
		{
			string result = "";
			string qDHashTable = ResourceHelper.GetQDHashTable(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qDHashTable))
			{
				return result;
			}
			using (StringReader stringReader = new StringReader(qDHashTable))
			{
				XmlReader xmlReader = XmlReader.Create(stringReader);
				// The reader continues forward from the matched Marker, so the first
				// QDFileHashTable that matches XMType after it must also match BiaoDuanType. A
				// missing BiaoDuanType attribute throws.
				if (ComFunction.XmlReaderAttrFit(xmlReader, "Marker", "XSDCheckArea", ((AlvoRioQD.context.XSDCheckExtArea == null) ? AlvoRioQD.context.XSDCheckArea : AlvoRioQD.context.XSDCheckExtArea)) && ComFunction.XmlReaderAttrFit(xmlReader, "QDFileHashTable", "XMType", AlvoRioQD.GetProjectInfor().XMType) && xmlReader.GetAttribute("BiaoDuanType").Equals(AlvoRioQD.GetProjectInfor().BiaoDuanType))
				{
					XmlDocument xmlDocument = new XmlDocument();
					xmlDocument.LoadXml(xmlReader.ReadOuterXml());
					XmlNode xmlNode = xmlDocument.SelectSingleNode(nodeName);
					if (xmlNode != null)
					{
						result = xmlNode.InnerText;
					}
				}
				xmlReader.Close();
			}
			return result;
		}
		public static string GetActXMType(string templatePath, string multiZBQD)
		{
			ComFunction.GetZBQDFilterByPBZB(templatePath);
			string result = "";
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			if (multiZBQD.Contains(";"))
			{
				foreach (string text in multiZBQD.Split(new char[]
				{
					';'
				}))
				{
					// Entries are "key:value". A list without ';' is never parsed, so a single
					// entry yields "", and a duplicate key throws.
					dictionary.Add(text.Split(new char[]
					{
						':'
					})[0], text.Split(new char[]
					{
						':'
					})[1]);
				}
			}
			using (Dictionary<string, string>.Enumerator enumerator2 = dictionary.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					KeyValuePair<string, string> keyValuePair = enumerator2.Current;
					if (keyValuePair.Key == AlvoRioQD.context.ZBEconFilter99)
					{
						result = keyValuePair.Value;
						break;
					}
				}
				return result;
			}
		}
		public static void GetZBQDFilterByPBZB(string templatePath)
		{
			XmlReader xmlReader = XmlReader.Create(templatePath + "\\Data\\" + AlvoRioQD.infor.UseZBFileGuid + ".Aztb");
			while (xmlReader.Read())
			{
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "Datas" && xmlReader["TableName"] == "技术标技术标编辑文件" && xmlReader["ColumnName"] != null)
				{
					// The upper-cased extension after the last '.' of ColumnName is kept, for
					// example "a.b.zbs" gives "ZBS".
					AlvoRioQD.context.ZBEconFilter99 = xmlReader["ColumnName"].ToString().Substring(xmlReader["ColumnName"].ToString().LastIndexOf('.') + 1).ToUpper();
					break;
				}
			}
			xmlReader.Close();
		}
		public static XmlNode GetXmlNodeByAreaName()
		{
			XmlDocument xmlDocument = new XmlDocument();
			string qDInfo = ResourceHelper.GetQDInfo(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qDInfo))
			{
				return null;
			}
			xmlDocument.LoadXml(qDInfo);
			XmlNode xmlNode = null;
			foreach (object obj in xmlDocument.SelectNodes("/root/MarkerListGroup"))
			{
				XmlNode xmlNode2 = (XmlNode)obj;
				// A group whose AreaName lists "all" is kept as the fallback. A later "all" group
				// replaces an earlier one, while the first exact area match returns at once.
				if (ComFunction.ContainsAreaName(xmlNode2.Attributes["AreaName"].Value, "all"))
				{
					xmlNode = xmlNode2;
				}
				// This check runs after the "all" check, so a group that lists both "all" and the
				// area is returned as the exact match.
				if (ComFunction.ContainsAreaName(xmlNode2.Attributes["AreaName"].Value, AlvoRioQD.GetProjectInfor().AreaName))
				{
					return xmlNode2;
				}
			}
			return xmlNode;
		}
		public static Dictionary<string, List<Dictionary<string, string>>> GetQBInfoContent()
		{
			Dictionary<string, List<Dictionary<string, string>>> dictionary = new Dictionary<string, List<Dictionary<string, string>>>();
			Dictionary<string, List<Dictionary<string, string>>> xmlDocument;
			if (!string.IsNullOrEmpty(AlvoRioQD.context.QDHandAreaPath))
			{
				xmlDocument = ComFunction.GetXmlDocument(Resources.QBBaseInfo, "00", "all");
			}
			else
			{
				xmlDocument = ComFunction.GetXmlDocument(Resources.QBInfo, "00", "all");
			}
			string qBInfo = ResourceHelper.GetQBInfo(AlvoRioQD.context.SoftDQInfo);
			if (string.IsNullOrEmpty(qBInfo))
			{
				return xmlDocument;
			}
			Dictionary<string, List<Dictionary<string, string>>> xmlDocument2 = ComFunction.GetXmlDocument(qBInfo, AlvoRioQD.GetProjectInfor().AreaName, AlvoRioQD.GetProjectInfor().UseZBTempCode);
			if (xmlDocument2.Count != 0)
			{
				using (Dictionary<string, List<Dictionary<string, string>>>.Enumerator enumerator = xmlDocument.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						KeyValuePair<string, List<Dictionary<string, string>>> keyValuePair = enumerator.Current;
						if (xmlDocument2.ContainsKey(keyValuePair.Key))
						{
							dictionary.Add(keyValuePair.Key, xmlDocument2[keyValuePair.Key]);
						}
						else
						{
							dictionary.Add(keyValuePair.Key, keyValuePair.Value);
						}
					}
					// The area-specific table for the current check area is added on top of the
					// base keys. If the base set already has that key, Add throws.
					if (xmlDocument2.ContainsKey(AlvoRioQD.context.XSDCheckArea))
					{
						using (Dictionary<string, List<Dictionary<string, string>>>.Enumerator enumerator2 = xmlDocument2.GetEnumerator())
						{
							while (enumerator2.MoveNext())
							{
								KeyValuePair<string, List<Dictionary<string, string>>> keyValuePair2 = enumerator2.Current;
								if (keyValuePair2.Key == AlvoRioQD.context.XSDCheckArea)
								{
									dictionary.Add(keyValuePair2.Key, keyValuePair2.Value);
								}
							}
						}
					}
					return dictionary;
				}
			}
			dictionary = xmlDocument;
			return dictionary;
		}
		public static Dictionary<string, List<Dictionary<string, string>>> GetXmlDocument(string xmlPath, string dqInfo = "00", string fbCode = "all")
		{
			Dictionary<string, List<Dictionary<string, string>>> dictionary = new Dictionary<string, List<Dictionary<string, string>>>();
			Dictionary<string, List<Dictionary<string, string>>> result = new Dictionary<string, List<Dictionary<string, string>>>();
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(xmlPath);
			// Despite the parameter name, this is XML text, not a path.
			foreach (XmlNode xmlNode in xmlDocument.SelectNodes("QBInfo"))
			{
				if (xmlNode.Attributes["DQInfo"].Value == dqInfo)
				{
					foreach (XmlNode xmlNode2 in xmlNode.SelectNodes("FormInfo"))
					{
						if (xmlNode2.Attributes["FBCode"].Value == fbCode || xmlNode2.Attributes["FBCode"].Value == "all")
						{
							if (xmlNode2.ChildNodes.Count > 0)
							{
								foreach (XmlNode xmlNode3 in xmlNode2.ChildNodes)
								{
									if (xmlNode3.NodeType != XmlNodeType.Comment)
									{
										List<Dictionary<string, string>> list = new List<Dictionary<string, string>>();
										if (xmlNode3.ChildNodes.Count > 0)
										{
											foreach (XmlNode xmlNode4 in xmlNode3.ChildNodes)
											{
												Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
												foreach (XmlAttribute xmlAttribute in xmlNode4.Attributes)
												{
													dictionary2.Add(xmlAttribute.Name, xmlAttribute.Value);
												}
												list.Add(dictionary2);
											}
										}
										// Tables are filled into one of two maps depending on the
										// mode. A non-empty "all" map always takes precedence.
										if (fbCode == "all")
										{
											dictionary.Add(xmlNode3.Name, list);
										}
										else
										{
											result.Add(xmlNode3.Name, list);
										}
									}
								}
							}
						}
					}
				}
			}
			if (dictionary.Count == 0)
			{
				return result;
			}
			return dictionary;
		}
		public static void AddNode(TreeView tv, string Title, string tableName, int pt)
		{
			TreeNode value = new TreeNode
			{
				Text = Title,
				Tag = tableName,
				ImageIndex = 1,
				SelectedImageIndex = 1
			};
			tv.Nodes[pt].Nodes.Add(value);
		}
		public static void AddRow(string Name, string Value, DataTable table)
		{
			DataRow dataRow = table.NewRow();
			dataRow[0] = Name;
			dataRow[1] = Value;
			table.Rows.Add(dataRow);
		}
		public static void AddColumn(DataGridView dgv, string Title, string FieldName, int width, string Format = "")
		{
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			dataGridViewTextBoxColumn.DataPropertyName = FieldName;
			dataGridViewTextBoxColumn.HeaderText = Title;
			// A width of -1 fills the remaining space, -2 sizes the column to its cells, and any
			// other value is a fixed pixel width.
			if (width == -1)
			{
				dataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			else if (width == -2)
			{
				dataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
			}
			else
			{
				dataGridViewTextBoxColumn.Width = width;
			}
			if (!string.IsNullOrEmpty(Format))
			{
				dataGridViewTextBoxColumn.DefaultCellStyle.Format = Format;
			}
			dataGridViewTextBoxColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			dgv.Columns.Add(dataGridViewTextBoxColumn);
		}
		public static void AddColumns(DataGridView dgDataShow, List<Dictionary<string, string>> dicQBInfoTable)
		{
			foreach (Dictionary<string, string> dictionary in dicQBInfoTable)
			{
				// Every entry must carry Name, QBCode, Width and Format. An empty Format leaves
				// the column's format unset.
				ComFunction.AddColumn(dgDataShow, dictionary["Name"], dictionary["QBCode"], int.Parse(dictionary["Width"]), dictionary["Format"]);
			}
		}
		public static void ReplaceErrorTypeCode(DataView dv, Hashtable errorCode)
		{
			if (!dv.Table.Columns.Contains("ErrorTypeKey"))
			{
				return;
			}
			foreach (DataRowView dataRowView in dv)
			{
				string key = dataRowView["ErrorTypeKey"].ToString();
				// Codes with no mapping are left as they are.
				if (errorCode.Contains(key))
				{
					dataRowView["ErrorTypeKey"] = errorCode[key];
				}
			}
		}
	}
}
