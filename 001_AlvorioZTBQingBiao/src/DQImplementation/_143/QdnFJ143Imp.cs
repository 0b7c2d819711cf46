/*
 * Checks a bid file before import in three steps. The TBMiYao attribute, run through the native
 * StringSet, must contain one of three markers. The /EconTB/ctrl ver must match
 * context.ZBQDVersion, except when the project area is "空白区县". The file's TBQDDexx must match the
 * one GetQDDexx takes from the decrypted list. The method returns an empty string when all pass,
 * else the message of the first failure.
 */
namespace Alvorio.ZTB.QingBiao.DQImplementation._143
{
    using Alvorio.ZTB.QingBiao.Common;
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;

    [AreaIdent("143", "", "", "1", "", "")]
    internal class QdnFJ143Imp : QDCommon
    {
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
          
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(XMLPath);
            XmlNode node = document.SelectSingleNode("/EconTB/BaseInfo");
            // A missing BaseInfo node or TBMiYao attribute is not caught and propagates out of the
            // method.
            string miyao = node.Attributes["TBMiYao"].Value.ToString();
            if (!string.IsNullOrEmpty(miyao))
            {
                // The pointer returned by the native call is read as a null-terminated ANSI
                // string.
                miyao = Marshal.PtrToStringAnsi(StringSet(miyao));
                if (!miyao.Contains("QCF") && !miyao.Contains("TBF") && !miyao.Contains("ZBF"))
                {
                    return "导入文件与当前不一致，请重试！";
                }
            }
            else
            {
                return "导入文件与当前不一致，请重试！";
            }
            XmlNode node2 = document.SelectSingleNode("/EconTB/ctrl");
            XmlNode node3 = document.SelectSingleNode("/EconTB/BaseInfo");
            string str2 = "";
            string str3 = "";
            // A failed read keeps str2 empty. That fails the version comparison unless ZBQDVersion
            // is empty or the area check skips it.
            try
            {
                str2 = node2.Attributes["ver"].Value.ToString();
            }
            catch
            {
            }
            try
            {
                str3 = node3.Attributes["TBQDDexx"].Value.ToString();
            }
            catch
            {
            }
            string qDVersion = AlvoRioQD.context.ZBQDVersion;
            string qDDexx = this.GetQDDexx();
            if ((AlvoRioQD.GetProjectInfor().AreaName != "空白区县") && (qDVersion != str2))
            {
                return "导入文件与当前版本不一致!";
            }
            // The area exemption does not apply here. If both TBQDDexx values are missing, they
            // are equal empty strings and the check passes.
            if (qDDexx != str3)
            {
                return ("当前使用" + qDDexx + "客户端请使用客户端导出的文件导入，或者请使用 " + str3 + " 盖章。");
            }
            return "";
        }
        /// <summary>
        /// Takes the /QingDan root of the file at ZBDecryptQDPath, falling back to
        /// /EconTB/BaseInfo, and yields its TBQDDexx or an empty string.
        /// </summary>
        private string GetQDDexx()
        {
            string zBDecryptQDPath = AlvoRioQD.context.ZBDecryptQDPath;
            string str2 = "";
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(zBDecryptQDPath);
            XmlNode newChild = document.SelectSingleNode("/QingDan");
            if (newChild == null)
            {
                newChild = document.SelectSingleNode("/EconTB/BaseInfo");
            }
            document.RemoveAll();
            document.AppendChild(newChild);
            try
            {
                str2 = newChild.Attributes["TBQDDexx"].Value;
            }
            catch
            {
            }
            return str2;
        }
        [DllImport("StringCal.Dll", EntryPoint="StringSet")]
        public static extern IntPtr StringSet(string content);
    }
}
