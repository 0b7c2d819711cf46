/*
 * Two independent static helpers: an Office check that scans the PATH directories for soffice, and
 * a builder of file dialog filter strings from semicolon-separated patterns.
 */
using System;
using System.IO;

namespace TorveRex.Bizlogic.Common
{
    public static class SystemInfo
    {
        /// <summary>
        /// 本机能否编辑、转换 Office 文档：PATH 上有 Office 程序（LibreOffice 的 soffice）时为 true。
        /// </summary>
        public static bool IsAllowEdit()
        {
            foreach (string dir in (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
            {
                // Both names are tried, so the check works with and without an .exe suffix; empty
                // PATH entries are skipped.
                if (dir.Length > 0 && (File.Exists(Path.Combine(dir, "soffice")) || File.Exists(Path.Combine(dir, "soffice.exe"))))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 由 "*.pdf;*.jpg" 这样的扩展名列表得到文件对话框的过滤串，每种扩展名一项。
        /// </summary>
        public static string GetFilter(string patterns)
        {
            string filter = "";
            foreach (string pattern in patterns.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Example: "*.pdf;*.jpg" gives "PDF文件(*.pdf)|*.pdf|JPG文件(*.jpg)|*.jpg", and an
                // empty input gives "".
                filter += (filter.Length > 0 ? "|" : "") + pattern.TrimStart('*', '.').ToUpper() + "文件(" + pattern + ")|" + pattern;
            }
            return filter;
        }
    }
}
