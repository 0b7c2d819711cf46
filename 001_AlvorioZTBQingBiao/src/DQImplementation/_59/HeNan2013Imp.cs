/*
 * Handles area code 59. It hands PDF conversion on by reflection to a ten-string overload when one
 * exists. Before import it checks that the file's list version matches the current context. The
 * version comes from the QD_VER attribute of the first BiaoSong element. A mismatch and any read
 * error give the same error message, while a match returns an empty string.
 */
using System;
using System.IO;
using System.Xml;
using Alvorio.ZTB.QingBiao.Common;
using System.Reflection;

namespace Alvorio.ZTB.QingBiao.DQImplementation._59
{
    [AreaIdent("59", "", "", "", "", "")]
    class HeNan2013Imp : QDCommon
    {
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Ten string parameters; when found, the ninth argument is the first ExtFile entry and
            // the tenth is always empty, so a non-null ExtFile must hold at least one entry.
            MethodInfo mi = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            if (mi != null)
            {
                // ExtFile defaults to null; with no ExtFile an empty string is passed in its place.
                mi.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile != null ? ExtFile[0] : "", "" });
                return;
            }
            // The fallback looks the method up by name alone and calls it with five arguments.
            mi = tp.GetMethod("ConvertXML2PDF");
            mi.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
        }

        /// <summary>
        /// 导入之前对数据真实性进行验证
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            XMLPath = ComFunction.GetEconTBFile(XMLPath);

            string version = "";

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                XmlReader reader = XmlReader.Create(XMLPath);
                // Stops at the first BiaoSong; if there is none, version stays empty and is
                // compared as an empty string.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "BiaoSong")
                    {
                        version = reader.GetAttribute("QD_VER");
                        break;
                    }
                }
                reader.Close();

                // This is an exact, ordinal string comparison; for example, QD_VER "2013" against
                // a context version "2013.1" is rejected.
                if (version != context.QDVersion)
                {
                    return "XML文件错误，请检查数据文件是否正确！";
                }
            }
            catch
            {
                return "XML文件错误，请检查数据文件是否正确！";
            }


            return "";
        }
    }
}
