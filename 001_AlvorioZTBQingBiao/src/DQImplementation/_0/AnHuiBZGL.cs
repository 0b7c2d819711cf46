/*
 * Checks an imported bid XML by recomputing a SHA-1 value from two attributes and comparing it
 * with a third, and routes PDF conversion by area code. QDImportCheck maps the path through
 * ComFunction.GetEconTBFile, reads the XML as a stream and builds the hash input with
 * StringToUnicode. ConvertXML2PDF either calls a nine-string overload found by reflection on tp or
 * defers to QDCommon.
 */
using System;
using System.Text;
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.TBContext;

namespace Alvorio.ZTB.QingBiao.DQImplementation._0
{
    [AreaIdent("0", "DQAnHui", "", "2", "", "")]
    class AnHuiBZGL : QDCommon
    {
        /// <summary>
        /// Returns "" on a match and the version-check message on a mismatch. When anything throws,
        /// such as a missing file or malformed XML, it returns the invalid-file message instead.
        /// </summary>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {

            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);
            string errmsg = "";
            string name = ""; string pwd = ""; string pwdOld = "";

            try
            {
                System.Xml.XmlReader Reader = System.Xml.XmlReader.Create(XMLPath);
                // A repeated element keeps its last values. If neither element is present, all
                // three strings stay empty; the hash of "_bzgl_" cannot equal "", so the check
                // fails.
                while (Reader.Read())
                {
                    if (Reader.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        switch (Reader.Name)
                        {
                            case "IBidUserVersionInfoAAAuxiliaryInfo":
                                if (Reader["SoftPassWord"] != null)
                                    name = Reader["SoftPassWord"].ToString();
                                if (Reader["SoftPassWordHash"] != null)
                                    pwd = Reader["SoftPassWordHash"].ToString();
                                break;

                            case "bidDBSec://PersonInfo":
                                if (Reader["Name"] != null)
                                    pwdOld = Reader["Name"].ToString();
                                break;
                        }
                    }
                }
                Reader.Close();

                // The digest comes back as uppercase hex and Equals compares ordinally, so the
                // stored Name value must match that case exactly.
                string SHAPWD = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(StringToUnicode(name) + "_bzgl_" + pwd, "sha1");
                if (!pwdOld.Equals(SHAPWD))
                {
                    errmsg = "软件版本信息校验失败！请确认是否为专用制作工具产生的投标文件。";
                }


            }
            catch
            {
                return "不是有效的导入文件！";
            }
            return errmsg;
        }
        /// <summary>
        /// Renders each UTF-16 code unit as four hex digits, high byte first. For example, "A" has
        /// little-endian bytes 41 00 and becomes "0041", and "中" (U+4E2D) has bytes 2D 4E and
        /// becomes "4E2D".
        /// </summary>
        private string StringToUnicode(string value)
        {
            byte[] bytes = Encoding.Unicode.GetBytes(value);
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < bytes.Length; i += 2)
            {
                stringBuilder.AppendFormat("{0}{1}", bytes[i + 1].ToString("X").PadLeft(2, '0'), bytes[i].ToString("X").PadLeft(2, '0'));
            }
            return stringBuilder.ToString();
        }

        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile,
        string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType,string AreaName, string[] ExtFile = null)
        {
            // Only "360000" forwards the area code, to a reflected overload called with "1" first
            // and "" last. For "340000" the base receives an empty AreaName. ExtFile is not
            // forwarded on any path.
            if (AreaName == "360000")
            {
                System.Reflection.MethodInfo mi = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string),typeof(string),typeof(string) });
                if (mi != null)
                {
                    mi.Invoke(obj, new object[] { "1", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType,AreaName,"" });
                }
                else
                {
                    base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
                }
            }
            else if (AreaName == "340000")
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "", null);
            }
            else
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
            }
        }
    }
}
