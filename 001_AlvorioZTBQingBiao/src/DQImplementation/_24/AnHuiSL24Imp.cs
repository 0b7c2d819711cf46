/*
 * Area 24 rules for import checking and PDF export. QDImportCheck, outside the two named areas,
 * sorts the file into zlib or plain XML. A zlib file from which CheckHashQD cannot extract XML is
 * rejected. A plain XML file is rejected whenever the area's QDVersion is "Zlib". ConvertXML2PDF
 * chooses the export route by area name and otherwise uses the base implementation.
 */
using System;
using Alvorio.ZTB.QingBiao.Common;
using System.Security.Cryptography;
using System.Reflection;

namespace Alvorio.ZTB.QingBiao.DQImplementation._24
{
    [AreaIdent("24", "", "", "3", "", "")]
    class AnHuiSL24Imp : QDCommon
    {
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string sVersion = "";
            string rar = "";
            if (AlvoRioQD.GetProjectInfor().AreaName != "滁州" && AlvoRioQD.GetProjectInfor().AreaName != "固镇县")
            {
                // The argument 2 passed to GetXmlFromFile is kept as it stands.
                if (ComFunction.IsZlibFile(XMLPath))
                {
                    rar = "Zlib";
                    CheckHashQD checkTool = new CheckHashQD();
                    if (string.IsNullOrEmpty(checkTool.GetXmlFromFile(XMLPath, 2)))
                    {
                        sVersion = "工程量清单的版本与相应地区模板不符！";
                    }
                }
                else
                {
                    rar = "XML";
                }
            }
            // In the two excluded areas rar stays empty, so this rule cannot fire there. Where it
            // fires, it overwrites any earlier message.
            if (context.QDVersion == "Zlib" && rar == "XML")
            {
                sVersion = "芜湖市的工程量清单文件不能压缩！";
            }
            return sVersion;
        }
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // These three areas try a nine-string ExportPdfFile overload found by reflection and
            // pass "1" as its last argument. If the overload is missing, they fall back to the
            // base export.
            if (AreaName == "萧山项目" || AreaName == "马鞍山" || AreaName == "双刘")
            {
                MethodInfo mf = tp.GetMethod("ExportPdfFile", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (mf != null)
                {
                    mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "1" });
                    return;
                }
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                return;
            }
            // This area reaches the base export with a different area name in place of its own.
            if (AreaName == "宿州")//华夏模板公式版
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "华夏公式版");
                return;
            }
            base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
        }
    }
}
