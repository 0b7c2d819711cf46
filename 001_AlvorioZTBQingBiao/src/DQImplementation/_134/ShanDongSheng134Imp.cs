/*
 * Rejects an import whose bid file was produced by a different client version. It loads the file
 * that ComFunction.GetEconTBFile returns for XMLPath and compares the ver attribute of
 * /EconTB/ctrl with context.QDVersion. It returns an empty string on a match and a message
 * otherwise.
 */
namespace Alvorio.ZTB.QingBiao.DQImplementation._134
{
    using Alvorio.ZTB.QingBiao.Common;
    using System;
    using System.Xml;

    [AreaIdent("134", "", "", "1", "", "")]
    internal class ShanDongSheng134Imp : QDCommon
    {
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            string qDVersion = context.QDVersion;
            string econTBFile = Alvorio.ZTB.QingBiao.Common.ComFunction.GetEconTBFile(XMLPath);
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(econTBFile);
            string innerText = "";
            try
            {
                // A missing ctrl node or ver attribute throws here and produces the data-anomaly
                // message.
                innerText = document.SelectSingleNode("/EconTB/ctrl").Attributes["ver"].InnerText;
            }
            catch
            {
                return "【数据异常】请确认企业投标时未使用旧版本清单制作投标文件！";
            }
            if (!qDVersion.Equals(innerText))
            {
                return "导入文件与当前版本不一致!";
            }
            return "";
        }
    }
}
