/*
 * Import check for area 248. It resolves the file through ComFunction.GetEconTBFile and reads the
 * version attribute of the first MUDDLEObject element. It accepts the file only when that value
 * equals context.QDVersion, returning "" on success or the version-mismatch message.
 */
using System;
using System.Xml;

using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._248
{
    [AreaIdent("248", "", "", "", "", "")]
    class HeBeiFJ248Imp : QDCommon
    {

        /// <summary>
        /// 工程量清单校验
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            XMLPath = ComFunction.GetEconTBFile(XMLPath);
            string sVersion = "";
            try
            {
                XmlDocument doc = new XmlDocument();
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
                // The match is exact and case-sensitive. A missing attribute yields null from
                // GetAttribute, which differs from any non-null QDVersion.
                if (sVersion != context.QDVersion)
                {
                    return "工程量清单的版本与相应地区模板不符！";
                }
            }
            catch
            {
                // Any failure to open or parse the file is reported as a version mismatch instead
                // of being thrown.
                return "工程量清单的版本与相应地区模板不符！";
            }
            return "";
        }
    }
}
