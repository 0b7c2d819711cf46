using DelSole.DotZLibCompressor;
using Alvorio.Data;
using AlvorioXSDCheck;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Alvorio.ZTB.QingBiao.Common
{
    /// <summary>
    /// 清单公用类
    /// </summary>
    /// <remarks>date:2016-1-11 </remarks>
    internal abstract class QDCommon : QDBase
    {
        /// <summary>
        /// XML校验
        /// </summary>
        /// <param name="AreaName">清标系统地区名</param>
        /// <param name="XmlFilePath">清标的XML文件路径</param>
        /// <param name="clsDiQu">地区类型</param>
        /// <param name="clsProjectType">项目类型</param>
        /// <param name="clsBiaoDuanType">标段类型</param>
        /// <param name="strUseZBTempCode">XSD模板文件类型</param>
        /// <returns>错误信息</returns>
        public override string CheckQDXML(string AreaName, string XmlFilePath,string clsDiQu, string clsProjectType, string clsBiaoDuanType, string strUseZBTempCode)      // 动态引用
        {
            if (!string.IsNullOrEmpty(context.QDHandAreaPath))
            {
                context.CustomNode = GetNodeByQDHashTable("XSD校验");   //自定义制作调用

                ZtbQingBiaoProxy ztbService = new ZtbQingBiaoProxy();
                QingBiaoInfo info;

                // A custom XSD node replaces the default area name. Proxy errors come back in
                // ErrorInfo, not as exceptions.
                if (string.IsNullOrEmpty(context.CustomNode))
                {
                    info = ztbService.CheckQDXSD(context.QDHandAreaPath, XmlFilePath, "AreaNameDefault");
                }
                else
                {
                    info = ztbService.CheckQDXSD(context.QDHandAreaPath, XmlFilePath, context.CustomNode);
                }

                if (!string.IsNullOrEmpty(info.ErrorInfo))
                {
                    Golobal.Log.Error(info.ErrorInfo);
                    throw new Exception(info.ErrorInfo);
                }
                else
                {
                    return info.Message;
                }
            }

            string diQu;
            FileXSDCheck xsdCheck = new FileXSDCheck();
            // The three trailing empty strings leave the optional check inputs unset. diQu comes
            // back as the area the file was checked against.
            List<string> errorList = xsdCheck.CheckXSDFile(XmlFilePath, clsDiQu, clsProjectType, 
                clsBiaoDuanType, "AreaNameDefault", strUseZBTempCode, "",
                "", "", out diQu);

            MethodInfo methodInfo = GetXSDCheckDescMethod(AreaName);

            string allerror = "";
            foreach (string strError in errorList)
            {
                string strDesc = strError;
                if (methodInfo != null)
                {
                    // The description plug-in is a static method taking the shared parameter and
                    // the raw error text. Without it, the raw errors are shown unchanged.
                    strDesc = methodInfo.Invoke(null, new object[] { AssemblyData._strParam, strError }).ToString();    // 动态引用
                }
                allerror = allerror + strDesc + "\r\n\r\n";

            }
            // The area name is put in front only when there are errors, so an empty string means
            // the file passed.
            if (allerror != "")
            {
                allerror = diQu + "\r\n\r\n" + allerror;
            }
            return allerror;
        }

        /// <summary>
        /// XML校验
        /// </summary>
        /// <param name="AreaName">清标系统地区名</param>
        /// <param name="XmlFilePath">清标的XML文件路径</param>
        /// <returns>错误信息</returns>
        public override string CheckQDXML(string AreaName, string XmlFilePath)
        {
            return CheckQDXML(AreaName, XmlFilePath,
                AlvoRioQD.context.XSDCheckArea, AlvoRioQD.GetProjectInfor().XMType,
                AlvoRioQD.GetProjectInfor().BiaoDuanType, AlvoRioQD.GetProjectInfor().UseZBTempCode);
        }

        /// <summary>
        /// 获取XSDCheckDesc方法
        /// </summary>
        /// <param name="AreaName">清标系统地区名</param>
        /// <returns>MethodInfo</returns>
        public MethodInfo GetXSDCheckDescMethod(string AreaName)
        {
            // Plug-in lookup order: "AreaName.dll", then "AreaName_" with the project area, then
            // "AreaName_" with the XSD area, then "AreaName.dll" again. The last fallback is the
            // bare base path plus ".dll". LoadFile throws if nothing exists, so the null checks
            // below catch only a missing type or method.
            string strFile = Application.StartupPath + AssemblyData.BinPath + AreaName + ".dll";
            // In mock mode the same search runs under BinPathQD instead of the startup folder.
            if (TBContext.IsMockQD)
            {
                strFile = TBContext.BinPathQD + AssemblyData.BinPath + AreaName + ".dll";

                if (!File.Exists(strFile))
                {
                    // 再使用地区
                    strFile = TBContext.BinPathQD + AssemblyData.BinPath + AreaName + "_" + AlvoRioQD.GetProjectInfor().AreaName + ".dll";
                }

                if (!File.Exists(strFile))
                {
                    // 再使用地区
                    strFile = TBContext.BinPathQD + AssemblyData.BinPath + AreaName + "_" + AlvoRioQD.context.XSDCheckArea + ".dll";
                }

                if (!File.Exists(strFile))
                {
                    strFile = TBContext.BinPathQD + AssemblyData.BinPath + AreaName + ".dll";
                }

                if (!File.Exists(strFile))
                {
                    strFile = TBContext.BinPathQD + ".dll";
                }
            }
            else
            {
                //优先取地区
                if (!File.Exists(strFile))
                {
                    strFile = Application.StartupPath + AssemblyData.BinPath + AreaName + "_" + AlvoRioQD.GetProjectInfor().AreaName + ".dll";
                }

                if (!File.Exists(strFile))
                {
                    strFile = Application.StartupPath + AssemblyData.BinPath + AreaName + "_" + AlvoRioQD.context.XSDCheckArea + ".dll";
                }

                if (!File.Exists(strFile))
                {
                    strFile = Application.StartupPath + AssemblyData.BinPath + AreaName + ".dll";
                }

                if (!File.Exists(strFile))
                {
                    strFile = Application.StartupPath + ".dll";
                }
            }

            //赋值给动态DLL
            Assembly project = Assembly.LoadFile(strFile);
            if (project == null)
            {
                return null;
            }
            else
            {
                Type tp = project.GetType(AssemblyData.namespaceClass);
                if (tp == null)
                {
                    return null;
                }
                else
                {
                    MethodInfo methodInfo = tp.GetMethod(AssemblyData.funcXSDCheckDesc);
                    return methodInfo;
                }
            }

        }

        /// <summary>
        /// XML转成PDF(调用子程序)
        /// </summary>
        /// <param name="obj">调用类</param>
        /// <param name="tp">清标类型</param>
        /// <param name="XMLPath">清标XML文件路径</param>
        /// <param name="SMPDFFile">清标上面部分PDF路径</param>
        /// <param name="CoverPDFFile">清标封面PDF路径</param>
        /// <param name="OutPDF">清标路径</param>
        /// <param name="XMType">项目类型</param>
        /// <param name="BiaoDuanType">标段类型</param>
        /// <param name="AreaName">清标系统地区类型</param>
        public override void ConvertXML2PDF(object obj, Type tp,
           string XMLPath, string SMPDFFile, string CoverPDFFile,
           string OutPDF, string XMType, string BiaoDuanType, string AreaName, string[] ExtFile = null)
        {
            if (!string.IsNullOrEmpty(context.QDHandAreaPath))   // 手动制作调用
            {
                ZtbQingBiaoProxy ztbService = new ZtbQingBiaoProxy();
                // The service call is given 12000 as its wait limit. Errors from the proxy come
                // back in ErrorInfo, not as exceptions, so they are logged and rethrown here.
                QingBiaoInfo info = ztbService.ConvertQDPDF(context.QDHandAreaPath, XMLPath, SMPDFFile, CoverPDFFile, OutPDF, XMType, BiaoDuanType, context.XSDCheckArea, "AreaNameDefault","", 12000);
                if (!string.IsNullOrEmpty(info.ErrorInfo))
                {
                    Golobal.Log.Error(info.ErrorInfo);
                    throw new Exception(info.ErrorInfo);
                }
                else
                {
                    return;
                }
            }

            // The eight-string overload is preferred. Older plug-ins expose only a five-argument
            // version, which cannot take the project type, section type or area. ExtFile is never
            // passed on.
            MethodInfo methodInfo = tp.GetMethod(AssemblyData.funcConvertXML2PDF,
            new Type[] { typeof(string), typeof(string), typeof(string), typeof(string), 
                typeof(string), typeof(string), typeof(string), typeof(string) });
            if (methodInfo != null)
            {
                methodInfo.Invoke(obj, new object[] { "AreaNameDefault", XMLPath, SMPDFFile, 
                    CoverPDFFile, OutPDF, XMType, BiaoDuanType, AreaName });
            }
            else
            {
                // GetMethod without types throws AmbiguousMatchException if the name is
                // overloaded.
                methodInfo = tp.GetMethod(AssemblyData.funcConvertXML2PDF);
                methodInfo.Invoke(obj, new object[] { "AreaNameDefault", XMLPath, SMPDFFile, 
                    CoverPDFFile, OutPDF });
            }
        }

        /// <summary>
        /// XML转成PDF(调用子程序)
        /// </summary>
        /// <param name="obj">调用类</param>
        /// <param name="tp">清标类型</param>
        /// <param name="XMLPath">清标XML文件路径</param>
        /// <param name="SMPDFFile">清标上面部分PDF路径</param>
        /// <param name="CoverPDFFile">清标封面PDF路径</param>
        /// <param name="OutPDF">清标路径</param>
        public override void ConvertXML2PDF(object obj, Type tp,
           string XMLPath, string SMPDFFile, string CoverPDFFile,
           string OutPDF, string[] ExtFile = null)
        {
            ConvertXML2PDF(obj, tp,
                XMLPath, SMPDFFile, CoverPDFFile,
                OutPDF, AlvoRioQD.GetProjectInfor().XMType,
                AlvoRioQD.GetProjectInfor().BiaoDuanType,
                AlvoRioQD.GetProjectInfor().AreaName, ExtFile);
        }

        /// <summary>
        /// 进度条执行方法(包括文字和按钮说明)
        /// </summary>
        /// <param name="percent">百分比(0-100)</param>
        /// <param name="stepName">文件名称或进度百分比</param>
        /// <param name="stepUserTime">用时</param>
        internal void ImportProgressBar(string stepName, int percent, string stepUserTime)
        {
            if (importProcess != null)
            {
                importProcess(stepName, percent, stepUserTime);
            }
        }

        internal void QingBiaoProgressBar(string StepName, string DWName, string DWGCName, int process)
        {
            if (qbProcess != null)
            {
                qbProcess(StepName, DWName, DWGCName, process);
            }
        }

        /// <summary>
        /// 调用清标算法文件
        /// </summary>
        /// <param name="PDFWriterDllPath">清标算法路径</param>
        /// <param name="QBDllPath">清标DLL路径</param>
        /// <param name="conn">连接</param>
        /// <param name="db">数据库</param>
        /// <param name="ZBQDXML">招标清单</param>
        /// <param name="TBQDXML">投标清单</param>
        /// <param name="BDQDXML">并单清单</param>
        /// <param name="DQInfo">地区信息</param>
        public override void CallQDCheck(string PDFWriterDllPath, string QBDllPath, DbConnection conn,
            Database db, string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            if (!string.IsNullOrEmpty(context.QDHandAreaPath))   // 手动制作调用
            {
                // The handmade path closes the database connection before handing over to the
                // proxy, which works from the XML files rather than the open database.
                conn.Close();

                string pstrTmpFile = context.TemplateTmpPath + @"\QBMaker6\Result.xml";     // 生成到临时文件

                ZtbQingBiaoProxy ztbService = new ZtbQingBiaoProxy();
                QingBiaoInfo info = ztbService.DoQingBiao(context.QDHandAreaPath, ZBQDXML, TBQDXML, pstrTmpFile, "");
                if (!string.IsNullOrEmpty(info.ErrorInfo))
                {
                    Golobal.Log.Error(info.ErrorInfo);
                    throw new Exception(info.ErrorInfo);
                }
                else
                {
                    return;
                }
            }

            // The bidder list is first turned into its tender form, so the bytes passed to the
            // writer below come from that file and not from the original path.
            TBQDXML = ComFunction.GetEconTBFile(TBQDXML);

            Assembly assQDPDF = Assembly.LoadFile(PDFWriterDllPath);
            Type typeQDPDF = assQDPDF.GetType(AssemblyData.PDFWriteClass);
            object objQDPDF = Activator.CreateInstance(typeQDPDF);
            EventInfo chuliEvent = typeQDPDF.GetEvent(AssemblyData.QDPDFStepEven);
            MethodInfo methodQDPDFStep = this.GetType().GetMethod(AssemblyData.QDPDFStepMethod, BindingFlags.Instance | BindingFlags.NonPublic);
            // The step event is bound by reflection to a non-public instance method of the runtime
            // class named in AssemblyData. If that method is missing or its signature differs,
            // CreateDelegate throws.
            Delegate chuliHandler = Delegate.CreateDelegate(chuliEvent.EventHandlerType, this, methodQDPDFStep);
            chuliEvent.AddEventHandler(objQDPDF, chuliHandler);

            // The area info has to be set before AddInstance. The first overload prepares the
            // table for the bidder index; the second loads the bidder XML into it.
            typeQDPDF.GetProperty(AssemblyData.QDPDFDQ).SetValue(objQDPDF, DQInfo, null);
            typeQDPDF.GetMethod("AddInstance", new Type[] { 
                typeof(string), typeof(string), typeof(Database), typeof(DbConnection)
                }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, AssemblyData.QDPDFTbIndex, db, conn });
            typeQDPDF.GetMethod("AddInstance", new Type[] {
                typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), 
                typeof(string), typeof(string)
                }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, AssemblyData.QDPDFTbIndex, AssemblyData.QDPDFTbIndex, 
                    File.ReadAllBytes(TBQDXML), db, conn, AlvoRioQD.GetProjectInfor().XMType, AlvoRioQD.GetProjectInfor().BiaoDuanType});

            // The merged list is optional. When given, it is loaded into its own index in the same
            // way.
            if (!string.IsNullOrEmpty(BDQDXML))
            {
                typeQDPDF.GetProperty(AssemblyData.QDPDFDQ).SetValue(objQDPDF, DQInfo, null);
                typeQDPDF.GetMethod("AddInstance", new Type[] { 
                    typeof(string), typeof(string), typeof(Database), typeof(DbConnection)
                    }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, AssemblyData.QDPDFBdIndex, db, conn });
                typeQDPDF.GetMethod("AddInstance", new Type[] {
                    typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), 
                    typeof(string), typeof(string)
                    }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, AssemblyData.QDPDFBdIndex, AssemblyData.QDPDFBdIndex, 
                    File.ReadAllBytes(BDQDXML), db, conn, AlvoRioQD.GetProjectInfor().XMType, AlvoRioQD.GetProjectInfor().BiaoDuanType });
            }

            // A new writer instance is used for the tender list, with its own event binding, so it
            // does not share state with the bidder and merged loads.
            typeQDPDF = assQDPDF.GetType(AssemblyData.PDFWriteClass);
            objQDPDF = Activator.CreateInstance(typeQDPDF);
            chuliEvent = typeQDPDF.GetEvent(AssemblyData.QDPDFStepEven);
            methodQDPDFStep = this.GetType().GetMethod(AssemblyData.QDPDFStepMethod, BindingFlags.Instance | BindingFlags.NonPublic);
            chuliHandler = Delegate.CreateDelegate(chuliEvent.EventHandlerType, this, methodQDPDFStep);
            chuliEvent.AddEventHandler(objQDPDF, chuliHandler);

            typeQDPDF.GetProperty(AssemblyData.QDPDFDQ).SetValue(objQDPDF, DQInfo, null);
            typeQDPDF.GetMethod("AddInstance", new Type[] { 
                typeof(string), typeof(Database), typeof(DbConnection)
                }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, db, conn });
            typeQDPDF.GetMethod("AddInstance", new Type[] {
                typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), 
                typeof(string), typeof(string)
                }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, File.ReadAllBytes(ZBQDXML),
                    db, conn, AlvoRioQD.GetProjectInfor().XMType, AlvoRioQD.GetProjectInfor().BiaoDuanType });

            assQDPDF = Assembly.LoadFile(QBDllPath);
            typeQDPDF = assQDPDF.GetType(AssemblyData.PDFQBClass);
            objQDPDF = Activator.CreateInstance(typeQDPDF);
            chuliEvent = typeQDPDF.GetEvent(AssemblyData.PDFQBStepEven);
            methodQDPDFStep = this.GetType().GetMethod(AssemblyData.PDFQBStepMethod, BindingFlags.Instance | BindingFlags.NonPublic);
            chuliHandler = Delegate.CreateDelegate(chuliEvent.EventHandlerType, this, methodQDPDFStep);
            chuliEvent.AddEventHandler(objQDPDF, chuliHandler);
            // The check plug-in runs only after all lists are loaded: first the standalone checks,
            // then the linking checks on the bidder index.
            typeQDPDF.GetMethod("StartQingBiao", new Type[] { 
                typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string)
                }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, db, conn, DQInfo, AlvoRioQD.GetProjectInfor().XMType });
            typeQDPDF.GetMethod("StartQingBiaoGuanLian", new Type[] {
                typeof(string), typeof(string), typeof(string), typeof(Database), typeof(DbConnection), 
                typeof(string), typeof(string)
                }).Invoke(objQDPDF, new object[] { AssemblyData.QDPDFFileInfoTable, AssemblyData.QDPDFTbIndex, AssemblyData.QDPDFTbIndex, 
                    db, conn, DQInfo, AlvoRioQD.GetProjectInfor().XMType });
        }

        /// <summary>
        /// 生成地区代码点击表格
        /// </summary>
        /// <remarks>当标记为XML时，缓存XML转DataTable方式</remarks>
        /// <param name="dllPath">QDPDFWriter.dll路径</param>
        /// <param name="qdPath">清标文件解密后路径</param>
        /// <returns>地区代码DataTable</returns>
        public override string GenDQTable(string dllPath, string qdPath, string XMType = "")
        {
            string gcInfo = ComFunction.GetEconGCInfo();
            if (string.IsNullOrEmpty(gcInfo))
            {
                return GenDQTableByQDPDFWriterDlg(dllPath, qdPath, XMType);
            }

            DataTable table = new DataTable("datainformation");
            table.Columns.Add(new DataColumn("NO"));
            table.Columns.Add(new DataColumn("值"));
            table.Columns.Add(new DataColumn("代码"));

            // gcInfo has the form "element|nameAttribute|codeAttribute"; with fewer than three
            // parts the lookups below throw IndexOutOfRange.
            string[] gcArray = gcInfo.Split('|');
            XmlReader reader = XmlReader.Create(qdPath);
            string strDQ = "中标";
            string strDQCode = "中标";
            int i = 0;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Every element with the configured name becomes a row, numbered from 1 in
                    // document order.
                    if (reader.Name == gcArray[0])//工程
                    {
                        i++;
                        DataRow dr = table.NewRow();
                        dr["NO"] = i.ToString();
                        dr["值"] = reader.GetAttribute(gcArray[1]);//工程名称
                        dr["代码"] = reader.GetAttribute(gcArray[2]);//工程编号
                        table.Rows.Add(dr);
                        //上面添加的是单位工程,没有区分单项工程(如果有的话)
                    }
                }
            }
            reader.Close();
            // The result is three fields joined with JsonSeparator: the fixed area text, the area
            // code, and the JSON table.
            return strDQ + JsonSeparator + strDQCode + JsonSeparator + JSONHelper.JsonSerializer(table);
        }

        /// <summary>
        /// 生成地区代码点击表格（调用清标提供的地区代码方式）
        /// </summary>
        /// <param name="dllPath">清标算法路径</param>
        /// <param name="qdPath">清标文件路径</param>
        /// <param name="XMType">项目类型</param>
        /// <returns>地区代码DataTable</returns>
        public string GenDQTableByQDPDFWriterDlg(string dllPath, string qdPath, string XMType = "")
        {
            Assembly ass = Assembly.LoadFile(dllPath);
            Type typePdfwriter = ass.GetType(AssemblyData.PDFWriteClass);
            object pdfWriter = Activator.CreateInstance(typePdfwriter);
            MethodInfo methodInfo = typePdfwriter.GetMethod("GetDQJsonString", new Type[] { typeof(string), typeof(string) });
            string dqInfor = methodInfo.Invoke(pdfWriter, new object[] { XMType, qdPath }).ToString();

            return dqInfor;
        }

        /// <summary>
        /// 返回清单要取的信息Hash表
        /// </summary>
        /// <param name="XMType">项目类型</param>
        /// <param name="BiaoDuanType">标段类型</param>
        /// <param name="ZBQDPath"></param>
        /// <returns></returns>
        /// <remarks>以后文件有任何修改新加的文件，要在这里新增加</remarks>
        public override Dictionary<string, string[]> GetQDHashTable(string XMType, string BiaoDuanType, string ZBQDPath = "")
        {
            Dictionary<string, string[]> dic = ComFunction.GetQDHashTable();
            // A non-empty configured hash table replaces all the built-in layouts below. The table
            // returned by ComFunction is filled in place here, so the caller gets that same
            // instance.
            if (dic.Count > 0)
            {
                return dic;
            }

            // Only the combinations where the section type equals clsProjectGC are known. Any
            // other combination returns an empty table.
            if (XMType == AssemblyData.clsProjectGC && BiaoDuanType == AssemblyData.clsProjectGC)//工程
            {
                dic.Add(AssemblyData.PdfPage.SMProject, new string[] { "gcinformation/单位工程/list", "基本信息" });
            }
            else if (XMType == AssemblyData.clsProjectFW && BiaoDuanType == AssemblyData.clsProjectGC)//服务
            {
                dic.Add(AssemblyData.PdfPage.SMProject, new string[] { "serviceinformation", "基本信息" });
                dic.Add(AssemblyData.PdfPage.SMFenBD, new string[] { "serviceinformation", "分包情况" });
                dic.Add(AssemblyData.PdfPage.SMQZCons, new string[] { "serviceinformation", "权重系数" });
                dic.Add(AssemblyData.PdfPage.SMQZFac, new string[] { "serviceinformation", "评审要素设置" });
            }
            else if (XMType == AssemblyData.clsProjectHW && BiaoDuanType == AssemblyData.clsProjectGC)//货物
            {
                dic.Add(AssemblyData.PdfPage.SMProject, new string[] { "gcinformation/单位工程/list", "基本信息" });
                dic.Add(AssemblyData.PdfPage.SMFenBD, new string[] { "gcinformation/单位工程/list", "分包情况" });
                dic.Add(AssemblyData.PdfPage.SMQZCons, new string[] { "gcinformation/单位工程/list", "权重系数" });
                dic.Add(AssemblyData.PdfPage.SMHWZL, new string[] { "gcinformation/单位工程/list", "商务标" });
                dic.Add(AssemblyData.PdfPage.SMQZFac, new string[] { "gcinformation/单位工程/list", "评审要素设置" });
            }

            return dic;
        }

        /// <summary>
        /// 获取要取值的Hash
        /// </summary>
        /// <param name="ZBQDPath">清标文件路径</param>
        /// <returns>Dictionary</returns>
        public override Dictionary<string, string[]> GetQDHashTable(string ZBQDPath = "")
        {
            return GetQDHashTable(AlvoRioQD.GetProjectInfor().XMType,
                                    AlvoRioQD.GetProjectInfor().BiaoDuanType,
                                    ZBQDPath);
        }

        /// <summary>
        /// 获取投标文件
        /// </summary>
        /// <param name="EconTBFileFilter">清单过滤</param>
        /// <param name="XMType">项目类型</param>
        /// <returns>投标过滤</returns>
        public override string GetEconTBFileFilter(string EconTBFileFilter, string XMType, string ZBQDPath = "")
        {
            string filter = ComFunction.GetQDFilter();
            if (!string.IsNullOrEmpty(filter))
            {
                return filter;
            }

            // IsCtrChooseFile keeps the caller's filter above the project-type defaults.
            if (AlvoRioQD.context.IsCtrChooseFile)
            {
                return EconTBFileFilter;
            }
            switch (XMType)
            {
                case AssemblyData.clsProjectFW:
                    filter = AssemblyData.FilterOpenEconGC;
                    break;
                case AssemblyData.clsProjectHW:
                    filter = AssemblyData.FilterOpenEconHW;
                    break;
                default:
                    filter = EconTBFileFilter;
                    break;
            }
            return filter;
        }

        /// <summary>
        /// 获取招标文件
        /// </summary>
        /// <param name="orgEconZBFileFilter">清单过滤</param>
        /// <param name="XMType">项目类型</param>
        /// <returns>招标过滤</returns>
        public override string GetEconZBFileFilter(string orgEconZBFileFilter, string XMType, string ZBQDPath = "")
        {
            string filter = ComFunction.GetZBQDFilter();
            if (!string.IsNullOrEmpty(filter))
            {
                return filter;
            }

            switch (XMType)
            {
                // The tender-list filter ignores IsCtrChooseFile, unlike the bidder and
                // total-price filters.
                case AssemblyData.clsProjectFW:
                    filter = AssemblyData.FilterOpenEconZBGC;
                    break;
                case AssemblyData.clsProjectHW:
                    filter = AssemblyData.FilterOpenEconZBHW;
                    break;
                default:
                    filter = orgEconZBFileFilter;
                    break;
            }
            return filter;
        }

        /// <summary>
        /// 获取开总价文件
        /// </summary>
        /// <param name="orgEconKZJFileFilter">清单过滤</param>
        /// <returns>开总价过滤</returns>
        public override string GetEconKZJFileFilter(string orgEconKZJFileFilter, string ZBQDPath = "")
        {
            string filter = ComFunction.GetKZJQDFilter();
            if (!string.IsNullOrEmpty(filter))
            {
                return filter;
            }

            if (AlvoRioQD.context.IsCtrChooseFile)
            {
                return orgEconKZJFileFilter;
            }
            switch (AlvoRioQD.GetProjectInfor().XMType)
            {
                case AssemblyData.clsProjectFW:
                    filter = AssemblyData.FilterOpenEconKZJGC;
                    break;
                case AssemblyData.clsProjectHW:
                    filter = AssemblyData.FilterOpenEconKZJHW;
                    break;
                default:
                    filter = orgEconKZJFileFilter;
                    break;
            }
            return filter;
        }

        /// <summary>
        /// 获取投标文件
        /// </summary>
        /// <param name="EconTBFileFilter">清单过滤</param>
        /// <returns>投标过滤</returns>
        public override string GetEconTBFileFilter(string EconTBFileFilter, string ZBQDPath = "")
        {
            return GetEconTBFileFilter(EconTBFileFilter, AlvoRioQD.GetProjectInfor().XMType, ZBQDPath);
        }

        public override string GetQDVersion(string QDPath,out string FinalQDPath,
            TBContext.Econ econ = TBContext.Econ.ZB)
        {
            string strVersion;
            FinalQDPath = QDPath;
            string zipFile;

            TBContext.EconType  ecType =  ComFunction.XmlReaderGetQDType(QDPath, out zipFile);

            // A configured tender-file type overrides the one found by sniffing the file, but only
            // for tender lists. The configured type is DotZLib but the file is not zlib is demoted
            // to Xml, so it is not decompressed by mistake.
            if (econ == TBContext.Econ.ZB && (!string.IsNullOrEmpty(AlvoRioQD.context.ZBEconType)))
            {
                if (AlvoRioQD.context.ZBEconType.Contains(":") && AlvoRioQD.context.ZBEconType.Contains(";"))
                {
                    List<string> lstType = new List<string>(AlvoRioQD.context.ZBEconType.Split(';'));
                    foreach (string item in lstType)
                    {
                        if (item.Split(':')[0] == AlvoRioQD.context.ZBEconFilter)
                        {
                            ecType = (TBContext.EconType)Enum.Parse(typeof(TBContext.EconType), item.Split(':')[1]);
                        }
                    }
                }
                else
                {
                    ecType = (TBContext.EconType)Enum.Parse(typeof(TBContext.EconType), AlvoRioQD.context.ZBEconType);
                }
                // This check is needed because the configuration can claim DotZLib for a file that
                // was never compressed.
                if (ecType == TBContext.EconType.DotZLib && (!ComFunction.IsZlibFile(QDPath)))
                {
                    ecType = TBContext.EconType.Xml;
                }
            }

            // For compressed files, zipFile is the path that XmlReaderGetQDType unpacked to. The
            // version is read from that unpacked copy, and the method returns before the
            // project-type rules below are applied.
            if(ecType == TBContext.EconType.DotZLib)    // 脱壳
            {
                strVersion = GetQDXmlVersion(zipFile);
                FinalQDPath = zipFile;
                if (econ == TBContext.Econ.TB)
                {
                    context.TBQDVersion = strVersion;
                }
                else if (econ == TBContext.Econ.QD)
                {
                    context.NormalQDVersion = strVersion;
                }
                else
                {
                    context.ZBQDVersion = strVersion;
                    context.ZBDecryptQDPath = FinalQDPath;
                }
                return strVersion;
            }

            if (ecType == TBContext.EconType.Zip)
            {
                FinalQDPath = GetEconZBFile(QDPath);
            }
    
            switch (AlvoRioQD.GetProjectInfor().XMType)
            {
                case AssemblyData.clsProjectGC:
                    // Access (mdb) lists for works projects carry no XML version, so the type name
                    // itself serves as the version.
                    if (ecType == TBContext.EconType.mdb)
                    {
                        if (econ == TBContext.Econ.TB)
                        {
                            context.TBQDVersion = ecType.ToString();
                        }
                        else if (econ == TBContext.Econ.QD)
                        {
                            context.NormalQDVersion = ecType.ToString();
                        }
                        else
                        {
                            context.ZBQDVersion = ecType.ToString();
                            context.ZBDecryptQDPath = FinalQDPath;
                        }
                        return ecType.ToString();
                    }
                    break;
                case AssemblyData.clsProjectFW:
                    if (ecType == TBContext.EconType.Unknown)
                    {
                        try
                        {
                            // For service projects an unknown type is tried as an OCX archive. If
                            // extraction fails, the original path is kept.
                            FinalQDPath = ComFunction.GetEconTBFile(TBContext.EconType.OCXZip,QDPath);
                            if (!File.Exists(FinalQDPath))
                            {
                                FinalQDPath = QDPath;
                            }
                        }
                        catch
                        {

                        }
                    }
                    break;
                case AssemblyData.clsProjectHW:
                    string strClearFilePath = FinalQDPath;
                    if (ecType == TBContext.EconType.Unknown)
                    {
                        try
                        {
                            strClearFilePath = ComFunction.GetEconTBFile(TBContext.EconType.OCXZip,QDPath);
                        }
                        catch
                        {

                        }
                    }
                    else if (ecType == TBContext.EconType.dat)
                    {
                        // Raw dat goods lists get the fixed version "orgFile", and ZBDecryptQDPath
                        // is left unchanged.
                        strVersion = "orgFile";
                        if (econ == TBContext.Econ.TB)
                        {
                            context.TBQDVersion = strVersion;
                        }
                        else if (econ == TBContext.Econ.QD)
                        {
                            context.NormalQDVersion = strVersion;
                        }
                        else
                        {
                            context.ZBQDVersion = strVersion;
                        }
                        return strVersion;
                    }
                    else if (ecType == TBContext.EconType.OCXZip)
                    {
                        strClearFilePath = zipFile;
                    }

                    // If no unpacked file exists, the original path is used, so a failed
                    // extraction does not break the version read below.
                    if (File.Exists(strClearFilePath))
                    {
                        FinalQDPath = strClearFilePath;
                    }
                    else
                    {
                        FinalQDPath = QDPath;
                    }
                    break;
            }

            // Only files of unknown type are checked for multiple sections.
            if (ecType == TBContext.EconType.Unknown)       // 给多标段专用
            {
                context.IsMutipleEcon = ComFunction.IsMutipleEcon(FinalQDPath);
            }

            strVersion = GetQDXmlVersion(FinalQDPath);
            if (econ == TBContext.Econ.TB)
            {
                context.TBQDVersion = strVersion;
            }
            else if (econ == TBContext.Econ.QD)
            {
                context.NormalQDVersion = strVersion;
            }
            else
            {
                context.ZBQDVersion = strVersion;
                context.ZBDecryptQDPath = FinalQDPath;
            }
            return strVersion;
        }

        /// <summary>
        /// 取Xml版本信息
        /// </summary>
        /// <param name="xmlPath">招标文件路径</param>
        public string GetQDXmlVersion(string xmlPath)
        {
            string strVersion = "";

            string defaultVersion = "";
            Dictionary<string, string> dicQDVersion = ComFunction.GetQDVersionAttr();
            if (dicQDVersion.ContainsKey("Default"))
            {
                defaultVersion = dicQDVersion["Default"];
            }

            Dictionary<string, string> dicQDVersionTarget = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kv in dicQDVersion)
            {
                // Only entries whose key contains "Default" are probed. Each such entry is
                // "element|attribute"; a value with no '|' throws outside the try, because Split
                // is evaluated inside the try but Close and Add are not affected, so it is caught.
                // Any failure falls back to the configured default.
                if (kv.Key.Contains("Default"))
                {
                    XmlReader reader = XmlReader.Create(xmlPath);
                    try
                    {
                        strVersion = ComFunction.XmlReaderGetAttribute(reader, kv.Value.Split('|')[0], kv.Value.Split('|')[1]);
                    }
                    catch
                    {
                        strVersion = defaultVersion;
                    }
                    reader.Close();
                    dicQDVersionTarget.Add(kv.Key, strVersion);
                }
            }
            AlvoRioQD.context.QDVersionDic = dicQDVersionTarget;

            if (!string.IsNullOrEmpty(AlvoRioQD.context.GetVersionType))
            {
                // When GetVersionType is set, the key "Ver"+type must be one of the keys
                // collected above, or this throws KeyNotFoundException.
                strVersion = dicQDVersionTarget["Ver" + AlvoRioQD.context.GetVersionType];
            }
            else
            {
                foreach (KeyValuePair<string, string> kv in dicQDVersionTarget)
                {
                    // With no version type set, the first non-empty version wins. Dictionary
                    // enumeration order is not guaranteed by the framework, so configuration
                    // should not depend on that order.
                    if (!string.IsNullOrEmpty(kv.Value))
                    {
                        strVersion = kv.Value;
                        break;
                    }
                }
            }

            return strVersion;
        }

        /// <summary>
        /// 导入前校验
        /// </summary>
        /// <param name="XMLPath">xml文件路径</param>
        /// <returns></returns>
        public override string QDImportCheck(string XMLPath, string ZBQDPath = "")
        {
            return "";
        }

        /// <summary>
        /// 导入前扩展校验(必须子类继承)
        /// </summary>
        /// <param name="XMLPath">xml文件路径</param>
        /// <returns></returns>
        public override bool QDExtCheck(string XMLPath, string ZBQDPath = "")
        {
            return true;
        }

        /// <summary>
        /// 获取原清单的投标文件
        /// </summary>
        /// <param name="econPath">清单路径</param>
        /// <returns>投标文件</returns>
        public override string GetOrgEconTBFile(string econPath)
        {
            return ComFunction.GetEconTBFile(econPath);
        }

        /// <summary>
        /// 获取原清单的投标文件
        /// </summary>
        /// <param name="econPath">清单路径</param>
        /// <returns>投标文件</returns>
        public override string GetOrgEconXml(string econPath)
        {
            return ComFunction.GetEconTBFile(econPath);
        }

        /// <summary>
        /// 获取提示信息文件
        /// </summary>
        /// <returns></returns>
        public override string GetQDTips()
        {
            return ComFunction.GetTips();
        }

        /// <summary>
        /// 根据文件名获取，返回的节点名
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public override string GetNodeByQDHashTable(string nodeName)
        {
            return ComFunction.GetQDHashTableByNode(nodeName);
        }

        /// <summary>
        /// 根据文件名获取，评审要素返回的节点名（专用）
        /// </summary>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public override string GetFBNodeByQDHashTable(string nodeName)
        {
            return ComFunction.GetQDHashTableByFBNode(nodeName);
        }

        /// <summary>
        /// 加载清标导航树
        /// </summary>
        /// <param name="tv">清标导航控件</param>
        public override void LoadTreeQB(TreeView tv)
        {
            tv.Nodes.Clear();

            Font boldFont = new Font(tv.Font, FontStyle.Bold);
            foreach (Dictionary<string, string> dic in context.QBInfo["Fold"])
            {
                // Folder nodes get "()" appended, leaving room for a count. The names added later
                // under dic["Fold"] have to match this text for AddNode to find the parent.
                tv.Nodes.Add(dic["Name"] + "()").NodeFont = boldFont;
            }

            foreach (Dictionary<string, string> dic in context.QBInfo[AssemblyData.clsPropertyNode + AlvoRioQD.GetProjectInfor().XMType])
            {
                // The Zindex value must be an integer string, or int.Parse throws.
                ComFunction.AddNode(tv, dic["Fold"], dic["Name"], int.Parse(dic["Zindex"]));
            }

            tv.ExpandAll();
            // The tree must have at least one folder node, and the first folder must have a child.
            // Otherwise this line or the one after throws. The root is selected first and the
            // scroll reset, so that choosing the first child afterwards leaves the view at the
            // top.
            tv.SelectedNode = tv.Nodes[0];
            tv.AutoScrollOffset = new Point(0, 0);
            tv.SelectedNode = tv.Nodes[0].Nodes[0];
        }

        /// <summary>
        /// 显示清标内容
        /// </summary>
        /// <param name="dgDataShow">表格控件</param>
        /// <param name="title">表格名称</param>
        /// <param name="outTable">数据集</param>
        /// <param name="TableName">SQLite表名</param>
        /// <param name="tp">模式(0-- 清单;1--评审因素;2--拓展评审因素 -1--无查询条件)</param>
        /// <param name="db">SQLite连接</param>
        /// <param name="lstTxt">输入框控件列表</param>
        /// <param name="outDicTxt">输入框Tip</param>
        /// <param name="cbxDWGC">单位工程combox</param>
        public override void ShowTableQB(DataGridView dgDataShow, string title, out DataTable outTable,
            string TableName, int tp, DB db, List<string> lstTxt, out Dictionary<string, string> outDicTxt, 
            string cbxDWGC, Hashtable errorCode)
        {
            string strKity = "";
            dgDataShow.Columns.Clear();
            Dictionary<string, string> mapTxt = new Dictionary<string, string>();
            foreach (string txtName in lstTxt)
            {
                // A duplicate name in lstTxt makes Add throw.
                mapTxt.Add(txtName, "");
            }

            DataTable tbUp;
            DataView viewContent;
            tbUp = new DataTable();
            if (tp == 0 || tp == -1)
            {
                tbUp.Columns.Add("代码");
                tbUp.Columns.Add("QuestionTip");

                #region 查询
                if (TableName == AssemblyData.TableSearch)
                {
                    int i = 0;
                    if (!string.IsNullOrEmpty(context.QDHandAreaPath))
                    {
                        i = db.ExecuteToInt(AssemblyData.SqlSearchIsAutoCreate);
                    }
                    else
                    {
                        i = db.ExecuteToInt(AssemblyData.SqlSearchIsAutoCreateIterm);
                    }
                    
                    // A count of zero shows the fixed item list. Otherwise every configured SQL is
                    // run, and its result fills both the text-box tip and the table row.
                    if (i == 0)
                    {
                        foreach (Dictionary<string, string> dic in context.QBInfo[AssemblyData.clsPropertyT + AlvoRioQD.GetProjectInfor().XMType])
                        {
                            ComFunction.AddRow(dic["ID"] + ".", dic["Name"], tbUp);
                        }
                    }
                    else
                    {
                        foreach (Dictionary<string, string> dic in context.QBInfo[AssemblyData.clsPropertyTSearchInter + AlvoRioQD.GetProjectInfor().XMType])
                        {
                            string strSql = dic[AssemblyData.clsPropertySQL];
                            // The indexer adds the tag when it is missing. So tags not passed in
                            // lstTxt still reach outDicTxt, and nothing throws.
                            mapTxt[dic[AssemblyData.clsPropertyTag]] = db.ExecuteToString(strSql);
                            ComFunction.AddRow(dic["ID"] + ".", mapTxt[dic[AssemblyData.clsPropertyTag]], tbUp);
                        }
                    }
                    outDicTxt = mapTxt;
                    outTable = tbUp;
                    // The search view builds only the upper table and the tips, and leaves the
                    // grid with no columns or data source.
                    return;
                }
                #endregion 
                else
                {
                    if (!string.IsNullOrEmpty(context.QDHandAreaPath))
                    {
                        if (context.QBInfo.ContainsKey(TableName + "_" + title + AssemblyData.QHColumn0))
                        {
                            // In hand-made mode the configuration keys also carry the title, so
                            // one table can have a different layout for each title.
                            strKity = context.QBInfo[TableName + "_" + title + AssemblyData.QHColumn0][0]["Name"];
                        }

                        // The column definition key is required, and a missing key throws
                        // KeyNotFoundException. Only the QHColumn0 filter key above is optional.
                        ComFunction.AddColumns(dgDataShow, context.QBInfo[TableName + "_" + title + AssemblyData.QHColumn1]);
                    }
                    else
                    {
                        if (context.QBInfo.ContainsKey(TableName + AssemblyData.QHColumn0))
                        {
                            strKity = context.QBInfo[TableName + AssemblyData.QHColumn0][0]["Name"];
                        }

                        ComFunction.AddColumns(dgDataShow, context.QBInfo[TableName + AssemblyData.QHColumn1]);
                    }
                }
            }
            else if (tp == 1 || tp == 2)
            {
                // Modes 1 and 2 filter on the chosen unit-project column without regard to case.
                // Their column layout is looked up under TableName plus "_1" or "_2".
                strKity = "AND " + cbxDWGC + " COLLATE NOCASE LIKE '${0}'";
                ComFunction.AddColumns(dgDataShow, context.QBInfo[TableName + "_" + tp.ToString()]);
            }

            dgDataShow.AutoGenerateColumns = false;

            // strKity is pasted into the SQL text without parameters. For tp 1 or 2 it carries the
            // combobox value as a column name, with the '${0}' pattern left for the configured
            // query to fill.
            DataView dv = db.ExecuteDataView(AssemblyData.SqlSelectTable + TableName + AssemblyData.SqlKity + strKity);

            //错误点
            ComFunction.ReplaceErrorTypeCode(dv, errorCode);

            if (context.QBInfo.ContainsKey(TableName + AssemblyData.QHColumn3))
            {
                // Rows from an extra query configured under QHColumn3 are appended to the main
                // result. ImportRow copies only the columns that match, so the second query has to
                // share the main table's column names.
                DataView dv2 = db.ExecuteDataView(context.QBInfo[TableName + AssemblyData.QHColumn3][0][AssemblyData.clsPropertySQL]);
                //错误点
                ComFunction.ReplaceErrorTypeCode(dv2, errorCode);
                DataTable dt = dv.ToTable();
                foreach (DataRow dr in dv2.ToTable().Rows)
                {
                    dt.ImportRow(dr);
                }
                dv = new DataView(dt);
            }

            dgDataShow.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            dgDataShow.DataSource = dv;
            outDicTxt = mapTxt;
            outTable = tbUp;

            //保证单轨指标合价合理性为0问题
            if (string.IsNullOrEmpty(context.QDHandAreaPath))       // 手动制作不进行处理
            {
                if (TableName == AssemblyData.TableSingleRate)
                {
                    for (int index = 0; index < dv.Count; index++)
                    {
                        // These fix-ups run after DataSource is set, so every edit goes straight
                        // through the bound view into the grid.
                        string strSMRate = dv[index][AssemblyData.SMCulmn8].ToString();
                        if (strSMRate.Contains("%"))
                        {
                            strSMRate = strSMRate.Replace("%", "");
                            // The percent sign is stripped so the column holds a plain number that
                            // can be sorted and calculated.
                            dv[index][AssemblyData.SMCulmn8] = strSMRate;
                        }
                    }
                }
                else if (TableName == AssemblyData.TableRisk)
                {
                    #region 单价大于50%单个指标合价占比变*100
                    for (int i = 0; i < dv.Table.Columns.Count; i++)
                    {
                        if (dv.Table.Columns[i].ColumnName == AssemblyData.CommTitleSinglePriceMulRiskRate ||
                           dv.Table.Columns[i].ColumnName == AssemblyData.CommTitleSinglePriceMulTenderRate)
                        {
                            for (int j = 0; j < dv.Count; j++)
                            {
                                dv[j][i] = Convert.ToDouble(dv[j][i]) * 100;
                            }

                        }
                    }

                    foreach (DataGridViewRow dr in dgDataShow.Rows)
                    {
                        string strValue = ((DataRowView)dr.DataBoundItem)[AssemblyData.CommTitleSinglePriceMulRiskRate].ToString();
                        double doubValue = 0;
                        // A row is shown red when its risk rate is non-zero, or when the flag
                        // column holds "σ". The explicit > 0 || < 0 test leaves both zero and
                        // unparsable text black.
                        if ((double.TryParse(strValue, out doubValue) && (doubValue > 0 || doubValue < 0)) || ((DataRowView)dr.DataBoundItem)[AssemblyData.CommTitlePan].ToString() == "σ")
                        {
                            dr.DefaultCellStyle.SelectionForeColor = Color.Red;
                            dr.DefaultCellStyle.ForeColor = Color.Red;
                        }
                    }
                    #endregion
                }
                else if (TableName == AssemblyData.TableQHFC)
                {
                    #region 修改价差单价计算为程序计算而非直接取清单值 
                    foreach (DataRowView drv in dv)
                    {
                        double doubGCJ = 0;
                        double.TryParse(drv[5].ToString(), out doubGCJ);
                        double doubGCL = 0;
                        double.TryParse(drv[6].ToString(), out doubGCL);
                        // The price difference (column 6) is rebuilt as column 5 times column 6,
                        // replacing the value read from the list. Unparsable text counts as 0, so
                        // the product is 0 and not an error.
                        drv[6] = (doubGCJ * doubGCL);

                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// 获取清单中选中的中标文件
        /// </summary>
        /// <param name="orgPath">清单中的文件路径</param>
        /// <returns></returns>
        public override string GetEconZBFile(string orgPath)
        {
            string strECZB = "";
            TBContext.EconType zType = TBContext.EconType.Unknown;
            if (!string.IsNullOrEmpty(AlvoRioQD.context.ZBEconType))
            {
                // ZBEconType is either one type name, or a list "filter:type;filter:type". The
                // entry whose filter equals ZBEconFilter is used, and a later match overrides an
                // earlier one. A type name that is not an EconType member makes Enum.Parse throw.
                if (AlvoRioQD.context.ZBEconType.Contains(":") && AlvoRioQD.context.ZBEconType.Contains(";"))
                {
                    List<string> lstType = new List<string>(AlvoRioQD.context.ZBEconType.Split(';'));
                    foreach (string item in lstType)
                    {
                        if (item.Split(':')[0] == AlvoRioQD.context.ZBEconFilter)
                        {
                            zType = (TBContext.EconType)Enum.Parse(typeof(TBContext.EconType), item.Split(':')[1]);
                        }
                    }
                }
                else
                {
                    zType = (TBContext.EconType)Enum.Parse(typeof(TBContext.EconType), AlvoRioQD.context.ZBEconType);
                }
                string strTempFile;
                // Only DotZLib and Zip are handled. Any other type, or an empty ZBEconType,
                // returns "" rather than the input path.
                switch (zType)
                {
                    case TBContext.EconType.DotZLib:
                    if (ComFunction.IsZlibFile(orgPath))
                    {
                        strTempFile = AlvoRioQD.context.TemplateTmpPath + @"\temp001.alvorio";
                        try
                        {
                            // If decompression fails the exception is swallowed and the original
                            // path is kept, so the caller goes on with the still-compressed file.
                            DotZLib.Decompress(orgPath, strTempFile);      // 脱壳拷到临时目录
                            orgPath = strTempFile;
                        }
                        catch { }
                    }
                    strECZB = orgPath;
                    break;

                    case TBContext.EconType.Zip:
                     strTempFile = AlvoRioQD.context.TemplateTmpPath + @"\ZBTmp001\";
                    // The extraction folder is cleared first so files left by an earlier
                    // extraction cannot be picked up by the loop below.
                    if (DirectoryOpi.Exists(strTempFile, false))
                    {
                        DirectoryOpi.TruncateDirPath(strTempFile, false);
                    }
                    ZipFile zip = new ZipFile();
                    zip.UnZipFile(orgPath, strTempFile, "");
                    DirectoryInfo TheFolder = new DirectoryInfo(strTempFile);
                    foreach (FileInfo NextFile in TheFolder.GetFiles("*.*"))
                    {
                        // When the archive holds several files, the last one enumerated wins;
                        // GetFiles gives no guaranteed order. An empty archive leaves the result
                        // as "".
                        strECZB = NextFile.FullName;
                    }
                    break;
                }
            }
            return strECZB;
        }

        /// <summary>
        /// 取清单信息到表格
        /// </summary>
        /// <param name="filePath">清单路径</param>
        /// <param name="map">清单返回信息</param>
        /// <returns>是否封装</returns>
        public override bool GetInfoList(string filePath, out Dictionary<string, string> map)
        {
            Dictionary<string, string[]> dic = ComFunction.GetQDHashTable();

            Dictionary<string, string> dicRet = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string[]> kv in dic)
            {
                // Only the basic-information entries are read; every other hash entry is skipped.
                // The result is always reported as true, whatever was found.
                if (kv.Key != "基本信息" && kv.Key != "项目基本信息")
                {
                    continue;
                }

                string strNode = kv.Value[0];
                // XmlReader matches on the local element name only, so a path such as "a/b/list"
                // is reduced to "list". Any element of that name anywhere in the file will match.
                if (strNode.Contains("/"))
                {
                    strNode = strNode.Split('/')[strNode.Split('/').Length - 1];
                }

                XmlReader reader = XmlReader.Create(filePath);

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == strNode)
                        {
                            // Only the first element with the wanted name is read, then the scan
                            // stops. An attribute that is absent is stored as null. A second key
                            // reaching this line with the same name would throw, but only the two
                            // basic-info keys pass the filter above.
                            dicRet.Add(kv.Key, reader[kv.Value[1]]);
                            break;
                        }
                    }
                }
                reader.Close();
            }

            map = dicRet;
            return true;
        }

        /// <summary>
        /// 获取清单信息封装字典
        /// </summary>
        /// <param name="filePath">清单路径</param>
        /// <param name="map">清单返回信息</param>
        /// <returns>封装结果</returns>
        public override void GetQDItems(string filePath, out Dictionary<string, string> outMap)
        {
            outMap = new Dictionary<string, string>();

            Dictionary<string, string> dicContent = new Dictionary<string, string>();
            Dictionary<string, string[]> dic = GetQDHashTable("");

            string attrValue = "";

            Dictionary<string, string> dicValues = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string[]> kv in dic)
            {
                if (kv.Key.StartsWith("02"))
                {
                    if (kv.Value[0].Contains("/"))
                    {
                        // The value path is cut to its last segment, because XmlReader matches on
                        // the bare element name: "gcinformation/单位工程/list" becomes "list". Two
                        // hash entries sharing the same attribute name (Value[1]) make Add throw.
                        dicValues.Add(kv.Value[1], kv.Value[0].Split('/')[kv.Value[0].Split('/').Length - 1]);
                    }
                    else
                    {
                        dicValues.Add(kv.Value[1], kv.Value[0]);
                    }
                }
            }
            if (dicValues.Count != 0)
            {

                XmlReader reader = XmlReader.Create(filePath);
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        foreach (KeyValuePair<string, string> kv in dicValues)
                        {
                            if (reader.Name == kv.Value)
                            {
                                // Keys are attribute names and values element names, so every
                                // element matching a wanted name adds an entry; a second match of
                                // the same element and attribute throws on the duplicate key.
                                attrValue = reader[kv.Key];
                                dicContent.Add(kv.Key, attrValue);
                            }
                        }
                    }
                }
                reader.Close();
            }

            foreach (KeyValuePair<string, string> kv in dicContent)
            {
                foreach (KeyValuePair<string, string[]> kv2 in dic)
                {
                    if (kv.Key == kv2.Value[1] && kv2.Key.StartsWith("02"))
                    {
                        // Only keys starting with "02" reach here; Substring(3) strips that
                        // two-character prefix plus one separator character, so a key "02_名称"
                        // yields "名称". A key shorter than three characters would throw.
                        outMap.Add(kv2.Key.Substring(3), kv.Value);
                    }
                }
            }
        }

        /// <summary>
        /// 获取特殊要求
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public override Dictionary<string, string> GetSpecialKeyValue(string filePath)
        {
            return null;
        }
    }
}
