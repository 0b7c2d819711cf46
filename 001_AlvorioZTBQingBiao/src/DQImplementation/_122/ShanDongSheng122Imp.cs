/*
 * Checks an imported bid package according to AlvoRioQD.GetProjectInfor().AreaName, and forwards
 * PDF conversion. For every area except "370002", the import must be a ZIP: it is verified by
 * signature, extracted into TemplatePath\XMLQD through the ZipFile field, and replaced by an
 * extracted XML. "370002" compares the native-decoded 备注 value with codes from an embedded
 * resource. "140428" compares the section number in the bidder's XML with the one in the decrypted
 * tender file. Any other area passes once the XML loads.
 */
using System;
using System.Linq;
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Runtime.InteropServices;
using Alvorio.ZTB.QingBiao.Properties;

namespace Alvorio.ZTB.QingBiao.DQImplementation._122
{
    [AreaIdent("122", "", "", "1", "", "")]
    class ShanDongSheng122Imp : QDCommon
    {
        /// <summary>
        /// One ZipFile instance per object, used only for extraction in QDImportCheck.
        /// </summary>
        private ZipFile ZipFile = new ZipFile();

        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(String content);
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            String path = AlvoRioQD.context.TemplatePath + "\\XMLQD";
            // The ZBQDPath argument is always replaced by context.ZBDecryptQDPath, which the
            // "140428" branch loads as the tender document.
            ZBQDPath = context.ZBDecryptQDPath;
            DirectoryOpi.TruncateDirPath(path, false);
            if (AlvoRioQD.GetProjectInfor().AreaName != "370002")
            {
                FileStream fs = File.OpenRead(XMLPath);
                byte[] b = new byte[2];
                fs.Read(b, 0, 2);
                fs.Close();
                // A ZIP file starts with the bytes 0x50 0x4B ("PK"). A file shorter than two bytes
                // leaves the buffer zeroed, so it is also reported as damaged.
                if (b[0] != 0x50 || b[1] != 0x4B)
                {
                    return "文件损坏";
                }
                ZipFile.UnZipFile(XMLPath, path, "");
                DirectoryInfo dir = new DirectoryInfo(path);
                // If several XML files are extracted, the last one returned by GetFiles is used.
                // If none is extracted, XMLPath still points at the archive.
                foreach (FileInfo file in dir.GetFiles("*.XML"))
                {
                    XMLPath = file.FullName;

                }

            }

            // Loading happens before the try block, so an unreadable or non-XML file throws to the
            // caller instead of returning "解密失败！". XmlResolver is null, so external references are
            // not resolved.
            XmlDocument xd = new XmlDocument();
            xd.XmlResolver = null;
            xd.Load(XMLPath);
            var decryptStr = "";
            try
            {
                if (AlvoRioQD.GetProjectInfor().AreaName == "370002")
                {
                    // A missing node or 备注 attribute throws NullReferenceException, which the
                    // outer catch turns into "解密失败！".
                    decryptStr = xd.SelectSingleNode("技术标/软件加密参数/软件加密参数数据").Attributes["备注"].Value;
                    if (!string.IsNullOrEmpty(decryptStr))
                    {
                        String strbzwh = Marshal.PtrToStringAnsi(StringSet(decryptStr));
                         
                        bool flag=false;
                        XmlDocument bakDoc = new XmlDocument();
                        bakDoc.LoadXml(Alvorio.ZTB.QingBiao.Properties.Resources.开放接口授权码);
                        // Codes come from the embedded 开放接口授权码 resource, under a node named 区域
                        // plus the area code (here 区域370002). Each child's 接口授权码 attribute is
                        // joined with commas: children carrying 11 and 22 give "11,22,", which
                        // becomes "11,22" after trimming.
                        var nodelist = bakDoc.SelectSingleNode("开放接口授权码/区域/区域" + AlvoRioQD.GetProjectInfor().AreaName + "/开放接口");
                        string strinerfacelist = "";
                        foreach (XmlNode node in nodelist.ChildNodes)
                        {
                            strinerfacelist = strinerfacelist + node.Attributes["接口授权码"].Value + ",";

                        }
                        if (strinerfacelist.EndsWith(","))
                        {
                            strinerfacelist = strinerfacelist.TrimEnd(',');
                        }
                        // The decoded value passes if it contains any one code as a substring.
                        foreach (String s in strinerfacelist.Split(','))
                        {
                            if (strbzwh.Contains(s))
                            {
                                flag = true;
                            }
                        }
                        if (!flag)
                        {
                            Golobal.Log.Error("备注文件值错误" + strbzwh);
                            return "备注文件加密错误，请联系管理员进行校正。";
                        }
                    }
                    else
                    {
                        Golobal.Log.Error("软件加密参数/备注参数为空");
                        return "应用软件生成的投标文件不正确，请重新生成投标文件";
                    }
                }
                else if (AlvoRioQD.GetProjectInfor().AreaName == "140428")
                {
                    /*标段号校验*/
                    var bfhInXML = "";
                    var bfhInZBXML = "";
                    var bfnameInXML = "";
                    XmlDocument zbDoc = new XmlDocument();
                    zbDoc.XmlResolver = null;
                    zbDoc.Load(ZBQDPath);
                    // zbSectionNode may be null. For GCBH "000000", the section data is instead
                    // read from the first BiaoDuanXinXiBaseInfo element of the tender file.
                    XmlNode zbSectionNode = zbDoc.SelectSingleNode("ZHONGBIAO/BiaoDuanXinXiZhuanJie");
                    if (AlvoRioQD.GetProjectInfor().GCBH == "000000")
                    {
                        XmlReader reader = XmlReader.Create(ZBQDPath);
                        try
                        {
                            while (reader.Read())
                            {
                                if (reader.NodeType == XmlNodeType.Element && reader.Name == "BiaoDuanXinXiBaseInfo")
                                {
                                    bfhInZBXML = reader.GetAttribute("BiaoDuanBianHao");
                                    bfnameInXML = reader.GetAttribute("BiaoDuanMingCheng");
                                    break;
                                }

                            }
                        }
                        catch (Exception eee)
                        {
                            Golobal.Log.Error("【中标切割文件中标段信息节点读取失败！】", eee);
                            return "【中标切割文件中标段信息节点读取失败！】";
                        }
                        finally
                        {
                            reader.Close();
                        }

                    } 
                    else
                    {
                        // The BiaoDuanMingCheng value read here is tested below against "1" and
                        // "True". Any other value, or no section data at all, skips the number
                        // comparison.
                        bfnameInXML = zbSectionNode != null ? zbSectionNode.Attributes["BiaoDuanMingCheng"].Value : "";
                    }
                     

                        XmlDocument tbDoc = new XmlDocument();
                    if ((zbSectionNode != null || !string.IsNullOrEmpty(bfhInZBXML)) && (bfnameInXML == "1" || bfnameInXML == "True"))
                    {
                        // The tender number read from BiaoDuanXinXiBaseInfo takes precedence.
                        // Otherwise it comes from zbSectionNode, which the condition above
                        // guarantees is non-null in that case.
                        bfhInZBXML = string.IsNullOrEmpty(bfhInZBXML) ? zbSectionNode.Attributes["BiaoDuanBianHao"].Value : bfhInZBXML;
                        // The bidder's number is read the same way as the tender's: from the
                        // stream for GCBH "000000", otherwise from
                        // ZHONGBIAO/BiaoDuanXinXiZhuanJie. A missing node there leaves it empty.
                        if (AlvoRioQD.GetProjectInfor().GCBH == "000000")
                        {
                            XmlReader reader = XmlReader.Create(XMLPath);
                            try
                            {
                                while (reader.Read())
                                {
                                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "BiaoDuanXinXiBaseInfo")
                                    {
                                        bfhInXML = reader.GetAttribute("BiaoDuanBianHao");
                                        break;
                                    }

                                }
                            }
                            catch (Exception eee)
                            {
                                Golobal.Log.Error("【中标切割文件中标段信息节点读取失败！】", eee);
                                return "【中标切割文件中标段信息节点读取失败！】";
                            }
                            finally
                            {
                                reader.Close();
                            }

                        }
                        else
                        {
                            tbDoc.XmlResolver = null;
                            tbDoc.Load(XMLPath);
                            XmlNode tbSectionNode = tbDoc.SelectSingleNode("ZHONGBIAO/BiaoDuanXinXiZhuanJie");
                            if (tbSectionNode != null)
                            {
                                bfhInXML = tbSectionNode.Attributes["BiaoDuanBianHao"].Value;
                            }
                        }


                        // This is an ordinal comparison. Tender "BD01" against bidder "BD01"
                        // passes, while "BD01" against "bd01" or "BD02" is logged and rejected.
                        if (bfhInZBXML != bfhInXML)
                        {
                            Golobal.Log.Info("标书文件标段号不一致" + bfhInZBXML + "=" + bfhInXML);
                            return "不能将不属于本标段的开标、评标、集体答疑会数据或文件导入本系统，请检查操作是否正确！";
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // Every other failure inside the try, including XPath misses and missing
                // attributes, is logged and reported as "解密失败！".
                Golobal.Log.Error("导入错误", ex);
                return "解密失败！";
            }

            return "";
        }

        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile,
        string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Without ExtFile, the base conversion runs. Otherwise ExtFile[0] goes to a ten-string
            // overload found by reflection. If that overload is absent, a name-only lookup is
            // tried, which takes only the first five arguments.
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
                    mi = tp.GetMethod("ConvertXML2PDF");
                    mi.Invoke(obj, new object[] { "1", XMLPath, SMPDFFile, CoverPDFFile, OutPDF });
                }
            }
        }
    }
}
