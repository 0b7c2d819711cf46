/*
 * Checks an import file for area code 40 and hands PDF conversion on by reflection. QDImportCheck
 * reads the whole XML with no early exit. It records whether an accepted-announcement-request
 * element is present and takes the project number from the project-info element. It then passes
 * that number through the native StringSet and requires a place-name substring chosen by the
 * current project's AreaName. ConvertXML2PDF prefers a nine-string overload on the supplied type
 * and otherwise defers to the base class.
 */
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._40
{
    [AreaIdent("40", "", "", "1", "", "")]
    class AnHuiFJ40Imp : QDCommon
    {
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(String content);
        /// <summary>
        /// 导入之前对数据真实性进行验证
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string errorMsg = "";
            string projId = "";
            bool bLoadProjId = false;

            // context.QDType must parse as an integer for this cast; the call sits outside the
            // try, so its exceptions are not turned into the XML error message.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);
            #region 判断跨地区导入
            try
            {
                XmlReader reader = XmlReader.Create(XMLPath);
                // The whole document is read with no early exit, so if several 项目信息 elements
                // appear, the 工程编号 of the last one is kept.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        switch (reader.Name)
                        {
                            case "请求公告函受理成功":
                                errorMsg = "请求公告函已受理成功，不能导入工程文件。";
                                break;
                            case "项目信息":
                                bLoadProjId = true;
                                // A 项目信息 element without 工程编号 still sets bLoadProjId, so the area
                                // check still runs with an empty projId.
                                if (reader["工程编号"] != null)
                                {
                                    projId = reader["工程编号"].ToString();
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
                reader.Close();

                // The accepted-request message takes precedence; for example, a file holding both
                // elements returns it without the project number being checked.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    return errorMsg;
                }

                // With no 项目信息 element the area check is skipped and an empty string is returned.
                if (bLoadProjId)
                {
                    string gcbh = Marshal.PtrToStringAnsi(StringSet(projId));
                    bool bCorrectArea = false;
                    string[] arrProjIDList = null;
                    // The place-name list depends on AreaName: the two Hefei mode names get six
                    // entries, and 合肥市本级 gets seven.
                    if (AlvoRioQD.GetProjectInfor().AreaName == "安徽合肥模式" || AlvoRioQD.GetProjectInfor().AreaName == "合肥市局模式")
                    {
                        arrProjIDList = new string[] { "安徽", "马鞍山", "黄山", "铜陵", "蚌埠", "六安" };
                    }
                    if (AlvoRioQD.GetProjectInfor().AreaName == "合肥市本级")
                    {
                        arrProjIDList = new string[] { "安徽", "合肥", "淮南", "芜湖", "蚌埠", "淮北", "马鞍山" };
                    }
                    // The search ends at the first name contained in gcbh.
                    foreach (string city in arrProjIDList)
                    {
                        if (gcbh.Contains(city))
                        {
                            bCorrectArea = true;
                            break;
                        }
                    }

                    if (!bCorrectArea)
                    {
                        errorMsg = "第三方工程编号不正确！";
                        Golobal.Log.Error("第三方工程编号不正确！[" + gcbh);
                    }
                }
            }
            catch
            {
                // Any exception from reading or checking is returned as this fixed message instead
                // of propagating.
                return "XML文件错误，请检查数据文件是否正确！";
            }
            #endregion

            return errorMsg;
        }



        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            // Looks for a nine-string overload; when it exists, the extra last argument is the
            // literal "MistakeAmend".
            MethodInfo mi = tp.GetMethod("ConvertXML2PDF", new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) });
            if (mi != null)
            {
                mi.Invoke(obj, new object[] { "", XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, "MistakeAmend" });
                return;
            }
            // Without that overload the base implementation is used; ExtFile is not passed on, so
            // the base sees its default null.
            base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
        }
    }
}
