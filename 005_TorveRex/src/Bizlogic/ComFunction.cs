using System;
using System.Diagnostics;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 公用函数：启动外部程序、打开网页、环境检测与修复。
    /// </summary>
    public static class ComFunction
    {
        /// <summary>
        /// 启动外部程序；启动不了时记日志并提示。
        /// </summary>
        public static void CallAppExRun(string exeName, string arguments)
        {
            try
            {
                Process.Start(exeName, arguments);
            }
            catch (Exception ex)
            {
                Golobal.Log.Error("启动程序出错：" + exeName + " " + arguments, ex);
                MsgBoxA.ShowError("无法启动程序：" + exeName);
            }
        }

        /// <summary>
        /// 用系统默认浏览器打开网址。
        /// </summary>
        public static void CallWebBrowserRun(string url)
        {
            Stubs.Browser.DefaultBrowser.Open(url);
        }

        /// <summary>
        /// 启动 GZT 环境修复工具，工具关闭后返回。
        /// </summary>
        public static void StratGZT()
        {
            Stubs.GZT.GZTTool.Run();
        }

        /// <summary>
        /// 去掉 Windows 文件名中不允许的字符（在 Linux 上也按 Windows 的规则）。
        /// </summary>
        public static string ReplaceFileName(string fileName)
        {
            foreach (char c in "\\/:*?\"<>|")
            {
                fileName = fileName.Replace(c.ToString(), "");
            }
            return fileName;
        }
    }
}
