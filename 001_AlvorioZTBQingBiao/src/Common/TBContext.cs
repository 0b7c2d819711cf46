/*
 * Holds the session settings used by the QingBiao code: template folders, area and XSD-check
 * folder names, the regional and city version strings, filters and type strings, plus two static
 * mock-mode settings. Most members are plain get/set pairs. A few are computed on each read: the
 * template sub-paths are appended to TemplatePath, QDHandAreaPath probes a folder on disk,
 * QDVersion picks TBQDVersion or ZBQDVersion, and DQXMMC queries a fresh QDCommonImp. The static
 * IsMockQD and BinPathQD are shared by every instance, and ResourceHelper.LoadAssembly also reads
 * them to choose the folder it loads from.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Alvorio.ZTB;

namespace Alvorio.ZTB.QingBiao.Common
{
    public class TBContext
    {
        /// <summary>
        /// Explicit values pin QD to -1, ZB to 0 and TB to 1, so their integer values stay the same
        /// whatever order the members are declared in.
        /// </summary>
        public enum Econ
        {
            QD = -1,
            ZB = 0,
            TB = 1,
        }

        /// <summary>
        /// Only Unknown has an explicit value, and the rest count up from Xml = 0, so DotZLib is 1,
        /// Zip is 9 and GXZip is 11. Inserting a member before the end shifts every later value.
        /// </summary>
        public enum EconType
        {
            Unknown = -1,
            Xml,
            DotZLib,
            HNZip,
            mdb,
            OCXZip,
            dat,
            XJSL5,
            SL6,
            DotZLib_OCXZip,
            Zip,
            Mutipule,
            GXZip
        }

        /// <summary>
        /// Base folder for the template paths below; they append a name without adding a separator,
        /// so this value needs its own trailing separator.
        /// </summary>
        private String m_TemplatePath;
        public String TemplatePath
        {
            get
            {
                return m_TemplatePath;
            }
            set
            {
                m_TemplatePath = value;
            }
        }

        /// <summary>
        /// 模板生成路径地址
        /// </summary>
        private string m_TemplateSavaPath;
        private string m_TemplateTmpPath;
        public String TemplateSavaPath
        {
            get
            {
                // Rebuilt on each read, so a later change to TemplatePath takes effect at once.
                // With TemplatePath "D:\Tpl\" the result is "D:\Tpl\TemplateSavaPath", and a null
                // TemplatePath yields just "TemplateSavaPath".
                m_TemplateSavaPath = TemplatePath + "TemplateSavaPath";
                return m_TemplateSavaPath;
            }
        }
        public String TemplateTmpPath
        {
            get
            {
                m_TemplateTmpPath = TemplatePath + "TemplateTmpPath";
                // DirectoryOpi.Exists is called with true on every read before the path is
                // returned, so each access repeats that call.
                DirectoryOpi.Exists(m_TemplateTmpPath, true);
                return m_TemplateTmpPath;
            }
        }

        public string QDHandAreaPath
        {
            get
            {
                // Reads XMType and BiaoDuanType from AlvoRioQD.infor, not from this instance's
                // XMType property. With Area "A", XSDCheckArea "B" and those values "C" and "D",
                // the path is StartupPath\A\B\C\D, and a null part leaves an empty segment.
                string HandAreaPath = Application.StartupPath + "\\" + Area + "\\" + XSDCheckArea + "\\" + AlvoRioQD.infor.XMType + "\\" + AlvoRioQD.infor.BiaoDuanType;
                // An empty string, not null, signals that the folder is absent;
                // ResourceHelper.GetQBInfo relies on this to pick its key prefix.
                if (!System.IO.Directory.Exists(HandAreaPath))
                {
                    return "";
                }
                return HandAreaPath;
            }
        }

        /// <summary>
        /// 地区
        /// </summary>
        private string areaPath;
        public string Area
        {
            get { return areaPath; }
            set { areaPath = value; }
        }

        /// <summary>
        /// 地区XSDCheck地址
        /// </summary>
        private string xsdCheckArea;
        public string XSDCheckArea
        {
            get { return xsdCheckArea; }
            set { xsdCheckArea = value; }
        }

        /// <summary>
        /// 地区XSDCheckExt地址
        /// </summary>
        private string xsdCheckExtArea;
        public string XSDCheckExtArea
        {
            get { return xsdCheckExtArea; }
            set { xsdCheckExtArea = value; }
        }

        /// <summary>
        /// 自治区版本号
        /// </summary>
        private string zbQDVersion;
        public string ZBQDVersion
        {
            get { return zbQDVersion; }
            set { zbQDVersion = value; }
        }

        /// <summary>
        /// 地市版本号
        /// </summary>
        private string tbQDVersion;
        public string TBQDVersion
        {
            get { return tbQDVersion; }
            set { tbQDVersion = value; }
        }

        /// <summary>
        /// 12版标准清单，地市版本号
        /// </summary>
        private string normalQDVersion;
        public string NormalQDVersion
        {
            get { return normalQDVersion; }
            set { normalQDVersion = value; }
        }

        string m_QDVersion;
        /// <summary>
        /// 清单版本号
        /// </summary>
        public string QDVersion
        {
            get
            {
                // In mock mode the value stored through the setter is returned as it is.
                if (IsMockQD==true)
                {
                    return m_QDVersion;
                }
                // Otherwise the value is recomputed on every read and overwrites anything set
                // earlier: TBQDVersion wins, and when it is null or empty ZBQDVersion is used, so
                // TB "" and ZB "V1" give "V1".
                m_QDVersion = TBQDVersion;
                if (string.IsNullOrEmpty(TBQDVersion))
                {
                    m_QDVersion = ZBQDVersion;
                }
                return m_QDVersion;
            }
            set{ m_QDVersion = value; }
        }

        /// <summary>
        /// 清单版本号 ZZ,源清单类型
        /// </summary>
        private string getVersionType;
        public string GetVersionType
        {
            get { return getVersionType; }
            set { getVersionType = value; }
        }

        /// <summary>
        /// 清单版本
        /// </summary>
        private Dictionary<String, String> qdVersion;
        public Dictionary<String, String> QDVersionDic
        {
            get { return qdVersion; }
            set { qdVersion = value; }
        }

        private String qdType;
        /// <summary>
        /// 清单类型
        /// </summary>
        public String QDType
        {
            get { return qdType; }
            set { qdType = value; }
        }

        private String softDQInfo;
        /// <summary>
        /// 软件地区代码
        /// </summary>
        public String SoftDQInfo
        {
            get { return softDQInfo; }
            set { softDQInfo = value; }
        }

        private String m_TBQDPath;
        /// <summary>
        /// 地市清单模板路径
        /// </summary>
        public String TBQDPath
        {
            get { return m_TBQDPath; }
            set { m_TBQDPath = value; }
        }

        private String m_TBQDFilter;
        /// <summary>
        /// 地市清单模板过滤器
        /// </summary>
        public String TBQDFilter
        {
            get { return m_TBQDFilter; }
            set { m_TBQDFilter = value; }
        }

        private String m_ZBDecryptQDPath;
        /// <summary>
        /// 自治区清单模板路径
        /// </summary>
        public String ZBDecryptQDPath
        {
            get { return m_ZBDecryptQDPath; }
            set { m_ZBDecryptQDPath = value; }
        }

        private string m_CustomNode;
        /// <summary>
        /// 客户端自定义清单树节点
        /// </summary>
        public String CustomNode
        {
            get { return m_CustomNode; }
            set { m_CustomNode = value; }
        }

        private Dictionary<string, List<Dictionary<string, string>>> m_QBInfo;
        public Dictionary<string, List<Dictionary<string, string>>> QBInfo
        {
            get { return m_QBInfo; }
            set { m_QBInfo = value; }
        }

        public string DQXMMC
        {
            get
            {
                string DQXMMC = "";
                // A new QDCommonImp is built on each read, and the key prefix here is
                // QD_HashTable_, unlike the GZ_HashTable_ prefix used by
                // ResourceHelper.GetQDHashTable.
                DQXMMC = new QDCommonImp().GetFBNodeByQDHashTable("QD_HashTable_" + AlvoRioQD.infor.UseZBTempCode);
                return DQXMMC;
            }
        }

        /// <summary>
        /// 自治版清单转成的清单XML类型，11版标准清单，12版标准清单，12版新疆
        /// </summary>
        string m_ZBEconType;
        public string ZBEconType
        {
            get
            {
                return m_ZBEconType;
            }
            set
            {
                m_ZBEconType = value;
            }
        }

        string m_ZBEconFilter;
        public string ZBEconFilter
        {
            get
            {
                return m_ZBEconFilter;
            }
            set
            {
                m_ZBEconFilter = value;
            }
        }

        string m_ZBEconFilter99;
        public string ZBEconFilter99
        {
            get
            {
                return m_ZBEconFilter99;
            }
            set
            {
                m_ZBEconFilter99 = value;
            }
        }

        string m_XMType;
        public string XMType
        {
            get
            {
                return m_XMType;
            }
            set
            {
                m_XMType = value;
            }
        }

        bool m_IsMutipleEcon;
        public bool IsMutipleEcon
        {
            get
            {
                return m_IsMutipleEcon;
            }
            set
            {
                m_IsMutipleEcon = value;
            }
        }

        string m_DWGCInfo;
        public string DWGCInfo
        {
            set
            {
                m_DWGCInfo = value;
            }
            get
            {
                return m_DWGCInfo;
            }
        }

        private bool m_IsCtrChooseFile = false;

        public bool IsCtrChooseFile
        {
            get { return m_IsCtrChooseFile; }
            set { m_IsCtrChooseFile = value; }
        }

        /// <summary>
        /// 多单位清单
        /// </summary>
        string m_MultiTBQD;
        public string MultiTBQD
        {
            get
            {
                return m_MultiTBQD;
            }
            set
            {
                m_MultiTBQD = value;
            }
        }

        /// <summary>
        /// 是否模拟清单
        /// </summary>
        static bool IS_MOCK_QD = false;
        /// <summary>
        /// Static, so one switch covers every instance. When it is true, QDVersion returns its
        /// stored value and ResourceHelper.LoadAssembly loads from BinPathQD instead of the
        /// executable's folder.
        /// </summary>
        public static bool IsMockQD
        {
            get { return IS_MOCK_QD; }
            set { IS_MOCK_QD = value; }
        }

        /// <summary>
        /// 模拟清单Bin目录
        /// </summary>
        static string ZZ_BINPATH;
        /// <summary>
        /// ResourceHelper.LoadAssembly reads this only while IsMockQD is true, and uses it as a
        /// folder without a trailing separator because LoadAssembly adds one.
        /// </summary>
        public static string BinPathQD
        {
            get { return ZZ_BINPATH; }
            set { ZZ_BINPATH = value; }
        }
    }
}
