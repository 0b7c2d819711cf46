/*
 * Overwrites the current user's regional date and time format strings in the registry and reports
 * success as a bool.
 */
using System;
using Microsoft.Win32;

namespace MessageObject.Bizlogic
{
    /// <summary>
    /// 计算机区域时间格式
    /// </summary>
    public static class TimeHelper
    {
        /// <summary>
        /// 把当前用户的日期格式设为 yyyy-MM-dd，时间格式设为 HH:mm:ss
        /// </summary>
        public static bool SetDateTimeFormat()
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Control Panel\International"))
                {
                    key.SetValue("sDate", "-");
                    key.SetValue("sShortDate", "yyyy-MM-dd");
                    key.SetValue("sTime", ":");
                    key.SetValue("sTimeFormat", "HH:mm:ss");
                    // HH is the 24-hour hour, so five past two in the afternoon shows as 14:05 in
                    // the short time format.
                    key.SetValue("sShortTime", "HH:mm");
                }
                return true;
            }
            catch (Exception)
            {
                // Any registry failure, such as denied access, returns false, and values written
                // before the failure stay in place.
                return false;
            }
        }
    }
}
