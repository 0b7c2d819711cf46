/*
 * Area 269 PDF export and import checking. ConvertXML2PDF prefers a ten-string ExportPdfFile
 * overload by reflection and otherwise falls back to a five-argument call. QDImportCheck reads
 * appConfig and version from the MUDDLEObject element. It rejects a file whose appConfig names a
 * server domain without the value the check requires, then compares the version with
 * context.QDVersion.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace Alvorio.ZTB.QingBiao.DQImplementation._269
{
    [AreaIdent("269", "", "", "", "", "")]
    class HeNanFJ21Imp : QDCommon
    {
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName,string[] ExtFile = null)
        {
                // The tenth argument is always an empty string.
                MethodInfo mf = tp.GetMethod("ExportPdfFile", new Type[] {typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
                if (mf != null)
                {
                    // ExtFile defaults to null; with no ExtFile an empty string is passed in its place.
                    mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile != null ? ExtFile[0] : "", "" });
                    return;
                }
                // Lookup by name alone throws AmbiguousMatchException if tp has several
                // ExportPdfFile overloads.
                mf = tp.GetMethod("ExportPdfFile");
                mf.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
        }
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            XMLPath = ComFunction.GetEconTBFile(XMLPath);

            string sVersion = "";
            string sAppConfig = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlReader reader = XmlReader.Create(XMLPath);
                // There is no break here, so the whole file is read and a later MUDDLEObject
                // overwrites both values. If that later element lacks an attribute, the value
                // becomes null.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("MUDDLEObject"))
                    {
                        sAppConfig = reader.GetAttribute("appConfig");
                    }
                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("MUDDLEObject"))
                    {
                        sVersion = reader.GetAttribute("version");
                    }
                }
                reader.Close();
                // A file without appConfig skips the domain rules and is judged on version alone.
                if (sAppConfig != null)
                {
                    // This looks for the literal five characters "&#10;", not a newline. Its
                    // trailing ';' also takes part in the split below.
                    if (sAppConfig.Contains("&#10;"))
                    {
                        // The CDATA marker is stripped and only the text before the first ';' is
                        // searched for the server domain phrase.
                        if (sAppConfig.Replace("<![CDATA[", "").Split(';')[0].Contains("服务器域名"))
                        {
                            try
                            {
                                // The file is rejected when the text after the first ';' is empty.
                                // For example, "phrase x&#10;" splits into "phrase x&#10" and "",
                                // so it is rejected, while "phrase x&#10;y" gives "y" and passes.
                                if (string.IsNullOrEmpty(sAppConfig.Split(';')[1]))
                                {
                                    return "文化为电子投标书不支持工程量清单跨服务器下载!";
                                }
                            }
                            catch
                            {
                                return "文化为电子投标书不支持工程量清单跨服务器下载!";
                            }
                        }
                    }
                    else if (sAppConfig.Replace("<![CDATA[", "").Contains("服务器域名"))
                    {
                        return "文化为电子投标书不支持工程量清单跨服务器下载!";
                    }
                }
                // The comparison is exact and case-sensitive. It is made only after the appConfig
                // rules have passed.
                if (sVersion != context.QDVersion)
                {
                    return "工程量清单的版本与相应地区模板不符！";
                }
            }
            catch
            {
                // Read or parse failures, and errors raised while testing appConfig, all return
                // the version-mismatch message.
                return "工程量清单的版本与相应地区模板不符！";
            }
            return "";
        }
    }
}
