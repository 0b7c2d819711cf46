/*
 * Import check and PDF generation for area 204. Outside two excluded areas, a zlib-format list
 * must pass CheckHashQD.GetXmlFromFile with flag 2, and any other format counts as key-based. A
 * key-based list is refused when context.QDVersion is "HASH". PDF conversion chooses between a
 * reflected nine-string overload on the converter type and the base conversion, depending on the
 * area name.
 */
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._204
{
    /// <summary>
    /// 马鞍山水利安徽同步
    /// </summary>
    [AreaIdent("204", "", "", "3", "", "")]
    internal class AnHuiSL204Imp : QDCommon
    {
        /// <summary>
        /// 施工 专用
        /// </summary>
        /// <param name="XMLPath">提交的清单路径</param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string result = "";
            string QDMethod = "";

            // For ProjectFJXF and ProjectYKZB, QDMethod stays empty, so neither check applies and
            // the result is always empty.
            if (AlvoRioQD.GetProjectInfor().AreaName != "ProjectFJXF" && AlvoRioQD.GetProjectInfor().AreaName != "ProjectYKZB")
            {
                if (ComFunction.IsZlibFile(XMLPath))
                {
                    QDMethod = "HASH";
                    CheckHashQD ch = new CheckHashQD();
                    if (string.IsNullOrEmpty(ch.GetXmlFromFile(XMLPath, 2)))
                    {
                        result = "上传驱动程序失败，请插入安徽省安徽省电子招投标交易平台水利驱动程序";
                    }
                }
                else
                {
                    QDMethod = "密钥";
                }
            }

            // Runs after the hash check and overwrites any message it set.
            if (context.QDVersion == "HASH" && QDMethod == "密钥")
            {
                result = "由于当前系统驱动采用的HASH值认定,与提交清单密钥方式不一致,无法导入，如需本次导入;;1、选择老系统;2、联系技术支持人员，010-55550123";
            }
            return result;
        }
        public override void ConvertXML2PDF(object obj, System.Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {

            if (AreaName == "ProjectFJSL" || AreaName == "ProjectFJSLGC" || AreaName == "ProjectFJSLGW")
            {
                // GetMethod returns null unless tp has a public method taking exactly nine
                // strings. It is invoked with a null first argument and "FJ" last.
                var method = tp.GetMethod("ConvertXML2PDF", new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (method != null)
                {
                    method.Invoke(obj, new object[] { null, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "FJ" });
                }
                else
                {
                    // This fallback does not forward ExtFile, so base gets its default.
                    base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                }
            }
            else if (AreaName == "ProjectKBZB")//开标记录表生成
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "Project", null);//虚拟区域来生成开标记录表
            }
            else
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile);
            }
        }
    }
}
