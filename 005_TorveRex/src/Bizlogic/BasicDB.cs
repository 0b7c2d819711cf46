/*
 * Parses an INI-style file into a case-insensitive map of sections, each a map of keys to values,
 * and then copies the [BasicDB] entries into typed properties. Load does not set Instance. A
 * caller must assign Instance before calling GetBMByName or GetPlatFormGuidByCode, because both
 * read through it and throw a NullReferenceException while it is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 地区的基本设置，读自程序目录下的 BasicDB.ini：[节] 之下每行“键=值”，以 ; 开头的行是注释。
    /// [BasicDB] 节是本类的属性，[AreaBM] 是地区名称到地区编码，[PlatForm] 是地区代码到业务平台 Guid，
    /// 其余的节（[MsgCode]、[FAQ]）由 GetSection 取出。
    /// </summary>
    public class BasicDB
    {
        public const string FileName = "BasicDB.ini";

        /// <summary>
        /// CA 驱动模式：COM 控件，或外部代理程序。
        /// </summary>
        public enum EpCAModeType
        {
            COM,
            Proxy,
        }

        private static BasicDB m_Instance;
        public static BasicDB Instance
        {
            get { return m_Instance; }
            set { m_Instance = value; }
        }

        /// <summary>
        /// Section names ignore case, so [basicdb] and [BasicDB] share one table, but keys inside a
        /// section use the default comparer and are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> m_Sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 程序所用的地区目录（也是地区版本的命名空间段），如 dradarix。
        /// </summary>
        public string Area { get; set; }
        /// <summary>
        /// 地区别名，“铁塔”为铁塔版。
        /// </summary>
        public string AreaAliasName { get; set; }
        public string SoftWareArea { get; set; }
        /// <summary>
        /// 招投标文件扩展名的主干，如 .bdz（文件以 ZF/ZS/CF/CS/BF 结尾）。
        /// </summary>
        public string FileFilter { get; set; }
        public string EconZBFileFilter { get; set; }
        public string PdfOpenType { get; set; }
        public string OrgPdfOpenType { get; set; }
        public string BZT_PdfOpenType { get; set; }
        public string HuiYuanIP { get; set; }
        public string BiaoQiaoLink { get; set; }
        public bool IsEnableGZT { get; set; }
        public EpCAModeType CAModeType { get; set; }

        public static BasicDB Load(string fileName)
        {
            BasicDB db = new BasicDB();
            Dictionary<string, string> section = null;
            // File.ReadAllLines throws when the file is missing, so a missing BasicDB.ini makes
            // Load fail.
            foreach (string raw in File.ReadAllLines(fileName, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = db.GetSection(line.Substring(1, line.Length - 2).Trim());
                    continue;
                }
                int pos = line.IndexOf('=');
                // Lines before the first [section] are ignored, as is any line with no = or one
                // that starts with =. The split happens at the first =, so "Link=a=b" stores key
                // Link with value "a=b", and a repeated key keeps its last value.
                if (section != null && pos > 0)
                {
                    section[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
                }
            }
            db.Area = db.GetValue("Area");
            db.AreaAliasName = db.GetValue("AreaAliasName");
            db.SoftWareArea = db.GetValue("SoftWareArea");
            db.FileFilter = db.GetValue("FileFilter");
            db.EconZBFileFilter = db.GetValue("EconZBFileFilter");
            db.PdfOpenType = db.GetValue("PdfOpenType");
            db.OrgPdfOpenType = db.GetValue("OrgPdfOpenType");
            db.BZT_PdfOpenType = db.GetValue("BZT_PdfOpenType");
            db.HuiYuanIP = db.GetValue("HuiYuanIP");
            db.BiaoQiaoLink = db.GetValue("BiaoQiaoLink");
            // Only the word true, in any case, enables this; 1, yes or a missing key all give
            // false.
            db.IsEnableGZT = db.GetValue("IsEnableGZT").Equals("true", StringComparison.OrdinalIgnoreCase);
            EpCAModeType mode;
            // Parsing ignores case, so proxy gives Proxy, while a blank or unrecognised name gives
            // COM.
            db.CAModeType = Enum.TryParse(db.GetValue("CAModeType"), true, out mode) ? mode : EpCAModeType.COM;
            return db;
        }

        /// <summary>
        /// 某一节的全部“键=值”，没有这一节时返回空表（并建立它）。
        /// </summary>
        public Dictionary<string, string> GetSection(string name)
        {
            Dictionary<string, string> section;
            if (!m_Sections.TryGetValue(name, out section))
            {
                section = new Dictionary<string, string>();
                m_Sections[name] = section;
            }
            return section;
        }

        /// <summary>
        /// [BasicDB] 节中的值，没有时为空串。
        /// </summary>
        public string GetValue(string key)
        {
            string value;
            // Calling GetSection here creates an empty [BasicDB] section when the file had none,
            // so every string property then reads as an empty string.
            return GetSection("BasicDB").TryGetValue(key, out value) ? value : "";
        }

        /// <summary>
        /// 地区名称对应的地区编码（[AreaBM] 节），没有时为空串。
        /// </summary>
        public static string GetBMByName(string name)
        {
            string bm;
            // A null name is looked up as the empty string, because Dictionary keys cannot be
            // null.
            return Instance.GetSection("AreaBM").TryGetValue(name ?? "", out bm) ? bm : "";
        }

        /// <summary>
        /// 地区代码对应的业务平台 Guid（[PlatForm] 节），没有时为空串。
        /// </summary>
        public static string GetPlatFormGuidByCode(string code)
        {
            string guid;
            return Instance.GetSection("PlatForm").TryGetValue(code ?? "", out guid) ? guid : "";
        }
    }
}
