/*
 * Checks an area 234 bill of quantities against the tender's own bill by comparing the version
 * attribute on the first MUDDLEObject element of each. Both paths are resolved through
 * ComFunction.GetEconTBFile using the economic type in context.QDType. When no tender path is
 * passed, it is built from the tender folder named by AlvoRioQD.infor.UseZBFileGuid. That folder's
 * config.xml supplies the file name in the TemplateType attribute. GetOrgEconZBFile separately
 * returns a readable path for the saved qd.xml, decompressing a zlib file into a temp copy first.
 */
using System;
using System.Xml;
using Alvorio.ZTB.QingBiao.Common;
using DelSole.DotZLibCompressor;
using System.IO;
using System.Runtime.InteropServices;

namespace Alvorio.ZTB.QingBiao.DQImplementation._234
{
    /// <summary>
    /// 湖北地区的实现类
    /// </summary>
    [AreaIdent("234", "", "", "", "", "")]
    class HuBeiSheng234XmlImp : QDCommon
    {
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(string content);

        #region override methods

        /// <summary>
        /// 工程量清单检查
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string sXMLVersion = "";
            string sZBQDVersion = "";
            string message = "";
            // QDType must hold an integer string, since Convert.ToInt32 runs outside any try and a
            // bad value throws to the caller.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);
            try
            {
                XmlReader reader = XmlReader.Create(XMLPath);
                // Stops at the first MUDDLEObject element; with none, the version stays empty.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("MUDDLEObject"))
                    {
                        sXMLVersion = reader.GetAttribute("version");
                        break;
                    }
                }
                reader.Close();
            }
            catch
            {
                return "工程量清单的版本与相应地区模板不符！";
            }
            if (string.IsNullOrEmpty(ZBQDPath))
            {
                string guid = "";
                // This read is not inside a try, so a missing or malformed config.xml throws to
                // the caller instead of returning a message.
                XmlReader reader1 = XmlReader.Create(context.TemplateSavaPath + @"\qd\" + AlvoRioQD.infor.UseZBFileGuid + @"\config.xml");
                while (reader1.Read())
                {
                    // Only the TemplateVersionInfo element whose TemplateName is the tender-file
                    // name and which has a TemplateType is used. If none matches, guid stays empty
                    // and the path ends in the qd folder itself.
                    if (reader1.NodeType == XmlNodeType.Element && reader1.Name == "TemplateVersionInfo" && reader1["TemplateName"] == "招标文件" && reader1["TemplateType"] != null)
                    {
                        guid = reader1["TemplateType"].ToString();
                        break;
                    }
                }
                reader1.Close();
                ZBQDPath = context.TemplateSavaPath + @"\qd\" + AlvoRioQD.infor.UseZBFileGuid + @"\qd\" + guid;
                if (string.IsNullOrEmpty(ZBQDPath))
                {
                    ZBQDPath = context.TemplateTmpPath + @"\qd.xml";
                }
               
            }
            ZBQDPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), ZBQDPath);
            try
            {
                XmlReader reader = XmlReader.Create(ZBQDPath);
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("MUDDLEObject"))
                    {
                        sZBQDVersion = reader.GetAttribute("version");
                        break;
                    }
                }
                reader.Close();
            }
            catch
            {
                return "工程量清单的版本与相应地区模板不符！";
            }
            // The comparison is exact and case-sensitive. Two files that both lack a MUDDLEObject
            // element both leave "" and pass.
            if (!sZBQDVersion.Equals(sXMLVersion))
            {
                message = "所加载的工程量清单文档与模板不属于同一格式，请确定此工程量清单文档是否为本地区格式所编制!";
            }
            return message;
        }

        /// <summary>
        /// A tmpzb.xml left from an earlier call is returned as-is, without comparing it to the
        /// current qd.xml.
        /// </summary>
        public virtual string GetOrgEconZBFile()
        {
            string rawPath = context.TemplateSavaPath + @"\qd.xml";
            string tempPath = context.TemplateTmpPath + @"\tmpzb.xml";

            if (System.IO.File.Exists(tempPath))
            {
                return tempPath;
            }

            // If decompression throws, the error is swallowed and the raw qd.xml path is returned.
            // rawPath switches to the temp copy only when Decompress finishes.
            if (ComFunction.IsZlibFile(rawPath))
            {
                try
                {
                    DotZLib.Decompress(rawPath, tempPath);
                    rawPath = tempPath;
                }
                catch
                { }
            }

            return rawPath;
        }
   
        #endregion
    }
}
