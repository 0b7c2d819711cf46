/*
 * Defines the contract each regional list handler fills in: checking list XML, turning it into
 * PDF, running the clearing check, building file filters and hash tables, and filling the tree and
 * grid that show clearing results. A subclass reports progress through the two public delegate
 * fields, which stay null until a caller assigns handlers. It reads the shared clearing state
 * through context, which is not stored per instance. Several operations come in overload pairs,
 * one taking project type and related codes explicitly and one without them, and a subclass must
 * implement every abstract member, both overloads included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Alvorio.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 导入进度委托(步骤名称、百分比、用时)
    /// </summary>
    public delegate void ImportProcessHandler(string stepName, int percent, string stepUserTime);

    /// <summary>
    /// 清标进度委托(步骤名称、单位名称、单位工程名称、进度)
    /// </summary>
    public delegate void QBProcessHandler(string stepName, string dwName, string dwgcName, int process);

    /// <summary>
    /// 清单处理基类，各地区实现由AreaIdentAttribute选择
    /// </summary>
    public abstract class QDBase
    {
        /// <summary>
        /// 导入进度
        /// </summary>
        public ImportProcessHandler importProcess;

        /// <summary>
        /// 清标进度
        /// </summary>
        public QBProcessHandler qbProcess;

        /// <summary>
        /// 清标中使用的上下文变量(始终是AlvoRioQD当前的上下文)
        /// </summary>
        protected TBContext context
        {
            // Reads the static AlvoRioQD.context on every access, so all handler instances see the
            // same object, and a replacement there is seen at once.
            get { return AlvoRioQD.context; }
        }

        /// <summary>
        /// 解压对象
        /// </summary>
        protected ZipFile ZipFile = new ZipFile();

        /// <summary>
        /// 地区代码表格各段之间的分隔符
        /// </summary>
        public string JsonSeparator
        {
            // This is a fixed two-character separator: segments joined as "A^^B" split back into A
            // and B, so no segment may itself contain ^^.
            get { return "^^"; }
        }

        public abstract string CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode);

        public abstract string CheckQDXML(string AreaName, string XmlFilePath);

        public abstract void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile,
            string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null);

        public abstract void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile,
            string OutPDF, string[] ExtFile = null);

        /// <summary>
        /// Takes both a raw DbConnection and an Enterprise Library Database, along with two DLL
        /// paths, three list XML arguments and the DQInfo string.
        /// </summary>
        public abstract void CallQDCheck(string PDFWriterDllPath, string QBDllPath, DbConnection conn, Database db,
            string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo);

        public abstract string GenDQTable(string dllPath, string qdPath, string XMType = "");

        public abstract Dictionary<string, string[]> GetQDHashTable(string XMType, string BiaoDuanType, string ZBQDPath = "");

        public abstract Dictionary<string, string[]> GetQDHashTable(string ZBQDPath = "");

        public abstract string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "");

        public abstract string GetEconTBFileFilter(string EconTBFileFilter, string ZBQDPath = "");

        public abstract string GetEconZBFileFilter(string orgEconZBFileFilter, string XMType, string ZBQDPath = "");

        public abstract string GetEconKZJFileFilter(string orgEconKZJFileFilter, string ZBQDPath = "");

        /// <summary>
        /// Returns the version and hands back a second path through FinalQDPath; econ defaults to
        /// TBContext.Econ.ZB.
        /// </summary>
        public abstract string GetQDVersion(string QDPath, out string FinalQDPath, TBContext.Econ econ = TBContext.Econ.ZB);

        public abstract string QDImportCheck(string XMLPath, string ZBQDPath = "");

        public abstract bool QDExtCheck(string XMLPath, string ZBQDPath = "");

        public abstract string GetOrgEconTBFile(string econPath);

        public abstract string GetOrgEconXml(string econPath);

        public abstract string GetEconZBFile(string orgPath);

        public abstract string GetQDTips();

        public abstract string GetNodeByQDHashTable(string nodeName);

        public abstract string GetFBNodeByQDHashTable(string nodeName);

        /// <summary>
        /// Returns a success flag and fills map through the out parameter, so an implementation
        /// must assign map on every path, including when it returns false.
        /// </summary>
        public abstract bool GetInfoList(string filePath, out Dictionary<string, string> map);

        public abstract void GetQDItems(string filePath, out Dictionary<string, string> outMap);

        public abstract Dictionary<string, string> GetSpecialKeyValue(string filePath);

        public abstract void LoadTreeQB(TreeView tv);

        /// <summary>
        /// Fills the grid and also hands back the shown table and a text dictionary through out
        /// parameters; tp is an int code and errorCode is a non-generic Hashtable.
        /// </summary>
        public abstract void ShowTableQB(DataGridView dgDataShow, string title, out DataTable outTable,
            string TableName, int tp, DB db, List<string> lstTxt, out Dictionary<string, string> outDicTxt,
            string cbxDWGC, Hashtable errorCode);
    }
}
