/*
 * For area 21, builds a post-information table from the submitted Access database and turns list
 * checking off. GenDQTable takes a project id from GetEconGCInfo and queries the Project table for
 * it. It fills a one-row, three-column table and returns the table name, title and JSON joined by
 * '#'; with no info it defers to the base. CheckQDXML returns an empty string for every input
 * without calling the base check.
 */
using Alvorio.Data;
using Alvorio.ZTB.QingBiao.Common;
using System;
using System.Data;
using System.Linq;

namespace Alvorio.ZTB.QingBiao.DQImplementation._21
{
    /// <summary>
    /// 辅家项目
    /// </summary>
    [AreaIdent("21", "", "", "1", "", "")]
    internal class AnHuiFJ21Imp : QDCommon
    {
        /// <summary>
        /// 工程经济专业岗位信息(岗位名称|岗位编码)
        /// </summary>
        public override string GenDQTable(string dllPath, string path, string XMType = "")
        {
            string gcgs = ComFunction.GetEconGCInfo();
            if (string.IsNullOrEmpty(gcgs))
            {
                return base.GenDQTable(dllPath, path, XMType);
            }

            //从提交的文件查询
            string path_db = ComFunction.GetEconTBFile(TBContext.EconType.mdb, path);
            string tablename = "";
            string 标题 = "";

            DataTable dt = new DataTable("工程经济专业岗位信息");
            dt.Columns.Add(new DataColumn("工程经济专业岗位"));
            dt.Columns.Add(new DataColumn("岗位编码"));
            dt.Columns.Add(new DataColumn("负责人姓名"));
            // Only arrgcgs[0] is used, as the ProjectId; a value without '|' gives one element
            // holding all of it.
            string[] arrgcgs = gcgs.Split('|');
            try
            {
                tablename = "Project";
                标题 = "工程经济专业岗位信息";
                DB db = new DB(Connection.GetConnectionString_Access2007(path_db), ProviderType.Access);
                // Single quotes are doubled so the id stays a single SQL literal.
                string sql = @"select * from Project where  ProjectId = '" + arrgcgs[0].Replace("'", "''") + "'";
                DataTable xinxi = db.ExecuteDataView(sql).Table;
                DataRow dr = dt.NewRow();
                dr["工程经济专业岗位"] = "初步设计概算岗位";
                // The code comes from the first row whose designer post is the design-estimate
                // post; with no such row it is empty.
                xinxi.DefaultView.RowFilter = "设计工程师岗位 = '设计概算'";
                if (xinxi.DefaultView.Count > 0)
                {
                    dr["岗位编码"] = xinxi.DefaultView[0]["设计概算岗位编码"].ToString();
                }
                else
                {
                    dr["岗位编码"] = "";
                }
                // This filter replaces the previous one. The name column takes the design-estimate
                // code of the first row where it is non-empty, or else copies the code chosen
                // above.
                xinxi.DefaultView.RowFilter = "设计概算岗位编码 <> ''";
                if (xinxi.DefaultView.Count > 0)
                {
                    dr["负责人姓名"] = xinxi.DefaultView[0]["设计概算岗位编码"].ToString() == "" ? dr["岗位编码"] : xinxi.DefaultView[0]["设计概算岗位编码"].ToString();
                }
                else
                {
                    dr["负责人姓名"] = dr["岗位编码"];
                }
                // The row is added only after both lookups, so any exception leaves the table
                // without rows. The name and title set at the top of the try are still returned
                // with it.
                dt.Rows.Add(dr);
                db.CloseConn();
            }
            catch
            {
            }
            return tablename + "#" + 标题 + "#" + JSONHelper.JsonSerializer(dt);
        }
        public override void ConvertXML2PDF(object obj, Type tp, string XMLPath, string SMPDFFile, string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (AreaName == "ProjectKBZB")//开标记录表生成
            {
                base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, "Project", null);//虚拟区域来生成开标记录表
                return;
            }
            base.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName);
        }
        /// <summary>
        /// 校验清单
        /// </summary>
        /// <param name="XmlFilePath"></param>
        /// <param name="clsDiQu"></param>
        /// <param name="clsProjectType"></param>
        /// <param name="clsBiaoDuanType"></param>
        /// <returns></returns>
        public override string CheckQDXML(string AreaName, 
            string XmlFilePath, 
            string clsDiQu, 
            string clsProjectType, 
            string clsBiaoDuanType, 
            string strUseZBTempCode)
        {
            return "";
        }
    }
}
