/*
 * Checks an uploaded bid archive on import and reads selected fields from a bid file.
 * QDImportCheck unzips into ImportCheckFile, takes a .bqi file from it and requires the catalog
 * root's Version to equal Constant.Version, returning an empty string on success. GetInfoList
 * streams the XML file once for each of two keys from ComFunction.GetQDHashTable and stores each
 * decoded attribute under its key.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Alvorio.ZTB.QingBiao.Common;
using System.Xml;
using System.Windows.Forms;
using System.Text;

namespace Alvorio.ZTB.QingBiao.DQImplementation._225
{
    [AreaIdent("225", "", "DQZaoZhuangNew", "1", "", "")]
    class ShanDongSheng225Imp_zz : QDCommon
    {


        private ZipFile ZipFile = new ZipFile();



        /// <summary>
        /// 导入电子标书时对数据文件的一些检查
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string unzippath = AlvoRioQD.context.TemplatePath + @"\ImportCheckFile";
            if (DirectoryOpi.Exists(unzippath))
            {
                DirectoryOpi.TruncateDirPath(unzippath);
            }
            ZipFile.UnZipFile(XMLPath, unzippath, "");
            try
            {
                DirectoryInfo root = new DirectoryInfo(unzippath);
                // The last listed .bqi file wins; with none, XMLPath stays the archive path for
                // the check below.
                foreach (FileInfo f in root.GetFiles("*.bqi"))
                {
                    XMLPath = f.FullName;
                }
            }
            catch
            {
                return "该标书不属于当前项目，请下载当前项目的标书文件！";
            }
            if (!FileOpi.Exists(XMLPath) || !XMLPath.ToLower().EndsWith(".bqi"))
            {
                return "文件错误！";
            }
            XmlDocument doc;

            doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(XMLPath);
            try
            {
                // A missing catalog root or Version attribute throws into the catch below.
                if (!doc.SelectSingleNode(@"catalog").Attributes["Version"].Value.Equals(Constant.Version))
                {
                    return "您上传的电子标书与招标文件的文本格式不符，可能导致乱码，请下载安装与此招标文件相配套的专用投标工具后，再制作电子标书。";
                }
            }
            catch (Exception ex)
            {
                return "该标书不属于当前项目，请下载当前项目的标书文件！";
            }
            return "";
        }

        /// <summary>
        /// Returns true with whatever entries were found, or false with a null map after showing a
        /// message when reading or decoding fails.
        /// </summary>
        public override bool GetInfoList(string filePath, out Dictionary<string, string> map)
        {
             Dictionary<string, string[]> hash= ComFunction.GetQDHashTable();
             Dictionary<string, string> mapValue = new Dictionary<string, string>();
             foreach (KeyValuePair<string, string[]> kv in hash)
             {
                 if (kv.Key == "基本信息" || kv.Key == "投标人文件制作软件")
                 {
                     // Value[0] is a path and Value[1] an attribute name; only the last path
                     // segment is matched, so 'a/b/c' looks for elements named c anywhere in the
                     // file.
                     string xmlNode = kv.Value[0];
                     if (xmlNode.Contains("/"))
                     {
                         xmlNode = xmlNode.Split('/')[xmlNode.Split('/').Length - 1];
                     }

                     // A new reader per key rereads the file from the start; because Create sits
                     // outside the try, a missing file throws straight to the caller.
                     XmlReader xmlTextReader = XmlReader.Create(filePath);
                     try
                     {
                         while (xmlTextReader.Read())
                         {
                             if (xmlTextReader.NodeType == XmlNodeType.Element && xmlTextReader.Name == xmlNode)
                             {
                                 // Only the first matching element is used, and its attribute must
                                 // be base64 of UTF-8 text. A missing attribute or bad base64
                                 // throws into the catch, and a key whose element never appears
                                 // gets no entry.
                                 mapValue.Add(kv.Key, System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(xmlTextReader[kv.Value[1]])));
                                 break;
                             }
                         }
                     }
                     catch (Exception ex)
                     {
                         Golobal.Log.Info(ex.Message + Environment.NewLine + ex.StackTrace);
                         MessageBox.Show("该标书不属于当前项目，请下载当前项目的标书文件！");
                         map = null;
                         return false;
                     }
                     finally
                     {
                         // Runs on both the normal path and the early return, so the reader is
                         // closed either way.
                         xmlTextReader.Close();
                     }
                 }
             }
             map = mapValue;
             return true;
        }
    }
}
