/*
 * Runs the environment checks for an optional region flag without repairing anything and prints
 * one line per item; the exit code is 0 whatever the results.
 */
using System;
using System.Linq;
using IPCCheckServer.Bizlogic;

namespace Examples
{
    static partial class Program
    {
        // checks [区域标志]: 用执行器 Check 在本机运行该区域（空为通用）的环境检测项，不修复；
        // 设置取自程序旁的 DetectionContext.xml。每项打印分组、名称和结果（及其 code、CheckMsgTip）
        static int Checks(string[] args)
        {
            Check check = new Check(args.Length > 1 ? args[1] : string.Empty);
            foreach (CheckItem item in check.Run(false))
            {
                // Each extension entry is appended as two spaces plus key=value; a null dictionary
                // adds nothing.
                string extends = item.Result.rtnExtends == null ? "" : string.Concat(item.Result.rtnExtends.Select(e => "  " + e.Key + "=" + e.Value));
                Console.WriteLine(item.GName + "  " + item.Name + "  " + (item.Result.rtnResut ? "通过" : "未通过") + extends);
            }
            return 0;
        }
    }
}
