/*
 * Chooses how area 147 generates PDFs from the AreaName passed in: four single-character names try
 * a nine-argument CreatePDF2 on the supplied object through reflection, and every other name goes
 * to the QDCommon base conversion.
 */
using DelSole.DotZLibCompressor;
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using System;
using System.Data.Common;
using System.Reflection;

namespace Alvorio.ZTB.QingBiao.DQImplementation._147
{
    /// <summary>
    /// 地方特殊实现
    /// ///AreaName==""，不能取到地市、区县信息
    /// AreaName=="1",只能取到地市信息
    /// AreaName类似"DQXuancheng"，地市（前面DQ是双引用，后面的是区县缩写    /// </summary>
    [AreaIdent("147", "", "", "1", "", "")]
    class AnHuiFJZlibImp : QDCommon
    {
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (AreaName == "京" || AreaName == "重" || AreaName == "闽" || AreaName == "云")
            {
                // The lookup needs an exact match of nine string parameters; a type without that
                // overload gives null here rather than throwing.
                MethodInfo mi_CreatePDF2 = tp.GetMethod("CreatePDF2", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });

                if (mi_CreatePDF2 != null)
                {
                    // The PDFWriter path comes from ComFunction rather than the caller, and the
                    // last argument names the error report file.
                    mi_CreatePDF2.Invoke(obj, new object[] { ComFunction.GetPDFWriterPath(), XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "exe_错误报告.txt" });
                }
                else
                {
                    base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                }
                return;
            }
            if (AreaName == "陕")
            {
                // The literal "陕" equals AreaName in this branch, so it behaves like the final
                // base call.
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "陕");
                return;
            }
            else
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);

            }
        }
    }
}
