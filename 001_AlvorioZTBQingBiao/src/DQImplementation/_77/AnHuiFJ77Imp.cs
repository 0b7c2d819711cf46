/*
 * Runs the import check for area code 77. It reads the whole XML file and returns a fixed message
 * if an accepted-announcement-request element appears. Otherwise it checks the project number of
 * the 项目信息 element. That number goes through the native StringSet and must contain one of four
 * place names, or an error is logged and returned. Any exception becomes a generic XML error
 * message.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Alvorio.ZTB.QingBiao.Common;
using System.Runtime.InteropServices;

namespace Alvorio.ZTB.QingBiao.DQImplementation._77
{
    [AreaIdent("77", "", "", "1", "", "")]
    class AnHuiFJ77Imp : QDCommon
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

            // context.QDType must parse as an integer; this runs outside the try, so its failures
            // propagate.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);

            #region 判断跨区导入
            try
            {
                // only find projid
                XmlReader reader = XmlReader.Create(XMLPath);
                // Reads to the end without breaking, so the last 项目信息 wins.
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

                // A file with the accepted-request element is refused before any project number
                // check.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    return errorMsg;
                }

                // No 项目信息 element means no area check and an empty result.
                if (bLoadProjId)
                {
                    string gcbh = Marshal.PtrToStringAnsi(StringSet(projId));
                    bool bCorrectArea = false;

                    // Only these four names pass, and the search stops at the first match.
                    foreach (string city in new string[] { "平潭", "莆田", "福州", "漳州" })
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
                        // The log line carries the converted number after "[", but the returned
                        // message does not.
                        Golobal.Log.Error("第三方工程编号不正确！[" + gcbh);
                    }
                }
            }
            catch
            {
                return "XML文件错误，请检查数据文件是否正确！";
            }
            #endregion

            // Empty when every check passed.
            return errorMsg;
        }
    }
}
