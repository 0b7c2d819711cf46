/*
 * Import check and PDF generation for area 217, with the same import rules as the area 204 class.
 * Outside ProjectFJXF and ProjectYKZB, a zlib list must pass CheckHashQD.GetXmlFromFile with flag
 * 2. A non-zlib, key-based list is refused when context.QDVersion is "HASH". Only ProjectFJXF uses
 * the reflected nine-string converter overload.
 */
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._217
{
    [AreaIdent("217", "", "", "3", "", "")]
    internal class AnHuiSL217Imp : QDCommon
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

            // For the two excluded areas QDMethod stays empty, so the result is always empty.
            // ProjectFJXF is therefore imported without either check, yet converted specially
            // below.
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

            // Runs last, so the mismatch message replaces any hash failure message.
            if (context.QDVersion == "HASH" && QDMethod == "密钥")
            {
                result = "由于当前系统驱动采用的HASH值认定,与提交清单密钥方式不一致,无法导入，如需本次导入;;1、选择老系统;2、联系技术支持人员，010-55550123";
            }
            return result;
        }
        public override void ConvertXML2PDF(object obj, System.Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (AreaName == "ProjectFJXF")
            {
                // Passes a null first argument and "FJ" last; without a public nine-string
                // overload, the base conversion runs.
                var method = tp.GetMethod("ConvertXML2PDF", new System.Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (method != null)
                {
                    method.Invoke(obj, new object[] { null, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "FJ" });
                }
                else
                {
                    base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                }
            }
            else
            {
                // Other areas get the base default for ExtFile, since it is not forwarded.
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
        }
    }
}
