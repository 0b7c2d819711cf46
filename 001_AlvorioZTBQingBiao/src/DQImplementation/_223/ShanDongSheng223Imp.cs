/*
 * Rejects an imported bid file whose version differs from the current project. The file found from
 * XMLPath is loaded, and the 投标标书版本号 attribute on its 投标文件 root is compared with
 * context.QDVersion; an empty string means the check passed.
 */
using System;

using System.Xml;
using Alvorio.ZTB.QingBiao.Common;

namespace Alvorio.ZTB.QingBiao.DQImplementation._223
{
    [AreaIdent("223", "", "", "1", "", "")]
    class ShanDongSheng223Imp : QDCommon
    {
        /// <summary>
        /// 导入电子标书时对数据文件的一些检查
        /// </summary>
        /// <param name="XMLPath"></param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            var version = context.QDVersion;
            string filePath = ComFunction.GetEconTBFile(XMLPath);
            XmlDocument docTB223 = new XmlDocument();
            docTB223.XmlResolver = null;
            docTB223.Load(filePath);
            string tbVersion = "";
            try
            {
                // A missing root element or attribute throws here and is reported as a file from
                // another project.
                tbVersion = docTB223.SelectSingleNode(@"/投标文件").Attributes["投标标书版本号"].Value;
            }
            catch
            {
                return "您加载的投标标书不属于当前项目，请重新下载投标文件！";
            }
            if (!version.Equals(tbVersion))
                return "投标文件版本与当前项目版本不一致，请更新投标文件！";
            return "";
        }
    }
}
