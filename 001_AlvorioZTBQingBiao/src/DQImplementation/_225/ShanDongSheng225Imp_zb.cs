/*
 * Accepts an imported bid archive only if it carries a value matching one listed for the project's
 * area. The archive is unzipped and its .bqi file is loaded. The sys_info root's mac attribute
 * must hold a marker, and its second ';'-separated part is passed through the native StringSet.
 * The resulting string must then contain one of the values listed for the area in an embedded XML
 * resource. Each rejection is logged and returns a message, and an empty string means the check
 * passed.
 */
using System;
using System.IO;

using Alvorio.ZTB.QingBiao.Common;

using System.Xml;
using System.Runtime.InteropServices;

namespace Alvorio.ZTB.QingBiao.DQImplementation._225
{
    [AreaIdent("225", "", "DQZiBo", "1", "", "")]
    class ShanDongSheng225Imp_zb : QDCommon
    {
        private ZipFile ZipFile = new ZipFile();
        /// <summary>
        /// Native export from StringCal.Dll; the pointer it returns is read as an ANSI string by
        /// Marshal.PtrToStringAnsi below.
        /// </summary>
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(string content);
        /// <summary>
        /// 导入电子标书时对数据文件的一些检查
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string unzippath = AlvoRioQD.context.TemplatePath + @"\ImportCheckFile";
            DirectoryOpi.TruncateDirPath(unzippath);

            ZipFile.UnZipFile(XMLPath, unzippath, "");

            try
            {
                DirectoryInfo root = new DirectoryInfo(unzippath);
                // The last listed .bqi file wins; with none, XMLPath keeps the archive path for
                // the check below.
                foreach (FileInfo f in root.GetFiles("*.bqi"))
                {
                    XMLPath = f.FullName;
                }
            }
            catch
            {
                return "文件错误！";
            }
            if (!FileOpi.Exists(XMLPath) || !XMLPath.ToLower().EndsWith(".bqi"))
            {
                return "文件错误！";
            }
            XmlDocument doc;

            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(XMLPath);
            string infotemp="";
            try
            {
                // A missing sys_info root or mac attribute throws into the outer catch and yields
                // the CA message.
                infotemp = doc.SelectSingleNode(@"sys_info").Attributes["mac"].Value;
                if (!string.IsNullOrEmpty(infotemp))
                {
                    if (infotemp.Contains("CZBTA3003;"))
                    {
                // Example: mac 'CZBTA3003;ABC;DEF' gives 'ABC'; a value ending right after the
                // marker gives an empty part and the else branch below.
                infotemp = infotemp.Split(';')[1];
                        if (!string.IsNullOrEmpty(infotemp))
                        {
                        string btempmac = Marshal.PtrToStringAnsi(StringSet(infotemp));
                        bool berror = false;
                        XmlDocument xmldocent = new XmlDocument();
                        xmldocent.LoadXml(Alvorio.ZTB.QingBiao.Properties.Resources.开放接口授权码);
                        // The area name goes straight into the XPath; if no AuthList matches, the
                        // foreach below throws and the outer catch returns the CA message.
                        XmlNode xmlnodeqlocations = xmldocent.SelectSingleNode(@"/locations/AuthList[@areaname='" + AlvoRioQD.GetProjectInfor().AreaName + "']");
                        string xmlservervalue = "";
                        // Values are joined with commas, the trailing comma is trimmed, and the
                        // result is split again, so values A and B become 'A,B' and then A, B.
                        foreach (XmlNode xmlnoet in xmlnodeqlocations.ChildNodes)
                        {
                            xmlservervalue += xmlnoet.Attributes["value"].Value + ",";
                        }
                        if (xmlservervalue.EndsWith(","))
                        {
                            xmlservervalue = xmlservervalue.TrimEnd(',');
                        }
                        foreach (string strservervalue in xmlservervalue.Split(','))
                        {
                            // berror becomes true when any listed value occurs in the transformed
                            // string; if it stays false, the file is rejected.
                            if (btempmac.Contains(strservervalue))
                            {
                                berror = true;
                            }
                        }
                        if (!berror)
                        {
                            Golobal.Log.Error("电脑物理地址：" + btempmac);
                            return "非此区域生成的电子标书,请联系招标方!";
                        }
                        }
                        else
                        {
                            Golobal.Log.Error("招标文件物理地址值为空请联系该项目的技术支持人员");
                            return "非此区域生成的电子标书,请联系招标方!";
                        }
                    }
                    else
                    {
                        Golobal.Log.Error("技术支持没有选择招标文件签章验证方式(2)请联系该项目的技术支持人员" + infotemp);
                        return "非此区域生成的电子标书,请联系招标方!";
                    }
                }
                else
                {
                    Golobal.Log.Error("招标文件物理地址获取失败");
                    return "非此区域生成的电子标书,请联系招标方!";
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("招标文件物理地址获取失败", ex);
                return "投标人信息验证失败！请使用企业CA登录并联系相关工作人员。";
            }
            return "";
        }
    }
}
