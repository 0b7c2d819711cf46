/*
 * Checks an area 163 import file and chooses PDF generation by area name the same way as area 147.
 * QDImportCheck scans every element: any ErrorInfo fails the file, the last SignInfo Value is
 * kept, and a SignCheck element turns on an authorization check. That check passes the sign value
 * through the native StringSet. It succeeds if the result contains any code listed for the
 * project's area in the 开放接口授权码 resource. An empty result means success; any other result is the
 * message to show.
 */
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using Alvorio.ZTB.QingBiao.Properties;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._163
{
    /// <summary>
    /// 地方特殊实现
    /// ///AreaName==""，不能取到地市、区县信息
    /// AreaName=="1",只能取到地市信息
    /// AreaName类似"DQXuancheng"，地市（前面DQ是双引用，后面的是区县缩写    /// </summary>
    [AreaIdent("163", "", "", "1", "", "")]
    class AnHui18FJXmlImp : QDCommon
    {
        /// <summary>
        /// The returned pointer is read as an ANSI string; if the DLL cannot be loaded the call
        /// throws, and the catch below turns that into the syntax-error message.
        /// </summary>
        [DllImport("StringCal.Dll", EntryPoint = "StringSet")]
        public static extern IntPtr StringSet(string content);

        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string result = "";
            string signInfo = "";
            bool needSignCheck = false;
            XMLPath = ComFunction.GetEconTBFile((EconType)Convert.ToInt32(context.QDType), XMLPath);
            try
            {
                XmlReader reader = XmlReader.Create(XMLPath);

                // There is no break, so an ErrorInfo anywhere fails the file and a later SignInfo
                // overwrites an earlier one.
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        continue;
                    }
                    string nodeName = reader.Name;
                    if (nodeName == "ErrorInfo")
                    {
                        result = "导入文件校验未通过！";
                    }
                    else if (nodeName == "SignInfo")
                    {
                        if (reader["Value"] != null)
                        {
                            signInfo = reader["Value"].ToString();
                        }
                    }
                    else if (nodeName == "SignCheck")
                    {
                        needSignCheck = true;
                    }
                }
                reader.Close();

                // ErrorInfo wins, so a file that already failed skips the authorization check.
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }

                //校验开放接口授权码
                if (needSignCheck)
                {
                    string signContent = Marshal.PtrToStringAnsi(StringSet(signInfo));
                    bool authorized = false;
                    XmlDocument authDoc = new XmlDocument();
                    authDoc.LoadXml(Resources.开放接口授权码);
                    XmlNode areaNode = authDoc.SelectSingleNode("//Area[@Name='" + AlvoRioQD.GetProjectInfor().AreaName + "']");
                    // For DQSpecial the last Area with that name is used; other names get the
                    // first match in document order.
                    if (AlvoRioQD.GetProjectInfor().AreaName.Equals("DQSpecial"))
                    {
                        areaNode = authDoc.SelectSingleNode("//Area[@Name='" + AlvoRioQD.GetProjectInfor().AreaName + "'][last()]");
                    }
                    string authCodes = "";
                    foreach (XmlNode codeNode in areaNode.ChildNodes)
                    {
                        // Codes are joined with commas and split again; codes A1 and B2 give
                        // "A1,B2," then "A1,B2", and sign content containing "B2" passes.
                        authCodes = authCodes + codeNode.Attributes["Code"].Value + ",";
                    }
                    if (authCodes.EndsWith(","))
                    {
                        authCodes = authCodes.TrimEnd(new char[] { ',' });
                    }
                    foreach (string authCode in authCodes.Split(new char[] { ',' }))
                    {
                        // A substring match is enough, and later codes are still checked after a
                        // hit without changing the outcome.
                        if (signContent.Contains(authCode))
                        {
                            authorized = true;
                        }
                    }
                    if (!authorized)
                    {
                        result = "导入文件未获得开放接口授权！";
                        // The log records the converted sign content, not the raw SignInfo value.
                        Golobal.Log.Error("开放接口授权校验失败：" + signContent);
                    }
                }
            }
            catch
            {
                // The try covers the resource lookup and the native call too, so their exceptions
                // also end here.
                return "导入文件存在语法错误！";
            }
            return result;
        }

        /// <summary>
        /// Four area names try the nine-argument CreatePDF2 by reflection and fall back to the base
        /// conversion if it is missing; all other names use the base directly.
        /// </summary>
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (AreaName == "京" || AreaName == "重" || AreaName == "闽" || AreaName == "云")
            {
                MethodInfo mi_CreatePDF2 = tp.GetMethod("CreatePDF2", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });

                if (mi_CreatePDF2 != null)
                {
                    mi_CreatePDF2.Invoke(obj, new object[] { ComFunction.GetPDFWriterPath(), XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "exe_错误报告.txt" });
                }
                else
                {
                    base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                }
                return;
            }
            if (AreaName == "陕")
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "陕");
                return;
            }
            else
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
        }
    }
}
