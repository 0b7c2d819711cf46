/*
 * Overrides PDF conversion by calling a ConvertXML2PDF method found by reflection on the type tp
 * of the passed object, always with "3" as the first argument. That is the same value given as
 * ProjectType in the attribute. When no extra files are given, it defers to the base QDCommon
 * conversion.
 */
using System;
using System.Xml.Serialization;
using System.Data.Common;
using Alvorio.Data;
using System.Reflection;
using System.Windows.Forms;
using System.Web;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._0
{
    [AreaIdent("0", "", "", "3", "", "")]
    class BZSL : QDCommon
    {
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile=null)
        {
            // With extra files, a ten-string overload is preferred, receiving ExtFile[0] and an
            // empty last string, so ExtFile must hold at least one item.
            if (ExtFile != null)
            {
                MethodInfo method = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (method != null)
                {                  
                    method.Invoke(obj, new object[] { "3", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile[0], "" });
                    return;
                }
                // This is the fallback when no ten-string overload exists. The five-argument call
                // drops XMType, BiaoDuanType, AreaName and the extra files.
                method = tp.GetMethod("ConvertXML2PDF");
                method.Invoke(obj, new object[] {"3", XMLPath, SMPDFFile, CoverPDFFile, OutPDF});
            }
            else {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
        }
    }
}
