/*
 * Checks a bill-of-quantities XML before it is imported for area 173, and renders it to PDF.
 * QDImportCheck gets the real file from ComFunction.GetEconTBFile and streams its elements once,
 * noting three things: whether BidCutBaseLibInfo appears, the BidCutInfo FileFromVer value, and
 * whether WJXX appears. After the scan, BidCutBaseLibInfo rejects the file as too old. Otherwise,
 * when WJXX is present, FileFromVer is passed through the native StringSet and the result must
 * contain one of the current area's codes. ConvertXML2PDF only forwards to the base class with a
 * fixed area value.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using System.IO;
using System.Xml;

using Microsoft.Win32;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._173
{
    /// <summary>
    /// 安徽福建173项目解析
    /// </summary>
    [AreaIdent("173", "", "", "1", "", "")]
    class AnHuiFJ173Imp : QDCommon
    {
        /// <summary>
        /// Native routine from StringCal.Dll. The import check reads its returned pointer back as
        /// an ANSI string.
        /// </summary>
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(String content);
        /// <summary>
        /// Returns an empty string to accept the file, or a message to reject it. Any exception,
        /// including a missing province or area node in the code table, becomes the illegal-file
        /// message.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string _str = "";
            string strFJ = "";
            string strFrom = "";
            bool IsSqm = false;
            // QDType is converted to the EconType enum so that the helper picks the file matching
            // the list type.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);
            try
            {
                XmlReader reader = XmlReader.Create(XMLPath);
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            // The old-version message is stored rather than returned at once, so
                            // the scan still runs to the end and the reader gets closed.
                            case "BidCutBaseLibInfo":
                                _str = "安徽福建清单版本过低，请重新生成！";
                                break;
                            case "BidCutInfo":
                                if (reader["FileFromVer"] != null)
                                    strFJ = reader["FileFromVer"].ToString();
                                break;
                            // WJXX only turns the code check on. Without it the file is accepted
                            // whatever FileFromVer holds.
                            case "WJXX":
                                IsSqm = true;
                                break;
                        }
                    }
                }
                reader.Close();
                if (!string.IsNullOrEmpty(_str))
                {
                    strFrom = _str;
                }
                else
                {

                    if (IsSqm)
                    {
                        // If BidCutInfo had no FileFromVer attribute, StringSet receives an empty
                        // string.
                        string sqm = Marshal.PtrToStringAnsi(StringSet(strFJ));

                        bool bok = false;

                        XmlDocument doc = new XmlDocument();

                        doc.LoadXml(Alvorio.ZTB.QingBiao.Properties.Resources.开放接口授权码);

                        // The embedded code table is keyed by province and then by the project's
                        // area name. Each child of that node carries one code attribute.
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
                        // The codes are joined with commas and split again, so a node with codes A
                        // and B yields the checks "A" and "B". One substring hit in the decoded
                        // string is enough.
                        foreach (string code in areaName.Split(','))
                        {
                            if (sqm.Contains(code))
                            {
                                bok = true;
                            }

                        }

                        if (bok == false)
                        {
                            strFrom = "授权码不匹配";
                            Golobal.Log.Error("授权码不匹配，授权码为：" + sqm);
                        }
                    }
                }
                return strFrom;
            }
            catch
            {
                return "导入错误，该文件为非法文件";
            }
        }
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // AreaName is replaced by the fixed value "GC", and ExtFile is not passed on.
            base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "GC");
        }
    }
}
