/*
 * Runs the import check for area code 63, but only when context.QDType is "302"; for any other
 * type it returns an empty string without opening the file. For type 302 it reads the whole XML
 * and returns a fixed message if an accepted-announcement-request element appears. Otherwise it
 * passes the 工程编号 of the 项目信息 element through the native StringSet. The result must contain one of
 * nine place names.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Alvorio.ZTB.QingBiao.Common;
using System.Runtime.InteropServices;

namespace Alvorio.ZTB.QingBiao.DQImplementation._63
{
    [AreaIdent("63", "", "", "1", "", "")]
    class AnHuiFJ63Imp : QDCommon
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

            // The path is resolved before the type check, so GetEconTBFile runs for every QDType,
            // and QDType must parse as an integer.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);

            #region 判断跨地区导入
            if (context.QDType == "302")
            {
                try
                {
                    // only find projid
                    XmlReader reader = XmlReader.Create(XMLPath);
                    // There is no early exit: the last 项目信息 seen supplies projId, and the
                    // accepted-request element is noticed wherever it occurs.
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

                    // This message takes precedence over the area check.
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        return errorMsg;
                    }

                    // Skipped when no 项目信息 element exists, which leaves an empty result.
                    if (bLoadProjId)
                    {
                        string gcbh = Marshal.PtrToStringAnsi(StringSet(projId));
                        bool bCorrectArea = false;

                        // The search stops at the first name found in gcbh.
                        foreach (string city in new string[] { "平潭", "莆田", "福州", "漳州", "龙岩", "泉州", "三明", "南平", "厦门" })
                        {
                            if (gcbh.Contains(city))
                            {
                                bCorrectArea = true;
                                break;
                            }
                        }

                        if (!bCorrectArea)
                        {
                            // The message returned to the caller leaves out gcbh, which only goes
                            // to the log.
                            errorMsg = "第三方工程编号不正确！";
                            Golobal.Log.Error("第三方工程编号不正确！[" + gcbh);
                        }
                    }
                }
                catch
                {
                    // Any exception from reading or from the native call becomes this message.
                    return "XML文件错误，请检查数据文件是否正确！";
                }
            }
            #endregion

            return errorMsg;
        }
    }
}
