/*
 * Decides whether a submitted list may be imported. It reads the econ file derived from the given
 * path and looks for three marker elements. When the completion marker is present, it passes the
 * authorization value through the native StringSet call. The returned text must then contain one
 * of the ids listed for the current area in the embedded authorization XML. An empty return allows
 * the import; any other return is the message to show.
 */
using Alvorio.ZTB.QingBiao.Common;
using static Alvorio.ZTB.QingBiao.Common.Golobal;
using Alvorio.ZTB.QingBiao.Properties;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;

namespace Alvorio.ZTB.QingBiao.DQImplementation._199
{
    /// <summary>
    /// 辅家项目
    /// </summary>
    [AreaIdent("199", "", "", "1", "", "")]
    internal class AnHuiFJ199Imp : QDCommon
    {
        /// <summary>
        /// 获取授权码
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        [DllImport("StringCal.Dll")]
        public static extern IntPtr StringSet(string content);

        /// <summary>
        /// 导入清单时对清单二进制作校验
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string result = "";
            #region 萃取专家

            string errormsg = "";
            string authorizeContent = "";

            bool hasnodemalibianma = false;
            // The path is swapped for what GetEconTBFile returns for the econ type cast from
            // context.QDType. This runs outside the try, so its exceptions reach the caller.
            XMLPath = ComFunction.GetEconTBFile((TBContext.EconType)Convert.ToInt32(context.QDType), XMLPath);
            try
            {
                using (XmlReader reader = XmlReader.Create(XMLPath))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                // Any errormsg element makes the method return the literal text
                                // "errormsg", because that branch is tested first below.
                                case "errormsg":
                                    errormsg = "errormsg";
                                    break;
                                case "malibianma":
                                    if (reader["value"] != null)
                                    {
                                        // If several malibianma elements carry a value, the last
                                        // one read wins.
                                        authorizeContent = reader["value"].ToString();
                                    }
                                    break;
                                // Only wangcheng turns on the authorization check; without it an
                                // error-free file passes with an empty result.
                                case "wangcheng":
                                    hasnodemalibianma = true;
                                    break;
                            }
                        }
                    }
                }
                if (!string.IsNullOrEmpty(errormsg))
                {
                    result = errormsg;
                }
                else if (hasnodemalibianma)
                {
                    string guid = Marshal.PtrToStringAnsi(StringSet(authorizeContent));
                    bool flag = false;
                    #region 相应驱动允许读取的清单
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(Resources.开放接口授权码);
                    // If no data element has the area name as id, root is null and the loop
                    // throws, so the catch returns the driver message.
                    XmlNode root = doc.SelectSingleNode("datas/data[@id='" + AlvoRioQD.GetProjectInfor().AreaName + "']");
                    string idlist = "";
                    foreach (XmlNode node in root.ChildNodes)
                    {
                        idlist += (node.Attributes["id"].Value + ",");
                    }
                    // Trimming keeps Split from adding an empty last entry: child ids A and B give
                    // "A,B," then "A,B", which splits into two entries.
                    if (idlist.EndsWith(","))
                    {
                        idlist = idlist.TrimEnd(new char[] { ',' });
                    }
                    string[] authorizelist = idlist.Split(new char[] { ',' });
                    foreach (string s in authorizelist)
                    {
                        // A substring match is enough, so text "xAy" passes for id A; the loop
                        // goes on after a hit.
                        if (guid.Contains(s))
                        {
                            flag = true;
                        }
                    }
                    #endregion
                    if (!flag)
                    {
                        result = "不支持读取该企业类型的清单";
                        Log.Error("目标文件的甲方" + guid);
                    }
                }
            }
            catch
            {
                // Every exception inside the try, including unreadable XML, ends with this same
                // message.
                result = "上传驱动程序失败，请插入安徽省安徽省电子招投标交易平台水利驱动程序";
            }
            #endregion
            return result;
        }
    }
}
