/*
 * Holds only string values shared across the 清标 code: names handed to plugin classes, methods and
 * events under the plugin folder, project type codes, open-file filters, keys into the list hash
 * table, QBInfo property names and column suffixes, and result table names and SQL fragments.
 * Nothing here computes. The nested PdfPage class groups the hash-table keys. Every member is
 * const except _strParam, a static field that can be reassigned at run time, which changes the
 * value every later reader sees.
 */
namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 清标使用的常量：插件名称、项目类型、过滤器、清标表名和SQL
    /// </summary>
    public class AssemblyData
    {
        #region 插件
        /// <summary>
        /// 插件目录(相对于程序目录)
        /// </summary>
        public const string BinPath = "\\pdfdlls\\";
        /// <summary>
        /// XSD错误说明插件的类
        /// </summary>
        public const string namespaceClass = "AlvorioXSDCheck.XSDCheckDesc";
        /// <summary>
        /// XSD错误说明插件的静态方法(参数, 错误)
        /// </summary>
        public const string funcXSDCheckDesc = "funcXSDCheckDesc";
        /// <summary>
        /// 传给XSD错误说明插件的参数
        /// </summary>
        public static string _strParam = "QingBiao";
        /// <summary>
        /// 清单转PDF方法
        /// </summary>
        public const string funcConvertXML2PDF = "ConvertXML2PDF";
        /// <summary>
        /// 清单报表PDF生成类
        /// </summary>
        public const string PDFWriteClass = "PDFWriter.QDPDFWriter";
        /// <summary>
        /// 清单报表PDF生成类的进度事件
        /// </summary>
        public const string QDPDFStepEven = "OnStep";
        /// <summary>
        /// 接收清单报表进度的方法(QDCommon)
        /// </summary>
        public const string QDPDFStepMethod = "ImportProgressBar";
        /// <summary>
        /// 清单报表PDF生成类的地区属性
        /// </summary>
        public const string QDPDFDQ = "DQInfo";
        /// <summary>
        /// 清单信息表
        /// </summary>
        public const string QDPDFFileInfoTable = "FileInfo";
        /// <summary>
        /// 投标清单序号
        /// </summary>
        public const string QDPDFTbIndex = "TB";
        /// <summary>
        /// 标底清单序号
        /// </summary>
        public const string QDPDFBdIndex = "BD";
        /// <summary>
        /// 清标类
        /// </summary>
        public const string PDFQBClass = "QB.QDQB";
        /// <summary>
        /// 清标类的进度事件
        /// </summary>
        public const string PDFQBStepEven = "OnStep";
        /// <summary>
        /// 接收清标进度的方法(QDCommon)
        /// </summary>
        public const string PDFQBStepMethod = "QingBiaoProgressBar";
        #endregion

        #region 项目类型
        /// <summary>
        /// 工程
        /// </summary>
        public const string clsProjectGC = "1";
        /// <summary>
        /// 服务
        /// </summary>
        public const string clsProjectFW = "FW";
        /// <summary>
        /// 货物
        /// </summary>
        public const string clsProjectHW = "HW";
        #endregion

        #region 文件过滤
        /// <summary>
        /// Each filter is a semicolon-separated list of wildcard patterns. The HW variants add
        /// *.dat to the matching GC ones, and the KZJ variants drop *.zip.
        /// </summary>
        public const string FilterOpenEconGC = "*.xml;*.zip";
        public const string FilterOpenEconHW = "*.xml;*.zip;*.dat";
        public const string FilterOpenEconZBGC = "*.xml;*.zip";
        public const string FilterOpenEconZBHW = "*.xml;*.zip;*.dat";
        public const string FilterOpenEconKZJGC = "*.xml";
        public const string FilterOpenEconKZJHW = "*.xml;*.dat";
        #endregion

        /// <summary>
        /// 清单信息Hash表的键(以"02_"开头的会被GetQDItems读取)
        /// </summary>
        public class PdfPage
        {
            /// <summary>
            /// All five keys share the 02_ prefix and differ only in the label after it, so a new
            /// key meant to be read with them must keep that exact prefix.
            /// </summary>
            public const string SMProject = "02_项目信息";
            public const string SMFenBD = "02_分包情况";
            public const string SMQZCons = "02_权重系数";
            public const string SMHWZL = "02_商务标";
            public const string SMQZFac = "02_评审要素设置";
        }

        #region 清标信息(QBInfo)
        /// <summary>
        /// These property names are plain words with no prefix, unlike the QHColumn values below,
        /// which are underscore-plus-digit suffixes (_0, _1 and _3, with no _2).
        /// </summary>
        public const string clsPropertyNode = "Node";
        public const string clsPropertyT = "T";
        public const string clsPropertyTSearchInter = "TSearchInter";
        public const string clsPropertySQL = "SQL";
        public const string clsPropertyTag = "Tag";
        /// <summary>
        /// 查询条件
        /// </summary>
        public const string QHColumn0 = "_0";
        /// <summary>
        /// 列定义
        /// </summary>
        public const string QHColumn1 = "_1";
        /// <summary>
        /// 追加查询
        /// </summary>
        public const string QHColumn3 = "_3";
        #endregion

        #region 清标结果表
        public const string TableSearch = "Search";
        public const string TableSingleRate = "SingleRate";
        public const string TableRisk = "Risk";
        public const string TableQHFC = "QHFC";
        public const string SMCulmn8 = "SMRate";
        public const string CommTitleSinglePriceMulRiskRate = "RiskRate";
        public const string CommTitleSinglePriceMulTenderRate = "TenderRate";
        public const string CommTitlePan = "Pan";
        /// <summary>
        /// SqlSelectTable ends in a space and SqlKity is padded on both sides, so plain
        /// concatenation works: SqlSelectTable + TableRisk + SqlKity + "and x=1" gives "select *
        /// from Risk where 1=1 and x=1". The always-true 1=1 lets every added condition start with
        /// "and" without checking whether it is the first.
        /// </summary>
        public const string SqlSelectTable = "select * from ";
        public const string SqlKity = " where 1=1 ";
        /// <summary>
        /// A SQLite schema holds each table name once, so these counts are 0 when SearchHand (or
        /// SearchItem, below) is absent and 1 when it exists; DB.ExecuteToInt returns that as an
        /// int.
        /// </summary>
        public const string SqlSearchIsAutoCreate = "select count(*) from sqlite_master where type='table' and name='SearchHand'";
        public const string SqlSearchIsAutoCreateIterm = "select count(*) from sqlite_master where type='table' and name='SearchItem'";
        #endregion
    }
}
