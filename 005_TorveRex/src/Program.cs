/*
 * Starts the WinForms application: it installs a handler for UI-thread exceptions, loads the
 * settings file, builds the region-specific context and runs the main window with it.
 * BasicDB.Instance is loaded first because TBContext.CreateInstance reads its values.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using TorveRex.Bizlogic;
using TorveRex.Bizlogic.Common;
using TorveRex.Bizlogic.@global;

namespace TorveRex
{
    static class Program
    {
        /// <summary>
        /// 程序入口：读取程序目录下的 BasicDB.ini，按地区建立 TBContext.Instance，打开主窗口。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Attached before any window exists, so exceptions from the main window's event
            // handlers reach this handler instead of the default error dialog.
            Application.ThreadException += Application_ThreadException;

            BasicDB.Instance = BasicDB.Load(Path.Combine(Application.StartupPath, BasicDB.FileName));
            TBContext.Instance = TBContext.CreateInstance(BasicDB.Instance);
            Application.Run(new frmMain(TBContext.Instance));
        }

        /// <summary>
        /// 界面线程上未处理的异常：记日志并提示，程序继续运行。
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Golobal.Log.Error("运行出错", e.Exception);
            MsgBoxA.ShowError("运行出错：" + e.Exception.Message);
        }
    }
}
