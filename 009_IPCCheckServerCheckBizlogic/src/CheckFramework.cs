/*
 * Passes when System.dll exists in the directory given by Environment.SystemDirectory and fails
 * otherwise; no version is read.
 */
using System;

namespace IPCCheckServer.CheckBizlogic
{
    /// <summary>
    /// Net环境检测
    /// </summary>
    public class CheckFramework:CheckBase
    {
        public override ChkMsg Check(object param)
        {
            if (System.IO.File.Exists(System.IO.Path.Combine(Environment.SystemDirectory, "System.dll")))
            {
                return new ChkMsg() { rtnResut = true };
            }
            else {
                return new ChkMsg() { rtnResut = false };
            }
        }


    }
}
