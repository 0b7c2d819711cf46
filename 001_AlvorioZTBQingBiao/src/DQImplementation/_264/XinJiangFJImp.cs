/*
 * Area 264 import checking and PDF export. QDImportCheck loads the whole file and reads appConfig
 * from the root MUDDLEObject. It passes the value through the native StringSet function in
 * StringCal.Dll. The file is accepted only if the returned text contains one of two marker
 * phrases; an empty appConfig is rejected outright. ConvertXML2PDF prefers an eight-string
 * ExportPdfFile overload and, for the SWZBTemplate tender template, sends an empty cover PDF path.
 */
using System;
using System.Linq;
using Alvorio.ZTB.QingBiao.Common;
using System.Security.Cryptography;
using System.Xml;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Alvorio.ZTB.QingBiao.DQImplementation._264
{
    [AreaIdent("264", "", "", "1", "", "")]
    class XinJiangFJImp : QDCommon
    {
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(string content);

        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string sVersion = "";
            XmlDocument doc = new XmlDocument();
            // Nothing here is inside a try, so a load error, or a missing root element or
            // appConfig attribute, throws to the caller.
            doc.Load(XMLPath);
            string sMark = doc.SelectSingleNode("MUDDLEObject").Attributes["appConfig"].Value.ToString();
            if (!string.IsNullOrEmpty(sMark))
            {
                // The pointer returned by the native call is read back as an ANSI string before
                // the marker test.
                sMark = Marshal.PtrToStringAnsi(StringSet(sMark));
                // The file is rejected only when both phrases are absent; either one alone is
                // enough to pass.
                if (!sMark.Contains("域名") && !sMark.Contains("服务器地址"))
                {
            	    sVersion = "工程量清单版本格式和东莞项目编号格式不符";
                }
            }
            else
            {
                sVersion = "工程量清单版本格式和东莞项目编号格式不符";
            }
            return sVersion;
        }
        
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            MethodInfo mf = tp.GetMethod("ExportPdfFile", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            if (mf != null)
            {
				// For this template the cover PDF argument is replaced with an empty string.
				if(AlvoRioQD.GetProjectInfor().UseZBTempCode == "SWZBTemplate")
				{
                    mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, "", OutPDF, XMType, BiaoDuanType, AreaName });
				}
				else
				{
					mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName });
				}				
				return;
            }
				// Fallback when the eight-string overload is missing: a five-argument call without
				// type, section or area arguments.
				mf = tp.GetMethod("ExportPdfFile");
				mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
        }

    }

}
