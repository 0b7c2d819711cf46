/*
 * Reports whether the current user's policy disables the registry editing tools, reading without
 * creating any key.
 */
using System;
using Microsoft.Win32;

namespace MessageObject.Bizlogic
{
    /// <summary>
    /// 注册表编辑工具是否被策略锁定
    /// </summary>
    public static class RegHelper
    {
        /// <summary>
        /// HKCU 策略 DisableRegistryTools 不为 0 时注册表被锁定
        /// </summary>
        public static bool regIslocked()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Policies\System"))
            {
                object value = key == null ? null : key.GetValue("DisableRegistryTools");
                // A missing key, a missing value or a non-DWORD value all count as unlocked; any
                // nonzero int, such as 1 or 2, counts as locked.
                return value is int && (int)value != 0;
            }
        }
    }
}
