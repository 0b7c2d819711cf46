/*
 * Reads the installed Office version name from SysHelper. It fails when the name is empty or
 * exactly "office xp 2002", and any other non-empty name passes.
 */
using System;
using MessageObject.Helpers;

namespace IPCCheckServer.CheckBizlogic {
    /// <summary>
    /// office版本
    /// </summary>
    public class CheckOfficeVersion:CheckBase {
        public override ChkMsg Check(object param)
        {
            string ver = SysHelper.GetOfficeVersion();
            if(string.IsNullOrEmpty(ver) == true)
            {
                return new ChkMsg() { rtnResut = false };
            }
            // The comparison is ordinal and case-sensitive, so "Office XP 2002" would pass.
            if(ver.Equals("office xp 2002"))//office xp 2002 => 目前仅支持安装 office 2003与office 2007版
            {
                return new ChkMsg() { rtnResut = false };
            }
            return new ChkMsg() { rtnResut = true };
        }
    }
}
