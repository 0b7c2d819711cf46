/*
 * Area 258 accepts every import without any check. It routes PDF export by whether extra files
 * were supplied.
 */
using System;
using System.Reflection;

using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._258
{
    [AreaIdent("258","DQRiZhao", "", "1", "", "")]
    class ShanDongSheng258Imp : QDCommon
    {
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            // No version or format check is made here, so any file passes.
            return "";
        }

        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Without ExtFile the base export is used.
            if (ExtFile == null)
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                return;
            }
            // With ExtFile, a ten-string ExportPdfFile overload gets ExtFile[0] as its ninth
            // argument and "" as its tenth.
            MethodInfo mf = tp.GetMethod("ExportPdfFile", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            if (mf != null)
            {
                mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile[0], "" });
                return;
            }
                // Lookup by name alone throws AmbiguousMatchException if tp declares more than one
                // ExportPdfFile overload. A method with fewer than five parameters would make
                // Invoke throw.
                mf = tp.GetMethod("ExportPdfFile");
                mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
	    }
	
	
    }
}
