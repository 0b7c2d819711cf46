using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IPCCheckServer.Bizlogic;
using IPCCheckServer.CheckBizlogic;
using TorveRex.Bizlogic.Common;

namespace TorveRex.Bizlogic
{
    /// <summary>
    /// 公用函数：启动外部程序、打开网页、环境检测与修复。
    /// </summary>
    public static class ComFunction
    {
        /// <summary>
        /// 启动外部程序；启动不了时记日志并提示。Windows 资源管理器（explorer）交给它的替身。
        /// </summary>
        public static void CallAppExRun(string exeName, string arguments)
        {
            if (exeName.Equals("explorer", StringComparison.OrdinalIgnoreCase))
            {
                Stubs.Explorer.WindowsExplorer.Run(arguments);
                return;
            }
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
        /// 环境检测：运行 areaFlag 区域（空为通用）的检测项，用提示框给出结果。isAutoRepair 为 true 时
        /// 未通过的项直接修复；否则列出未通过的项，问用户是否修复。
        /// </summary>
        public static void DoDetection(string areaFlag, bool isAutoRepair)
        {
            Check check = new Check(areaFlag);
            List<CheckItem> items = check.Run(isAutoRepair);
            List<CheckItem> failed = items.Where(i => !i.Result.rtnResut).ToList();
            if (failed.Count == 0)
            {
                MsgBoxA.ShowInformation("环境检测完成，" + items.Count + " 项全部通过。");
                return;
            }
            if (!isAutoRepair)
            {
                if (!MsgBoxA.ShowQuestionYesNo("环境检测完成，" + failed.Count + " 项未通过：\r\n" + DescribeItems(failed, false) + "\r\n是否修复？"))
                {
                    return;
                }
                foreach (CheckItem item in failed)
                {
                    check.Repair(item);
                }
            }
            List<CheckItem> unrepaired = failed.Where(i => !i.RepairResult.rtnResut).ToList();
            if (unrepaired.Count == 0)
            {
                MsgBoxA.ShowInformation("修复完成，" + failed.Count + " 项已修复。");
            }
            else
            {
                MsgBoxA.ShowWarning("修复后仍有 " + unrepaired.Count + " 项未通过：\r\n" + DescribeItems(unrepaired, true));
            }
        }

        /// <summary>
        /// 每项一行：说明，有提示文字时接在后面。
        /// </summary>
        private static string DescribeItems(List<CheckItem> items, bool repaired)
        {
            return string.Join("\r\n", items.Select(i =>
            {
                ChkMsg msg = repaired ? i.RepairResult : i.Result;
                string tip;
                return i.Des_CN + (msg.rtnExtends != null && msg.rtnExtends.TryGetValue("CheckMsgTip", out tip) ? "：" + tip : "");
            }));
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
