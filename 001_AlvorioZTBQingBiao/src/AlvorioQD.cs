/*
 * Acts as a static front for the bid-clearing engine (清标). Init passes a settings map to
 * GetInstance, which rebuilds the shared ProjectInfor and TBContext from that map and chooses one
 * QDBase implementation. The check, PDF, table and hash-table methods then hand their calls to
 * that chosen instance. The implementation is found by reflection over the executing assembly:
 * each type's AreaIdentAttribute is compared against the region, service area, XSD area, project
 * type, section type and supplied-materials values, and QDCommonImp is used when nothing matches.
 * Because qdBase, infor and context are static and shared, Init must run before any forwarding
 * call, and a later Init replaces all three.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Alvorio.ZTB.QingBiao.Common;
using System.Web;
using System.Security.Cryptography;

namespace Alvorio.ZTB.QingBiao
{
    /// <summary>
    /// 清标系统委托
    /// </summary>
    public class AlvoRioQD
    {
        /// <summary>
        /// Stays null until Init runs, so calling any of the forwarding methods below first throws
        /// a NullReferenceException.
        /// </summary>
        public static QDBase qdBase;
        /// <summary>
        /// Both objects are replaced on every GetInstance call, so a reference taken earlier
        /// through GetProjectInfor keeps pointing at the old object.
        /// </summary>
        public static ProjectInfor infor = new ProjectInfor();
        public static TBContext context = new TBContext(); //清标中使用的上下文变量



        /// <summary>
        /// 对象初始化
        /// </summary>
        /// <param name="map">初始化参数表</param>
        /// <returns>成功为1，否则为0</returns>
        public static int Init(Dictionary<string, string> map)
        {
            // Stores the chosen implementation in the shared field that every forwarding method
            // reads.
            qdBase = GetInstance(map);
            if (qdBase == null)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Builds the shared state and picks the implementation in a fixed order: read the map,
        /// fill infor and context, optionally load list and XSD data, load clearing options, then
        /// scan for a matching region type. The attribute matching reads the infor and context
        /// fields set here, so those assignments must come before the scan.
        /// </summary>
        public static QDBase GetInstance(Dictionary<string, string> map)
        {
            // A missing key leaves its setting as an empty string, never null; AttributeFit treats
            // these values as plain strings and compares them with Equals.
            string area = ""; //软件地区
            if (map.ContainsKey("软件地区"))
            {
                area = map["软件地区"];
            }
            string clsDiQuCode = "";//安装地区代码
            if (map.ContainsKey("安装地区代码"))
            {
                clsDiQuCode = map["安装地区代码"];
            }
            string AreaName = "";//服务地区代码
            if (map.ContainsKey("服务地区代码"))
            {
                AreaName = map["服务地区代码"];
            }
            string clsProjectType = "";//项目类型
            if (map.ContainsKey("项目类型"))
            {
                clsProjectType = map["项目类型"];
            }
            string clsBiaoDuanType = "";//标段类型
            if (map.ContainsKey("标段类型"))
            {
                clsBiaoDuanType = map["标段类型"];
            }
            string strUseZBTempCode = "";//使用招标定义的甲供材料品目及甲供设备附录表
            if (map.ContainsKey("使用招标定义的甲供材料品目及甲供设备附录表"))
            {
                strUseZBTempCode = map["使用招标定义的甲供材料品目及甲供设备附录表"];
            }
            string strXSDCheckArea = "";  //XSD校验文件区域
            if (map.ContainsKey("XSD校验文件区域"))
            {
                strXSDCheckArea = map["XSD校验文件区域"];
            }
            string AssemblyDependentList = "";
            if (map.ContainsKey("PDFWriter程序"))
            {
                AssemblyDependentList = map["PDFWriter程序"];
            }
            string strTemplatePath = "";//模板路径
            if (map.ContainsKey("模板路径"))
            {
                strTemplatePath = map["模板路径"];
            }
            string strTBQDPath = ""; //招标清单
            if(map.ContainsKey("招标清单"))
            {
                strTBQDPath = map["招标清单"];
            }
            string strTBQDFilter = ""; //招标清单筛选
            if (map.ContainsKey("招标清单筛选"))
            {
                strTBQDFilter = map["招标清单筛选"];
            }
            string strZBEconType = ""; //招标造价文件类型
            if (map.ContainsKey("招标造价文件类型"))
            {
                strZBEconType = map["招标造价文件类型"];
            }
            string strZBEconFilter = ""; //招标造价文件筛选
            if (map.ContainsKey("招标造价文件筛选"))
            {
                strZBEconFilter = map["招标造价文件筛选"];
            }
            string strUseZBFile = ""; //招标文件
            if (map.ContainsKey("招标文件"))
            {
                strUseZBFile = map["招标文件"];
            }
            string strXMName = "";
            if (map.ContainsKey("项目名称"))
            {
                strXMName = map["项目名称"];
            }
            string strQDoption = ""; //多清单选项
            if (map.ContainsKey("多清单选项"))
            {
                strQDoption = map["多清单选项"];
            }

            // New objects are created here rather than reused, so no value from a previous Init
            // carries over.
            infor = new ProjectInfor();
            context = new TBContext();
            context.Area = area;
            context.SoftDQInfo = clsDiQuCode;
            infor.AreaName = AreaName;
            infor.UseZBFileGuid = strUseZBFile; //招标文件

            // With no project name, the map's project type is used unchanged. Otherwise the type
            // resolved from the template path and project name wins, unless that lookup returns
            // empty, in which case the map value is used again.
            if (string.IsNullOrEmpty(strXMName))
            {
                infor.XMType = clsProjectType;
            }
            else
            {
                string strFinalProjectType = ComFunction.GetActXMType(strTemplatePath, strXMName);
                infor.XMType = string.IsNullOrEmpty(strFinalProjectType) ? clsProjectType : strFinalProjectType;
            }
            
            infor.BiaoDuanType = clsBiaoDuanType;
            infor.UseZBTempCode = strUseZBTempCode;
            context.XSDCheckArea = strXSDCheckArea;
            context.TemplatePath = strTemplatePath;
            context.TBQDPath = strTBQDPath;
            context.TBQDFilter = strTBQDFilter;
            context.ZBEconType = strZBEconType;
            context.ZBEconFilter = strZBEconFilter;
            context.XMType = infor.XMType;
            context.MultiTBQD = strQDoption;

            // When no list info exists for the install region code, this returns at once. The
            // version lookup, XSD code loading, QBInfo loading and the reflection scan are all
            // skipped.
            if (string.IsNullOrEmpty(ResourceHelper.GetQDInfo(context.SoftDQInfo)))
            {
                return new QDCommonImp();
            }
            //初始化预算招标文件对象
            if (!string.IsNullOrEmpty(AssemblyDependentList))
            {
                string totalQdPath = "";
                // A temporary QDCommonImp is used only to resolve the final list path for the
                // tender (ZB) econ type. That path then decides infor.IsHaveNode.
                new QDCommonImp().GetQDVersion(AssemblyDependentList, out totalQdPath,TBContext.Econ.ZB);
                infor.IsHaveNode = ComFunction.GetQDIsHaveNode(totalQdPath);
                //得到单位工程信息
                ComFunction.GetDWGCInfo(AssemblyDependentList);
                //得到XSD校验文件代码
                ComFunction.GetXsdCode();
            }
            //根据招标清单重置SJLXBM字段
            if (!string.IsNullOrEmpty(strTBQDPath))
            {
                // This runs after the GetXsdCode step above, so when both apply this reset is
                // applied last.
                ComFunction.ResetXSDCodeByQDFilter(strTBQDPath);
            }
            //得到清标选项
            context.QBInfo = ComFunction.GetQBInfoContent();
            //得到qd对象
            QDBase dqqd = null;
            // Only types that derive from, or implement, QDBase and carry at least one
            // AreaIdentAttribute are considered.
            foreach (Type dqmethod in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (IsBaseOfType(dqmethod, typeof(Alvorio.ZTB.QingBiao.Common.QDBase)))
                {
                    object[] attrs = dqmethod.GetCustomAttributes(typeof(AreaIdentAttribute), true);   
                    if (!(attrs == null || attrs.Length == 0))
                    {
                        foreach (AreaIdentAttribute attr in attrs)
                        {
                            // An empty attribute field matches any value. For example, a type
                            // tagged ("98","","","","","") matches every call whose SoftDQInfo is
                            // exactly "98".
                            if(AttributeFit(context.SoftDQInfo,attr.SoftDQInfo)
                                && AttributeFit(infor.AreaName,attr.AreaName)
                                && AttributeFit(context.XSDCheckArea,attr.XSDCode)
                                &&AttributeFit(infor.XMType,attr.ProjectType)
                                &&AttributeFit( infor.BiaoDuanType,attr.BiaoDuanType)
                                && AttributeFit(infor.UseZBTempCode, attr.UseZBTempCode))
                            {
                                // Only the inner loop is left here, so once one type has been
                                // created, later matching types are skipped. The first match in
                                // enumeration order is the one kept.
                                if (dqqd != null)
                                {
                                    break;
                                }
                                dqqd=Activator.CreateInstance(dqmethod) as QDBase;
                                break;
                            }
                        }
                    }
                }
            }
            // Falls back to the shared common implementation when no region type matched.
            if (dqqd == null)
            {
                return new QDCommonImp();
            }
            return dqqd;
        }
        /// <summary>
        /// 检查清单文件
        /// </summary>
        /// <param name="AreaName">地区标志</param>
        /// <param name="XmlFilePath">清单地址</param>
        /// <param name="clsDiQu">集中地区代码</param>
        /// <param name="clsProjectType">项目类型</param>
        /// <param name="clsBiaoDuanType">标段类型</param>
        /// <param name="strUseZBTempCode">使用招标定义的甲供材料品目及甲供设备附录</param>
        /// <returns>返回清单状态，成功为空，否则为清单文件错误内容。</returns>
        public static String CheckQDXML(string AreaName, string XmlFilePath, string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode)
        {
            // The static methods from here on add no logic of their own; each passes its arguments
            // straight to the instance chosen in Init.
            return qdBase.CheckQDXML(AreaName, XmlFilePath, clsDiQu, clsProjectType, clsBiaoDuanType, strUseZBTempCode);
        }
        /// <summary>
        /// 检查清单文件
        /// </summary>
        /// <param name="AreaName">地区代码，根据xsd校验文件规则定义，在open时确定</param>
        /// <param name="XmlFilePath">清单地址</param>
        /// <returns>返回清单状态，成功为空，否则为清单文件错误内容。</returns>
        public static String CheckQDXML(string AreaName, string XmlFilePath)
        {
            return qdBase.CheckQDXML(AreaName, XmlFilePath);
        }

        /// <summary>
        /// 生成PDF报表文件接口
        /// </summary>
        /// <param name="obj">生成文件需用对象指针</param>
        /// <param name="tp">对象类型</param>
        /// <param name="XMLPath">对象XML文件路径</param>
        /// <param name="SMPDFFile">首页生成PDF文件路径</param>
        /// <param name="CoverPDFFile">封面生成PDF文件路径</param>
        /// <param name="OutPDF">生成PDF文件路径</param>
        /// <param name="XMType">项目类型，可以为空，自动获取</param>
        /// <param name="BiaoDuanType">标段类型，可以为空，自动获取</param>
        /// <param name="AreaName">地区标志</param>
        /// <param name="ExtFile">附件</param>
        public static void ConvertXML2PDF(Object obj, Type tp, string XMLPath, string SMPDFFile,
            string CoverPDFFile, string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            qdBase.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName, ExtFile);
        }
        /// <summary>
        /// 生成PDF报表文件接口
        /// </summary>
        /// <param name="obj">生成文件需用对象指针</param>
        /// <param name="tp">对象类型</param>
        /// <param name="XMLPath">对象XML文件路径</param>
        /// <param name="SMPDFFile">首页生成PDF文件路径</param>
        /// <param name="CoverPDFFile">封面生成PDF文件路径</param>
        /// <param name="OutPDF">生成PDF文件路径</param>
        /// <param name="ExtFile"> 附件</param>
        public static void ConvertXML2PDF(Object obj, Type tp, string XMLPath, string SMPDFFile,
            string CoverPDFFile, string OutPDF, string[] ExtFile = null)
        {
            qdBase.ConvertXML2PDF(obj, tp, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, ExtFile);
        }
        /// <summary>
        /// 清单主处理
        /// </summary>
        /// <param name="PDFWriterDllPath">清单报表PDF生成组件所在地址</param>
        /// <param name="QBDllPath">清标PDF生成组件所在地址</param>
        /// <param name="conn">数据库连接对象</param>
        /// <param name="db">数据库对象</param>
        /// <param name="ZBQDXML">招标清单XML</param>
        /// <param name="TBQDXML">投标清单XML</param>
        /// <param name="BDQDXML">标底清单XML</param>
        /// <param name="DQInfo">地区信息</param>
        public static void CallQDCheck(string PDFWriterDllPath, string QBDllPath, DbConnection conn, Database db,
            string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            qdBase.CallQDCheck(PDFWriterDllPath, QBDllPath, conn, db, ZBQDXML, TBQDXML, BDQDXML, DQInfo);
        }
        /// <summary>
        /// 生成对比表
        /// </summary>
        /// <param name="dllPath">对比生成程序所在路径</param>
        /// <param name="qdPath">清单所在路径</param>
        /// <param name="XMType">项目类型</param>
        public static string GenDQTable(string dllPath, string qdPath, string XMType = "")
        {
            return qdBase.GenDQTable(dllPath, qdPath, XMType);
        }

        public static Dictionary<string, string[]> GetQDHashTable(string XMType, string BiaoDuanType, string ZBQDPath = "")
        {
            return qdBase.GetQDHashTable(XMType, BiaoDuanType, ZBQDPath);
        }

        public static Dictionary<string, string[]> GetQDHashTable(string ZBQDPath = "")
        {
            return qdBase.GetQDHashTable(ZBQDPath);
        }

        public static string GetQDVersion(string ZBQDPath, out string FinalQDPath)
        {
            // The econ type is always the tender (ZB) kind here; callers of this wrapper cannot
            // choose another.
            return qdBase.GetQDVersion(ZBQDPath, out FinalQDPath,TBContext.Econ.ZB);
        }
        public static string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "")
        {
            return qdBase.GetEconTBFileFilter(EconTBFileFilter,  XMType, ZBQDPath);
        }
        public static string GetEconTBFileFilter(string EconTBFileFilter,  string ZBQDPath = "")
        {
            return qdBase.GetEconTBFileFilter(EconTBFileFilter, ZBQDPath);
        }

        public static bool QDExtCheck(string XMLPath, string ZBQDPath = "")
        {
            return qdBase.QDExtCheck(XMLPath, ZBQDPath);
        }

        public static string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            return qdBase.QDImportCheck(XMLPath, ZBQDPath);
        }

        /// <summary>
        /// 获取投标单位原始文件
        /// </summary>
        /// <param name="econPath"></param>
        /// <returns></returns>
        public static string GetOrgEconTBFile(string econPath)
        {
            return qdBase.GetOrgEconTBFile(econPath);
        }

        /// <summary>
        /// 获取投标单位原始文件XML
        /// </summary>
        /// <param name="econPath"></param>
        /// <returns></returns>
        public static string GetOrgEconXml(string econPath)
        {
            return qdBase.GetOrgEconXml(econPath);
        }
        /// <summary>
        /// An empty or null attribute value means "no constraint" and matches anything. Otherwise
        /// the match is an exact, case-sensitive string equality, so "98" matches "98" but not "".
        /// </summary>
        private static bool AttributeFit(String param, string attr)
        {
            if (String.IsNullOrEmpty(attr))
            {
                return true;
            }
            if (param.Equals(attr))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Walks up the base-type chain one level per call and reports whether baseType is the type
        /// itself, one of its interfaces, or an ancestor.
        /// </summary>
        private static bool IsBaseOfType(Type tp, Type baseType)
        {
            if (tp == null)
            {
                return false;
            }
            if (tp == baseType)
            {
                return true;
            }
            // The interface lookup uses baseType's full name, as ToString returns it.
            if (tp.GetInterface(baseType.ToString()) != null)
            {
                return true;
            }
            if (tp == typeof(Object))
            {
                return false;
            }
            // The recursion ends either at Object or when BaseType is null, as it is for
            // interfaces, and both cases return false.
            return IsBaseOfType(tp.BaseType, baseType);
        }

        /// <summary>
        /// 获取项目信息
        /// </summary>
        /// <returns></returns>
        public static ProjectInfor GetProjectInfor()
        {
            // Returns the instance built by the most recent GetInstance call, or the initial empty
            // one if Init has not run.
            return infor;
        }
    }
}
