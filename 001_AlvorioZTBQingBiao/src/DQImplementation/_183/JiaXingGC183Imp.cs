/*
 * Validates an imported list file for area 183 and reports the first mismatch as a message. It
 * loads the file resolved by ComFunction.GetEconTBFile as a document and requires at least one
 * item code in the bill section. It then streams the same file to read the version and project
 * type from WJXX and the platform text from BidCutInfo. An empty return means the file passed.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.IO;
using System.Xml;

using Microsoft.Win32;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._183
{
    /// <summary>
    /// 183项目解析
    /// </summary>
    [AreaIdent("183", "", "DQJiaXing", "1", "", "")]
    class JiaXingGC183Imp : QDCommon
    {
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(String content);
        /// <summary>
        /// Checks run in this order: project type, then list version against context.QDVersion,
        /// then the publisher text.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string error = "";
            string qdVer = "", fileFromVer = "";
            string projectType = "";

            XMLPath = ComFunction.GetEconTBFile(XMLPath);

            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(XMLPath);
            XmlReader xmlReader = XmlReader.Create(XMLPath);
            while (xmlReader.Read())
            {
                // This is evaluated on every read but against the loaded document. When no item
                // code exists, the exception leaves the method uncaught, because the try starts
                // below it.
                if (doc.SelectNodes("Root/分部分项工程量清单项目/项目编码").Count == 0)
                {
                    throw new Exception("系统检测到分部分项清单未报价信息，请检查！");
                }
                try
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "WJXX")
                        {
                            qdVer = xmlReader.GetAttribute("BB");
                            projectType = xmlReader.GetAttribute("ZBLX");
                        }
                        if (xmlReader.Name == "BidCutInfo")
                        {
                            fileFromVer = xmlReader.GetAttribute("PlatVerNo");
                            // Reading stops at BidCutInfo. A WJXX element placed after it is never
                            // seen, so projectType stays empty and the type check rejects the
                            // file.
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure while reading attributes resets both versions, which then fails
                    // the version comparison.
                    qdVer = "";
                    fileFromVer = "";
                }
            }
            xmlReader.Close();
            // Only type "1" is accepted. In the message, "2" is named as budget and any other
            // value, including empty, as tender.
            if (projectType != "1")
            {
                string bszg = "投标";
                if (projectType == "2")
                {
                    bszg = "预算";
                }
                return "导入失败，项目类型为" + bszg + ",与当前项目类型不符";
            }
            if (context.QDVersion != qdVer)
            {
                return "清单版本不匹配，要求版本：" + context.QDVersion + "所导入版本：" + qdVer;
            }
            // The platform text must contain a fixed publisher name, or the file is reported as an
            // illegal list.
            if (!fileFromVer.ToString().Contains("福建省卓亚软件技术有限公司"))
            {
                return "非法清单";
            }
            return error;
        }
    }
}
