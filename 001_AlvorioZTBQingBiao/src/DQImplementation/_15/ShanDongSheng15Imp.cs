/*
 * Runs the area 15 pre-review check by loading two external assemblies at run time and driving
 * them only through reflection. PDFWriter's PDFApp imports the import file, and also the change
 * file when one is given. Its BDApp then imports the tender file, and QB's BDQB runs the tender
 * and import checks on the same db and conn. Each plugin reports through a log event wired to one
 * of the private handlers below, which forward to the shared logger.
 */
using static Alvorio.ZTB.QingBiao.Common.TBContext;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Forms;
using Alvorio.ZTB.QingBiao.Common;
using System.Resources;
using Alvorio.ZTB.QingBiao.Properties;

namespace Alvorio.ZTB.QingBiao.DQImplementation._15
{
    /// <summary>
    /// 地方特殊实现
    /// ///AreaName==""，不能取到地市、区县信息
    /// AreaName=="1",只能取到地市信息
    /// AreaName类似"DQXuancheng"，地市（前面DQ是双引用，后面的是区县缩写    /// </summary>
    [AreaIdent("15", "", "DQLinYi", "1", "", "")]
    class ShanDongSheng15Imp : QDCommon
    {
        /// <summary>
        /// 预审
        /// 在pdfdlls中添加DQImplementation文件夹，放置核心库
        /// 需要实现的方法参照QDCommon类方法
        /// pdfdlls位于debug目录下
        /// </summary>
        /// <param name="PDFWriterDllPath">PDFWriter.dll所在目录</param>
        /// <param name="QBDllPath">QB.dll所在目录</param>
        /// <param name="conn">数据库连接</param>
        /// <param name="db">Entlib数据库对象</param>
        /// <param name="ZBQDXML">招标文件路径</param>
        /// <param name="TBQDXML">导入文件路径</param>
        /// <param name="BDQDXML">变更文件路径，可以为空</param>
        /// <param name="DQInfo">省市区信息</param>
        public override void CallQDCheck(string PDFWriterDllPath, string QBDllPath, System.Data.Common.DbConnection conn, Microsoft.Practices.EnterpriseLibrary.Data.Database db, string ZBQDXML, string TBQDXML, string BDQDXML, string DQInfo)
        {
            // The caller's DQInfo is overwritten, so every plugin here gets the fixed province
            // name whatever was passed.
            DQInfo = "山东省";
            // Only the import path is passed through GetEconTBFile before its bytes are read; the
            // change and tender paths are read as given.
            TBQDXML = ComFunction.GetEconTBFile(TBQDXML);
            // Assembly.LoadFile needs an absolute path; the one loaded assembly supplies both
            // PDFApp and BDApp.
            Assembly currentAssembly = Assembly.LoadFile(PDFWriterDllPath);
            //构建App对象
            Type appType = currentAssembly.GetType("PDFWriter.PDFApp");
            object app = Activator.CreateInstance(appType);
            //订阅事件
            EventInfo eventInfo = appType.GetEvent("OnPDFAppLog");
            // The handler is found by its private name, so renaming PDFApp_OnPDFAppLog makes this
            // null and CreateDelegate throw; its signature must also fit the event's delegate
            // type.
            MethodInfo action = this.GetType().GetMethod("PDFApp_OnPDFAppLog", BindingFlags.NonPublic | BindingFlags.Instance);
            Delegate handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, action);
            eventInfo.AddEventHandler(app, handler);
            //设置当前省市区属性
            appType.GetProperty("DQInfo").SetValue(app, DQInfo, null);
            // If any GetMethod in this method finds no matching overload, the failure shows up as
            // a NullReferenceException at Invoke; exceptions thrown inside a plugin arrive wrapped
            // in TargetInvocationException.
            MethodInfo mi_ImportZBQDWeb = appType.GetMethod("ImportZBQDWeb", new Type[] { typeof(string), typeof(string), typeof(Database), typeof(DbConnection) });
            // ImportZBQDWeb runs before ImportTBQD on the same PDFApp, and both report-name
            // arguments of ImportTBQD name the same file.
            mi_ImportZBQDWeb.Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), "exe_投标Z.txt", db, conn });
            //调用导入方法
            MethodInfo methodInfo = appType.GetMethod("ImportTBQD", new Type[] { typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
            methodInfo.Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), "exe_投标Z.txt", "exe_投标Z.txt", File.ReadAllBytes(TBQDXML), db, conn, AlvoRioQD.GetProjectInfor().XMType, AlvoRioQD.GetProjectInfor().BiaoDuanType });
            // A non-empty change path triggers a second ZBQDWeb/TBQD pass on the same PDFApp,
            // using the change file's bytes and a separate report name.
            if (!string.IsNullOrEmpty(BDQDXML))
            {
                //设置当前省市区属性
                appType.GetProperty("DQInfo").SetValue(app, DQInfo, null);
                mi_ImportZBQDWeb = appType.GetMethod("ImportZBQDWeb", new Type[] { typeof(string), typeof(string), typeof(Database), typeof(DbConnection) });
                mi_ImportZBQDWeb.Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), "exe_ZBQD导入报告.txt", db, conn });
                //调用导入方法
                methodInfo = appType.GetMethod("ImportTBQD", new Type[] { typeof(string), typeof(string), typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) });
                methodInfo.Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), "exe_ZBQD导入报告.txt", "exe_ZBQD导入报告.txt", File.ReadAllBytes(BDQDXML), db, conn, AlvoRioQD.GetProjectInfor().XMType, AlvoRioQD.GetProjectInfor().BiaoDuanType });
            }
            // BDApp is a new object with its own log subscription; its overloads take no report
            // names, and it imports the tender file's bytes.
            appType = currentAssembly.GetType("PDFWriter.BDApp");
            app = Activator.CreateInstance(appType);
            eventInfo = appType.GetEvent("OnPDFAppLog");
            action = this.GetType().GetMethod("PDFApp_OnPDFAppLog", BindingFlags.NonPublic | BindingFlags.Instance);
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, action);
            eventInfo.AddEventHandler(app, handler);
            //设置当前省市区属性
            appType.GetProperty("DQInfo").SetValue(app, DQInfo, null);
            appType.GetMethod("ImportZBQDWeb", new Type[] { typeof(string), typeof(Database), typeof(DbConnection) }).Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), db, conn });
            appType.GetMethod("ImportTBQD", new Type[] { typeof(string), typeof(byte[]), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) }).Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), File.ReadAllBytes(ZBQDXML), db, conn, AlvoRioQD.GetProjectInfor().XMType, AlvoRioQD.GetProjectInfor().BiaoDuanType });
            //替换QB.dll
            currentAssembly = Assembly.LoadFile(QBDllPath);
            //构建BDQB对象
            appType = currentAssembly.GetType("QB.BDQB");
            // BDQB comes from the separately loaded QB assembly and raises a differently named log
            // event, so it is wired to the second handler.
            app = Activator.CreateInstance(appType);
            //订阅事件
            eventInfo = appType.GetEvent("OnBDQBLog");
            action = this.GetType().GetMethod("QB_OnBDQBLog", BindingFlags.NonPublic | BindingFlags.Instance);
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, action);
            eventInfo.AddEventHandler(app, handler);
            //调用方法进行招标导入过程校验
            appType.GetMethod("CallQDCheckWeb", new Type[] { typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) }).Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), db, conn, DQInfo, AlvoRioQD.GetProjectInfor().XMType });
            //调用方法进行投标导入过程校验
            appType.GetMethod("CallQDCheckWeb", new Type[] { typeof(string), typeof(string), typeof(string), typeof(Database), typeof(DbConnection), typeof(string), typeof(string) }).Invoke(app, new object[] { ComFunction.GetPDFWriterPath(), "exe_投标Z.txt", "exe_投标Z.txt", db, conn, DQInfo, AlvoRioQD.GetProjectInfor().XMType });
        }

        /// <summary>
        /// 清单报表插件(PDFApp、BDApp)的导入日志
        /// </summary>
        private void PDFApp_OnPDFAppLog(string log)
        {
            // PDFApp and BDApp share this handler, so their lines reach the log at Info level with
            // nothing to tell them apart.
            Golobal.Log.Info(log);
        }

        /// <summary>
        /// 清标插件(BDQB)的清标日志
        /// </summary>
        private void QB_OnBDQBLog(string log)
        {
            // Reached only through the BDQB subscription, which looks it up by this exact name.
            Golobal.Log.Info(log);
        }
    }
}
