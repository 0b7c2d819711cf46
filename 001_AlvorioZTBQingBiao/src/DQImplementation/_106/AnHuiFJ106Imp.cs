/*
 * Rejects an import if its XML carries an error element, or if its decoded 备注 value contains none
 * of the accepted codes. PDF conversion is forwarded to a ConvertXML2PDF found by reflection.
 * QDImportCheck maps the path through ComFunction.GetEconTBFile and reads the XML as a stream. It
 * then passes the captured 备注 attribute through the native StringSet and reads the returned
 * pointer as an ANSI string.
 */
using System;
using System.Linq;
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._106
{
    [AreaIdent("106", "", "", "1", "", "")]
    class AnHuiFJ106Imp : QDCommon
    {
        [System.Runtime.InteropServices.DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(String content);

        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string errmsg = "";
            string resinfo = "";
            bool flag = false;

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
                            // Any 错误提示 element makes the method return its parse-error message
                            // once reading ends, whatever else the file holds.
                            case "错误提示":
                                errmsg = "导入文件解析错误！";
                                break;
                            case "安徽省建设工程投标参数":
                                // When several parameter elements occur, the last one with a 备注
                                // attribute supplies resinfo. Without this element no code check
                                // runs and the import passes.
                                flag = true;
                                if (reader["备注"] != null)
                                    resinfo = reader["备注"].ToString();
                                break;

                        }
                    }
                }
                reader.Close();
                if (!string.IsNullOrEmpty(errmsg))
                {
                    return errmsg;
                }
                else
                {
                    if (flag)
                    {
                        String strbzwh = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(StringSet(resinfo));
                        // The decoded text passes when it contains any one of the seven listed
                        // codes. A substring match is enough, so the code may sit anywhere in the
                        // text.
                        if (!strbzwh.Contains("110103") &&
                            !strbzwh.Contains("150206")
                            &&!strbzwh.Contains("100106") &&
                                !strbzwh.Contains("100103")  && !strbzwh.Contains("100900")
                             && !strbzwh.Contains("110106") && !strbzwh.Contains("101106")
                            )
                        {
                            errmsg = "此加密文件无法使用本软件进行导入！";
                            Golobal.Log.Error("备注文件值错误" + strbzwh);
                        }
                    }

                }
            }
            catch
            {
                // Exceptions from opening or reading the XML, or from marshalling the native
                // result, all yield the generic invalid-file message.
                return "不是有效的导入文件！";
            }

            return errmsg;
        }

        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile,
        string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Requires a nine-string overload on tp, called with "1" first and "" last. Without it
            // the base conversion runs and ExtFile is dropped.
            System.Reflection.MethodInfo mi = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string),typeof(string) });
            if (mi != null)
            {
                mi.Invoke(obj, new object[] { "1", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType,AreaName,"" });
            }
            else
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
        }
    }
}
