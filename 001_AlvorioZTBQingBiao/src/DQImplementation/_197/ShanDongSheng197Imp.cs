/*
 * Import checks and PDF rendering for the area 197 variants, each picked by the third AreaIdent
 * argument from BankProJectType. ShanDongSheng197Imp and ShanDongSheng197Imp_RZ both expect a zip
 * package: they prepare a fixed folder under the template path, unzip into it and take a top-level
 * XML as the list. The first class matches a code carried in an FBKHLX attribute against the
 * area's codes. The _RZ class compares the section type in the package with the one in the
 * decrypted tender list. Given extra files, their ConvertXML2PDF calls a ConvertQDPDF found by
 * reflection, while the DQZhiBo class goes through ZtbQingBiaoProxy.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.IO;
using System.Xml;

using Microsoft.Win32;
using System.Windows.Forms;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._197
{
    /// <summary>
    /// 淄博地区
    /// </summary>
    [AreaIdent("197", "", Alvorio.ZTB.QingBiao.DQImplementation._197.BankProJectType.DQZiBo, "1", "", "")]
    class ShanDongSheng197Imp : QDCommon
    {
        /// <summary>
        /// Created once per instance in the constructor and used by each import check to extract
        /// the package.
        /// </summary>
        ZipFile ZipFile;
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(String content);

        public ShanDongSheng197Imp()
        {
            ZipFile = new ZipFile();
        }

        /// <summary>
        /// Returns an empty string when the package is accepted. Errors while reading the list are
        /// logged and returned as a message. Failures before that, in file access or unzipping,
        /// reach the caller.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {            
            // Fixed extraction folder under the template path, reused for every import.
            string UnZipFile = AlvoRioQD.context.TemplatePath + "QIngBioadao\\";
            // The caller's ZBQDPath is replaced by the decrypted tender list path from the
            // context.
            ZBQDPath = context.ZBDecryptQDPath;
            //解压zip文件            
            Alvorio.ZTB.QingBiao.Common.DirectoryOpi.TruncateDirPath(UnZipFile, false);

            // Only the first two bytes are read. 80 and 75 are the ASCII letters 'P' and 'K' that
            // start a zip archive.
            FileStream fs = File.OpenRead(XMLPath);
            byte[] b = new byte[2];
            fs.Read(b, 0, 2);
            fs.Close();
            //文件前两个字节是80，75就是zip包
            if (b[0] == 80 && b[1] == 75)
            {
                ZipFile.UnZipFile(XMLPath, UnZipFile, "");
            }
            else
            {
                return "导入文件不是标准的贵州电子招投标系统清单文件包";
            }
            //遍历zip包最外层XML 作为清单文件
            DirectoryInfo theFolder = new DirectoryInfo(UnZipFile);
            // Each top-level XML overwrites XMLPath, so the last one returned by GetFiles is used.
            // If there is none, XMLPath still names the zip package.
            foreach (FileInfo fileInfo in theFolder.GetFiles("*.xml"))
            {
                XMLPath = fileInfo.FullName;
            }
            XmlReader xmlReader = null;
            XmlReaderSettings settings = new XmlReaderSettings();
            // Fragment conformance lets the reader accept content that has no single root element.
            settings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;
            try
            {
                xmlReader = XmlReader.Create(XMLPath, settings);
                // If RWSXFBQD is absent, the reader ends up at end of file, no attribute is
                // visited and the check passes with an empty string.
                xmlReader.ReadToFollowing("RWSXFBQD");
                while (xmlReader.MoveToNextAttribute())
                {
                    if (xmlReader.Name == "FBKHLX")
                    {
                        // The attribute value is run through the native StringSet, and the ANSI
                        // result is searched for the area codes.
                        string sqm = Marshal.PtrToStringAnsi(StringSet(xmlReader.Value == null ? "" : xmlReader.Value));

                        bool bok = false;

                        XmlDocument doc = new XmlDocument();

                        doc.LoadXml(Alvorio.ZTB.QingBiao.Properties.Resources.开放接口授权码);

                        // A missing province or area node leaves pronode null, and the method ends
                        // in the generic exception message.
                        XmlNode pronode = doc.SelectSingleNode("Root/省/" + AlvoRioQD.GetProjectInfor().AreaName);

                        string areaName = "";

                        foreach (XmlNode node in pronode.ChildNodes)
                        {
                            areaName += node.Attributes["code"].Value + ",";
                        }
                        if (areaName.EndsWith(","))
                        {
                            areaName = areaName.TrimEnd(',');
                        }
                        // Any area code found anywhere inside the decoded string counts as a
                        // match. For codes "A,B", either "A" or "B" is enough.
                        foreach (string code in areaName.Split(','))
                        {
                            if (sqm.Contains(code))
                            {
                                bok = true;
                            }

                        }

                        if (bok == false)
                        {
                            Golobal.Log.Error("授权码不匹配，授权码为：" + sqm);
                            return "文件授权码与企业授权码不匹配";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("发生异常，请检查文件路径和被操作文件是否正确", ex);
                return "发生异常，请检查文件路径和被操作文件是否正确";
            }
            finally
            {
                // The reader is null only when XmlReader.Create itself failed.
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
            }
            return "";
        }
        /// <summary>
        /// Without ExtFile the base conversion is used. With it, the first extra file goes to a
        /// ten-string ConvertQDPDF on the converter type.
        /// </summary>
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName,string[] ExtFile=null)
        {
            if (ExtFile == null)
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                return;
            }
            // The exact ten-string signature is looked up first. "0" leads the argument list and
            // the last slot is an empty string.
            var xml2pdf = tp.GetMethod("ConvertQDPDF",
                      new[] { typeof(string), typeof(string), 
                          typeof(string), typeof(string), typeof(string),
                          typeof(string), typeof(string), typeof(string),
                          typeof(string), typeof(string) });
            if (xml2pdf != null)
            {
                xml2pdf.Invoke(obj, new object[] { 
                        "0", 
                        XMLPath, SMPDFFile, 
                        CoverPDFFile, OutPDF, 
                        XMType, BiaoDuanType,
                        AreaName, ExtFile[0], "" });
                return;
            }
            // Fallback when no ten-string overload exists: ConvertQDPDF is fetched by name alone
            // and given only five arguments, so ExtFile is not passed on.
            xml2pdf = tp.GetMethod("ConvertQDPDF");
            xml2pdf.Invoke(obj, new[] 
            {   "0", XMLPath, SMPDFFile, 
               CoverPDFFile, 
               OutPDF });
        }
    }
    /// <summary>
    /// 东乾智博
    /// </summary>  
    [AreaIdent("197", "", Alvorio.ZTB.QingBiao.DQImplementation._197.BankProJectType.DQZhiBoNew, "1", "", "")]
    class ShanDongSheng197Imp_DQZhiBo : QDCommon
    {
        
        /// <summary>
        /// Ignores obj, tp and AreaName. The template folder is built from the startup path plus
        /// the area, XSD check area, project type and section type, and ZtbQingBiaoProxy does the
        /// conversion.
        /// </summary>
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            QingBiaoInfo inf = new ZtbQingBiaoProxy().ConvertQDPDF(
                         Application.StartupPath + "//..//..//PdfConvert//AreaXml//" + context.Area + "//" + context.XSDCheckArea + "//" + AlvoRioQD.infor.XMType + "//" + AlvoRioQD.infor.BiaoDuanType,
                         XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType,
                         context.XSDCheckArea, "0", "", 12000);
            // A non-empty ErrorInfo is logged and thrown, so the caller sees the failure as an
            // exception.
            if (!String.IsNullOrEmpty(inf.ErrorInfo))
            {
                Golobal.Log.Error(inf.ErrorInfo);
                throw new Exception(inf.ErrorInfo);
            }
        }
    }
    /// <summary>
    /// 日照
    /// </summary>  
    [AreaIdent("197", "", Alvorio.ZTB.QingBiao.DQImplementation._197.BankProJectType.DQRiZhao, "1", "", "")]
    class ShanDongSheng197Imp_RZ : QDCommon
    {
        /// <summary>
        /// Created once per instance in the constructor for the package extraction in
        /// QDImportCheck.
        /// </summary>
        ZipFile ZipFile;
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(String content);

        public ShanDongSheng197Imp_RZ()
        {
            ZipFile = new ZipFile();
        }

        /// <summary>
        /// Accepts the package unless its section type differs from the tender list's. Parse
        /// failures are logged and returned as messages. Unzipping and the first load of the
        /// extracted XML sit outside the try, so their failures reach the caller.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string UnZipFile = AlvoRioQD.context.TemplatePath + "QIngBioadao\\";
            ZBQDPath = context.ZBDecryptQDPath;
            // The extraction folder is passed to TruncateDirPath before unzipping, the same way as
            // in the import check of the first class.
            Alvorio.ZTB.QingBiao.Common.DirectoryOpi.TruncateDirPath(UnZipFile, false);

            FileStream fs = File.OpenRead(XMLPath);
            byte[] b = new byte[2];
            fs.Read(b, 0, 2);
            fs.Close();
            //文件前两个字节是80，75就是zip包
            if (b[0] == 80 && b[1] == 75)
            {
                ZipFile.UnZipFile(XMLPath, UnZipFile, "");
            }
            else
            {
                return "导入文件不是标准的贵州电子招投标系统清单文件包";
            }
            //遍历zip包最外层XML 作为清单文件
            DirectoryInfo theFolder = new DirectoryInfo(UnZipFile);
            foreach (FileInfo fileInfo in theFolder.GetFiles("*.xml"))
            {
                XMLPath = fileInfo.FullName;
            }
            // Loading here makes a malformed extracted list throw to the caller before any
            // comparison is made.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(XMLPath);
            try
            {
                string bdlx = "";
                string bdbh = "";
                string flag = "";

                XmlDocument doc1 = new XmlDocument();
                doc1.XmlResolver = null;
                // The tender list comes from context.ZBDecryptQDPath, set just above, not from the
                // caller's argument.
                doc1.Load(ZBQDPath);
                XmlNode node1 = doc1.SelectSingleNode("Root/XMXX");

                // GCBH holding the literal text "null" selects streaming of the first BDXX
                // element. Otherwise the XMXX node of the loaded tender list supplies the values.
                if (AlvoRioQD.GetProjectInfor().GCBH == "null")
                {
                    XmlReader xmlReader;
                    xmlReader = XmlReader.Create(ZBQDPath);
                    try
                    {
                        while (xmlReader.Read())
                        {
                            if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "BDXX")
                            {
                                bdlx = xmlReader.GetAttribute("ZBLX");
                                flag = xmlReader.GetAttribute("QDWJLX");
                                // Only the first BDXX element counts. If there is none, both bdlx
                                // and flag stay empty.
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Golobal.Log.Error("XML文件解析异常", ex);
                        return "XML文件解析异常";
                    }
                    finally
                    {
                        xmlReader.Close();
                    }
                }
                else
                {
                    // If the tender list has no XMXX node, node1 is null here, and the outer catch
                    // returns the generic message.
                    flag = node1.Attributes["QDWJLX"].Value;
                }
                XmlDocument doc2 = new XmlDocument();
                doc2.XmlResolver = null;

                // The comparison runs only for list file kinds "01" and "0". Any other QDWJLX
                // value, including empty, accepts the package without comparing.
                if (node1 != null || !string.IsNullOrEmpty(bdlx))
                {
                    if (flag == "01" || flag == "0")
                    {
                        // A type already read from BDXX is kept. Otherwise it comes from the
                        // tender list's XMXX node.
                        bdlx = !string.IsNullOrEmpty(bdlx) ? bdlx : node1.Attributes["ZBLX"].Value;
                        XmlReader xmlReader;
                        // The package side is read the same way as the tender side: BDXX when GCBH
                        // is "null", XMXX otherwise. A missing XMXX leaves bdbh empty.
                        if (AlvoRioQD.GetProjectInfor().GCBH == "null")
                        {
                            xmlReader = XmlReader.Create(XMLPath);
                            try
                            {
                                while (xmlReader.Read())
                                {
                                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "BDXX")
                                    {
                                        bdbh = xmlReader.GetAttribute("ZBLX");
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Golobal.Log.Error("XML文件解析异常", ex);
                                return "XML文件解析异常";
                            }
                            finally
                            {
                                xmlReader.Close();
                            }
                        }
                        else
                        {
                            doc2.Load(XMLPath);
                            XmlNode node2 = doc2.SelectSingleNode("Root/XMXX");
                            if (node2 != null)
                            {
                                bdbh = node2.Attributes["ZBLX"].Value;
                            }
                        }
                        // Compared as plain strings. Tender type "1" against package type "2" is
                        // rejected, and an empty package type fails unless the tender type is
                        // empty too.
                        if (bdlx != bdbh)
                        {
                            Golobal.Log.Info("标段类型为" + bdlx + ",文件中类型为" + bdbh);
                            return "文件中标段类型与该项目标段类型不一致，请检查！";
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("发生异常，请检查文件路径和被操作文件是否正确", ex);
                return "发生异常，请检查文件路径和被操作文件是否正确";
            }
            return "";
        }
        /// <summary>
        /// Same dispatch as the first class: base conversion without ExtFile, otherwise the
        /// ten-string ConvertQDPDF with ExtFile[0], otherwise a five-argument call.
        /// </summary>
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (ExtFile == null)
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                return;
            }

            var xml2pdf = tp.GetMethod("ConvertQDPDF",
                      new[] { typeof(string), typeof(string), 
                          typeof(string), typeof(string), typeof(string),
                          typeof(string), typeof(string), typeof(string),
                          typeof(string), typeof(string) });
            if (xml2pdf != null)
            {
                xml2pdf.Invoke(obj, new object[] { 
                        "0", 
                        XMLPath, SMPDFFile, 
                        CoverPDFFile, OutPDF, 
                        XMType, BiaoDuanType,
                        AreaName, ExtFile[0], "" });
                return;
            }
            // Reached only when the ten-string overload is missing, and ExtFile is dropped.
            xml2pdf = tp.GetMethod("ConvertQDPDF");
            xml2pdf.Invoke(obj, new[] 
            {   "0", XMLPath, SMPDFFile, 
               CoverPDFFile, 
               OutPDF });
        }
    }
}
