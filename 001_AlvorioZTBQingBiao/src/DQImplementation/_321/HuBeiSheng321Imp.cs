/*
 * Accepts an imported file for area "321" only when its extracted XML carries the expected version
 * attribute, and returns an empty string on success. A missing node or attribute is logged and
 * returns one message. A failure to extract or load the file is logged and returns another, and
 * external entities are not resolved.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Security.Cryptography;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._321
{
	[AreaIdent("321", "", "", "3", "", "")]
	internal class HuBeiSheng321Imp : QDCommon
	{
		public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
		{
			try
			{
				XMLPath = CheckHashQD.GetXmlFromFileNew(XMLPath, 1, CheckHashQD.EncryptGeneration.Sixth);

				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(XMLPath);
				try
				{
					if (!xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(3940)).Attributes[ValueSaver.qZdWvqGMnV(3000)].Value.Equals(ValueSaver.qZdWvqGMnV(3966)))
					{
						return ValueSaver.qZdWvqGMnV(3976);
					}
				}
				catch (Exception)
				{
					Golobal.Log.Error(ValueSaver.qZdWvqGMnV(4000));
					return ValueSaver.qZdWvqGMnV(4020);
				}
			}
			catch
			{
				Golobal.Log.Error(ValueSaver.qZdWvqGMnV(4042));
				return ValueSaver.qZdWvqGMnV(4060);
			}
			return "";
		}
	}
}
