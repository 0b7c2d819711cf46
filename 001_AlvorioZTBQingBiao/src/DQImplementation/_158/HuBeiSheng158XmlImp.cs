/*
 * Checks for area 158 that an import file and its tender file carry the same list version, read
 * from the ConfigVersion attribute of the first ConfigInfo element in each. With no tender path
 * given, the path comes from the manifest.xml entry whose role is zbcsb, or falls back to ZBQD.xml
 * in the temporary folder. An empty result means the check passed; any other result is the message
 * to show. GetOrgEconZBFile returns a decompressed copy of the saved tender file, creating it once
 * and reusing it afterwards.
 */
using DelSole.DotZLibCompressor;
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using Alvorio.ZTB.QingBiao.Properties;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._158
{
    /// <summary>
    /// 地方特殊实现
    /// ///AreaName==""，不能取到地市、区县信息
    /// AreaName=="1",只能取到地市信息
    /// AreaName类似"DQXuancheng"，地市（前面DQ是双引用，后面的是区县缩写    /// </summary>
    [AreaIdent("158", "", "", "", "", "")]
    class HuBeiSheng158XmlImp : QDCommon
    {
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(string content);

        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string XMLEconVersion = string.Empty;
            string QDEconVersion = string.Empty;
            string result = "";
            XMLPath = ComFunction.GetEconTBFile((EconType)Convert.ToInt32(context.QDType), XMLPath);
            //先取导入文件的清单版本号
            try
            {
                XmlReader reader = XmlReader.Create(XMLPath);

                while (reader.Read())
                {
                    if ((reader.NodeType == XmlNodeType.Element) && (reader.Name.Equals("ConfigInfo")))
                    {
                        XMLEconVersion = reader.GetAttribute("ConfigVersion");
                        // Only the first ConfigInfo element counts; a file without one keeps the
                        // version empty.
                        break;
                    }
                }
                reader.Close();
            }
            catch
            {
                // Any failure while opening or reading the import file, including a missing file,
                // returns this message.
                return "导入文件存在语法错误！" ;
            }
            //取导入文件对应业务类型的招标文件
            if (string.IsNullOrEmpty(ZBQDPath))
            {
                string filename = "";
                // This manifest read sits outside any try, so a missing or malformed manifest
                // throws to the caller instead of returning a message.
                XmlReader reader1 = XmlReader.Create(context.TemplateSavaPath + "\\" + AlvoRioQD.infor.UseZBFileGuid + "\\manifest.xml"); //读取招标文件清单
                while (reader1.Read())
                {
                    if ((reader1.NodeType == XmlNodeType.Element) && (reader1.Name == "file") &&
                            (reader1["role"] == "zbcsb"))
                    {
                        if (reader1["href"] != null)
                        {
                            filename = reader1["href"].ToString();
                            break;
                        }
                    }
                }
                reader1.Close();
                // When no entry matched, filename is empty and this yields the folder path plus a
                // backslash, which the fallback below replaces.
                ZBQDPath = context.TemplateSavaPath + "\\" + AlvoRioQD.infor.UseZBFileGuid + "\\" + filename;

                if (string.IsNullOrEmpty(filename))
                {
                    ZBQDPath = context.TemplateTmpPath + "\\ZBQD.xml";
                }
            }
            ZBQDPath = ComFunction.GetEconTBFile((EconType)Convert.ToInt32(context.QDType), ZBQDPath);
            //再取招标文件的清单版本号
            XmlReader reader2;
            try
            {
                reader2 = XmlReader.Create(ZBQDPath);

                while (reader2.Read())
                {
                    if ((reader2.NodeType == XmlNodeType.Element) && (reader2.Name.Equals("ConfigInfo")))
                    {
                        QDEconVersion = reader2.GetAttribute("ConfigVersion");
                        break;
                    }
                }
                reader2.Close();
            }
            catch
            {
                // The tender file's failures return the same text as the import file's, so the
                // caller cannot tell which file failed.
                return "导入文件存在语法错误！";
            }

            // A missing attribute gives null. Null on either side produces the mismatch message
            // unless both are null; when both versions are empty, the check passes.
            if (!string.Equals(QDEconVersion, XMLEconVersion))
            {
                result = "导入文件与招标文件的清单版本不一致，请核查！";
                return result;
            }

            return result;
        }

        public virtual string GetOrgEconZBFile()
        {
            string ZBQDOrg = context.TemplateSavaPath + "\\ZBQD.xml";
            string ZBQDOrgEx = context.TemplateTmpPath + "\\ZBQDOrgEx.xml";
            // An existing ZBQDOrgEx.xml is returned as is, without comparing it to the saved
            // ZBQD.xml, so one decompression serves all later calls.
            if (File.Exists(ZBQDOrgEx))
            {
                return ZBQDOrgEx;
            }
            //判断是否是zlib格式，如果是解压缩；如果不是则不解压缩返回
            if (ComFunction.IsZlibFile(ZBQDOrg))
            {
                try
                {
                    // If decompression throws, the error is swallowed and the original compressed
                    // path is returned; a file that is not zlib is also returned unchanged.
                    DotZLib.Decompress(ZBQDOrg, ZBQDOrgEx);
                    ZBQDOrg = ZBQDOrgEx;
                }
                catch { }
            }
            return ZBQDOrg;
        }
    }
}
