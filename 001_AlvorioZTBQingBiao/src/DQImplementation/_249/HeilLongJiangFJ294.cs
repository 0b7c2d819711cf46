/*
 * Area 249 overrides for PDF export and import checking. ConvertXML2PDF swaps one template area
 * name for another and then delegates to the base, passing ExtFile on unchanged. QDImportCheck
 * resolves the file through ComFunction.GetEconTBFile and reads the version attribute of the first
 * MUDDLEObject element. The file passes only when that value equals context.QDVersion.
 */
using System;
using System.IO;
using Alvorio.ZTB.QingBiao.Common ;
using System.Security.Cryptography;
using System.Xml;
using System.Windows.Forms;


namespace Alvorio.ZTB.QingBiao.DQImplementation._249
{
        [AreaIdent("249", "", "", "1", "", "")]
        class HeilLongJiangFJ294 : QDCommon
        {
            public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile,
			string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName , string[] ExtFile = null)
            {
				// Only this exact, case-sensitive name is replaced; every other area name reaches
				// the base unchanged.
				if(AreaName == "SHLUDUNZBTemplate")
				{
					AreaName = "LONGZHNEWQDHELP";
				}
				base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile);
                
            }

        /// <summary>
        /// 工程量清单校验
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <returns></returns>
            public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
            {
                //导入校验
                XMLPath = ComFunction.GetEconTBFile(XMLPath);

                string sVersion = "";
                try
                {
                    XmlDocument doc = new XmlDocument();
                    // The reader stops at the first MUDDLEObject element. A file without one
                    // leaves sVersion empty, so it passes only if QDVersion is empty too.
                    XmlReader reader = XmlReader.Create(XMLPath);
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("MUDDLEObject"))
                        {
                            sVersion = reader.GetAttribute("version");
                            break;
                        }
                    }
                    reader.Close();
                    if (sVersion != context.QDVersion)
                    {
                        return "工程量清单的版本与相应地区模板不符！";
                    }
                }
                catch
                {
                    // Errors opening or reading the file become the mismatch message rather than
                    // an exception.
                    return "工程量清单的版本与相应地区模板不符！";
                }
                return "";
            }
        }
    
}
