/*
 * Chooses how a bid document is turned into a PDF from the area name. Three listed areas look up a
 * method named ConvertXML2PDF_AnHui on the supplied type through reflection and invoke it on obj,
 * falling back to the inherited conversion when no such method exists. One other area goes to the
 * inherited conversion under a fixed area key, and every remaining area goes to it unchanged.
 */
using System;
using Alvorio.ZTB.QingBiao.Common;
using System.Windows.Forms;

namespace Alvorio.ZTB.QingBiao.DQImplementation._221
{
    [AreaIdent("221", "", "", "2", "", "")]
    class AnHuiGL221Imp : QDCommon
    {
        /// <summary>
        /// 电子标书文档转换成PDF时，对生成PDF文件报异常的采用图片方式转换，解决报异常的问题
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="tp"></param>
        /// <param name="XMLPath">电子标书路径</param>
        /// <param name="SMPDFFile">扫描盾签章文件路径</param>
        /// <param name="CoverPDFFile">茧皮pdf路径</param>
        /// <param name="OutPDF">输出的pdf路径</param>
        /// <param name="XMType">类型</param>
        /// <param name="BiaoDuanType">标段类型</param>
        /// <param name="AreaName">标段名称</param>
        /// <param name="ExtFile">额外打印文档</param>
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (AreaName == "德州" || AreaName == "滨州" || AreaName == "泰安")
            {
                // GetMethod with a type array finds only a public method whose parameters are
                // exactly nine strings; any other signature gives null and the fallback below.
                System.Reflection.MethodInfo method = tp.GetMethod("ConvertXML2PDF_AnHui", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (method != null)
                {
                    // Arguments follow that nine-string signature: a fixed leading value, the
                    // caller's paths and types, the area name, and the area code 221 from this
                    // class's attribute; ExtFile is not passed on.
                    method.Invoke(obj, new object[] {"正兴", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "221" });
                }
                else
                {
                    base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                }
            }
            else if (AreaName == "枣庄")
            {
                // The area name is replaced by AnHuiZJ221, so the inherited conversion works under
                // that key instead of the caller's area.
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "AnHuiZJ221", null);
            }
            else
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
        }




        
    }
}
