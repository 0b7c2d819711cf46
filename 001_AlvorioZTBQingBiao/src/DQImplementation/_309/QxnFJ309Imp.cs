/*
 * Checks imports for area "309" in three steps and returns an empty string on success. An
 * attribute decoded through the native StringSet call must contain one of three markers. The
 * version must match the context unless one area name is in use. A second attribute must equal the
 * value GetQDDexx reads from the decrypted tender list.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._309
{
	[AreaIdent("309", "", "", "1", "", "")]
	internal class QxnFJ309Imp : QDCommon
	{
		[DllImport("StringCal.Dll")]
		public static extern IntPtr StringSet(string content);

		public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(XMLPath);
			// A missing node or attribute here throws out of the method, and an empty value fails
			// the check.
			string text = xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(4082)).Attributes[ValueSaver.qZdWvqGMnV(2412)].Value.ToString();
			if (!string.IsNullOrEmpty(text))
			{
				text = Marshal.PtrToStringAnsi(StringSet(text));
				if (!text.Contains(ValueSaver.qZdWvqGMnV(4134)) && !text.Contains(ValueSaver.qZdWvqGMnV(4172)) && !text.Contains(ValueSaver.qZdWvqGMnV(4218)))
				{
					return ValueSaver.qZdWvqGMnV(4266);
				}
			}
			else
			{
				return ValueSaver.qZdWvqGMnV(4266);
			}
			XmlNode xmlNode = xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(3940));
			XmlNode xmlNode2 = xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(4348));
			string text2 = "";
			string text3 = "";
			// Both attributes fall back to "" when absent and are compared as empty strings.
			try
			{
				text2 = xmlNode.Attributes[ValueSaver.qZdWvqGMnV(3000)].Value.ToString();
			}
			catch
			{
			}
			try
			{
				text3 = xmlNode2.Attributes[ValueSaver.qZdWvqGMnV(4402)].Value.ToString();
			}
			catch
			{
			}
			string zBQDVersion = AlvoRioQD.context.ZBQDVersion;
			string qDDexx = GetQDDexx();
			if (AlvoRioQD.GetProjectInfor().AreaName != ValueSaver.qZdWvqGMnV(4414) && zBQDVersion != text2)
			{
				return ValueSaver.qZdWvqGMnV(4436);
			}
			if (qDDexx != text3)
			{
				return ValueSaver.qZdWvqGMnV(4502) + qDDexx + ValueSaver.qZdWvqGMnV(4526) + text3 + ValueSaver.qZdWvqGMnV(4552);
			}
			return "";
		}

		/// <summary>
		/// Takes the first matching node of the decrypted tender list, trying a second path when
		/// the first finds nothing, and returns its attribute or "" when that attribute is absent.
		/// </summary>
		private string GetQDDexx()
		{
			string zBDecryptQDPath = AlvoRioQD.context.ZBDecryptQDPath;
			string text = "";
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(zBDecryptQDPath);
			XmlNode xmlNode = xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(4640));
			if (xmlNode == null)
			{
				xmlNode = xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(4348));
			}
			xmlDocument.RemoveAll();
			xmlDocument.AppendChild(xmlNode);
			try
			{
				return xmlNode.Attributes[ValueSaver.qZdWvqGMnV(4402)].Value;
			}
			catch
			{
			}
			return text;
		}
	}
}
