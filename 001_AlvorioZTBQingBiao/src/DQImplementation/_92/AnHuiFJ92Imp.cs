/*
 * Runs the import check for area code 92, using the same logic as area 63 but for every QDType
 * rather than only 302. It reads the XML to the end and refuses files that contain an
 * accepted-announcement-request element. It requires the StringSet-converted project number from
 * 项目信息 to contain one of nine place names. Any exception gives a generic XML error message.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Alvorio.ZTB.QingBiao.Common;
using System.Runtime.InteropServices;

namespace Alvorio.ZTB.QingBiao.DQImplementation._92
{
    [AreaIdent("92", "", "", "1", "", "")]
    class AnHuiFJ92Imp : QDCommon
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
            // Resolves the file for the current type; QDType must parse as an integer, and this
            // call is outside the try.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);

            #region 判断跨区导入
            try
            {
                // only find projid
                XmlReader reader = XmlReader.Create(XMLPath);
                // Because reading never stops early, the 工程编号 of the last 项目信息 is the one checked.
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

                // The accepted-request message is returned ahead of the area check.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    return errorMsg;
                }

                // Skipped when the file has no 项目信息, which gives an empty result.
                if (bLoadProjId)
                {
                    string gcbh = Marshal.PtrToStringAnsi(StringSet(projId));
                    bool bCorrectArea = false;

                    // The first match ends the search, and a number containing none of the nine
                    // names fails.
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
                        errorMsg = "第三方工程编号不正确！";
                        Golobal.Log.Error("第三方工程编号不正确！[" + gcbh);
                    }
                }
            }
            catch
            {
                // Failures in reading or in the native call all become this one message.
                return "XML文件错误，请检查数据文件是否正确！";
            }
            // An empty string means the file passed.
            return errorMsg;
            #endregion
        }
    }
}
