/*
 * Accepts an import only when ComFunction.IsZlibFile recognises it, and forwards PDF conversion
 * with an optional extra file to a ConvertXML2PDF found by reflection. It also builds the
 * file-selection filter for one SoftDQInfo value: the filter method reads the cover name from the
 * chosen tender's TBFileBiaoDuan.xml and picks a pattern from that name and XMType. Every other
 * case returns QDCommon's result.
 */
using System;
using System.Linq;
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;

namespace Alvorio.ZTB.QingBiao.DQImplementation._0
{
    [AreaIdent("0", "", "", "2", "", "")]
    class BZGL : QDCommon
    {
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            if (!ComFunction.IsZlibFile(XMLPath))
            {
                return "不是有效的导入文件";
            }
            else
            {
                return "";
            }
        }

        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile,
        string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // When ExtFile is set, it must hold at least one element, because ExtFile[0] is passed
            // without a length check; an empty array throws IndexOutOfRangeException.
            if (ExtFile == null)
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
            else
            {
                System.Reflection.MethodInfo mi = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (mi != null)
                {
                    mi.Invoke(obj, new object[] { "1", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile[0], "" });
                }
                else
                {
                    // This name-only lookup needs exactly one public ConvertXML2PDF on tp, since
                    // GetMethod throws AmbiguousMatchException when several methods share the
                    // name. The fallback call passes only the first five arguments.
                    mi = tp.GetMethod("ConvertXML2PDF");
                    mi.Invoke(obj, new object[] { "1", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
                }
            }
        }

        /// <summary>
        /// 专用BZGL模板筛选条件处理
        /// </summary>
        public override string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "")
        {
            // Custom handling happens only for this SoftDQInfo value, and only when no ZBQDPath is
            // given and the tender folder holds XMLQD\TBFileBiaoDuan.xml. Otherwise the base
            // filter is returned.
            if (context.SoftDQInfo == "PUTIANANHUI")
            {
                string cover = "";
                if (string.IsNullOrEmpty(ZBQDPath))
                {
                    if (FileOpi.Exists(context.TemplateSavaPath + "\\" + AlvoRioQD.infor.UseZBFileGuid + @"\XMLQD\" + "TBFileBiaoDuan.xml"))
                    {
                        System.Xml.XmlReader Reader = System.Xml.XmlReader.Create(context.TemplateSavaPath + "\\" + AlvoRioQD.infor.UseZBFileGuid + @"\XMLQD\" + "TBFileBiaoDuan.xml");
                        while (Reader.Read())
                        {
                            // Takes the CoverPDF attribute of the first BiaoDuanXinXiZhuanJie
                            // element whose type is "affix". When none matches, cover stays empty
                            // and neither cover-based pattern below applies.
                            if (Reader.NodeType == System.Xml.XmlNodeType.Element && Reader.Name == "BiaoDuanXinXiZhuanJie")
                            {
                                if (Reader["type"] == "affix" && Reader["CoverPDF"] != null)
                                {
                                    cover = Reader["CoverPDF"].ToString();
                                    break;
                                }
                            }

                        }
                        Reader.Close();
                        ZBQDPath = context.TemplateSavaPath + "\\" + AlvoRioQD.infor.UseZBFileGuid + "\\" + cover;
                    }
                    else
                    {
                        return base.GetEconTBFileFilter(EconTBFileFilter, XMType, ZBQDPath);
                    }
                }
                else
                {
                    return base.GetEconTBFileFilter(EconTBFileFilter, XMType, ZBQDPath);
                }
                var EconTBFileFilterL = ComFunction.GetQDFilter();
                // When IsCtrChooseFile is set, the incoming filter is returned unchanged, even
                // though the cover has already been read.
                if (AlvoRioQD.context.IsCtrChooseFile)
                {
                    return EconTBFileFilter;
                }
                if (XMType == "1")
                {
                    // The cover is lowercased before matching, so "Bid-SBHB.pdf" selects the
                    // three-part pattern. For XMType "1" with neither marker, the
                    // ComFunction.GetQDFilter result is kept.
                    if (cover.ToLower().Contains("-sbhb"))
                    {
                        EconTBFileFilterL = "*-扫描件.pdf;*-sbhb_1;*-sbhb_2";
                    }
                    else if (cover.ToLower().Contains("-dzhb"))
                    {
                        EconTBFileFilterL = "*-dzhb*_1;*-dzhb*_2";
                    }
                }
                else if (XMType == "2")
                {
                    EconTBFileFilterL = "*-扫描件.pdf";
                }
                else
                {
                    EconTBFileFilterL = EconTBFileFilter;
                }
                return EconTBFileFilterL;
            }
            else
            {
                return base.GetEconTBFileFilter(EconTBFileFilter, XMType, ZBQDPath);
            }
        }
    }
}
