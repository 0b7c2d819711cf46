/*
 * Checks on import that an uploaded bid archive belongs to the current project. The archive is
 * unzipped into ImportCheckFile under the template path, and a .bqi file from that folder's top
 * level replaces XMLPath. The catalog root's Version attribute must then equal Constant.Version;
 * an empty string means success, otherwise a message for the user is returned.
 */
using System;
using System.IO;

using Alvorio.ZTB.QingBiao.Common;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.DQImplementation._225
{
    [AreaIdent("225", "", "DQTaiAn", "1", "", "")]
    class ShanDongSheng225Imp_TA : QDCommon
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
                // With several .bqi files the last one listed wins; with none, XMLPath stays the
                // archive path and is tested by the .bqi check below.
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
                // A missing catalog root or Version attribute throws and falls into the catch
                // below.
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
    }
}
