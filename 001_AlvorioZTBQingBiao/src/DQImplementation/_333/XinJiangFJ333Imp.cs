/*
 * Checks imports and drives XML-to-PDF conversion for area "333". The import check passes with an
 * empty string only when an attribute decoded by the native StringSet call contains one of two
 * markers. Conversion calls the converter's eight-string overload through reflection, and falls
 * back to a name-only lookup with five arguments when that overload is absent.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._333
{
	[AreaIdent("333", "", "", "1", "", "")]
	internal class XinJiangFJ333Imp : QDCommon
	{
		[DllImport("StringCal.Dll")]
		public static extern IntPtr StringSet(string content);

		public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
		{
			string empty = "";
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.Load(XMLPath);
			// A missing node or attribute throws out of the method, and an empty attribute fails
			// the check.
			string text = xmlDocument.SelectSingleNode(ValueSaver.qZdWvqGMnV(2976)).Attributes[ValueSaver.qZdWvqGMnV(2412)].Value.ToString();
			if (!string.IsNullOrEmpty(text))
			{
				text = Marshal.PtrToStringAnsi(StringSet(text));
				if (!text.Contains(ValueSaver.qZdWvqGMnV(2430)) && !text.Contains(ValueSaver.qZdWvqGMnV(3756)))
				{
					empty = ValueSaver.qZdWvqGMnV(3796);
				}
			}
			else
			{
				empty = ValueSaver.qZdWvqGMnV(3796);
			}
			return empty;
		}

		public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
		{
			MethodInfo method = tp.GetMethod(ValueSaver.qZdWvqGMnV(2940), new Type[8]
			{
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string)
			});
			if (method != (MethodInfo)null)
			{
				// For four template-code values the cover PDF argument becomes an empty string;
				// any other value passes CoverPDFFile.
				if (AlvoRioQD.GetProjectInfor().UseZBTempCode == ValueSaver.qZdWvqGMnV(3854) || AlvoRioQD.GetProjectInfor().UseZBTempCode == ValueSaver.qZdWvqGMnV(3876) || AlvoRioQD.GetProjectInfor().UseZBTempCode == ValueSaver.qZdWvqGMnV(3896) || AlvoRioQD.GetProjectInfor().UseZBTempCode == ValueSaver.qZdWvqGMnV(3916))
				{
					method.Invoke(obj, new object[8]
					{
						ValueSaver.qZdWvqGMnV(2968),
						XMLPath,
						SMPDFFile,
						"",
						OutPDF,
						XMType,
						BiaoDuanType,
						AreaName
					});
				}
				else
				{
					method.Invoke(obj, new object[8]
					{
						ValueSaver.qZdWvqGMnV(2968),
						XMLPath,
						SMPDFFile,
						CoverPDFFile,
						OutPDF,
						XMType,
						BiaoDuanType,
						AreaName
					});
				}
			}
			else
			{
				// The fallback looks the method up by name alone, so exactly one method of that
				// name must exist and accept these five arguments.
				method = tp.GetMethod(ValueSaver.qZdWvqGMnV(2940));
				method.Invoke(obj, new object[5]
				{
					ValueSaver.qZdWvqGMnV(2968),
					XMLPath,
					SMPDFFile,
					CoverPDFFile,
					OutPDF
				});
			}
		}
	}
}
