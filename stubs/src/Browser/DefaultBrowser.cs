// 替身：系统默认浏览器。记下交给它的每个网址（Opened 与程序目录下的 browser.log），不联网。
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs.Browser
{
    public static class DefaultBrowser
    {
        public static readonly List<string> Opened = new List<string>();

        public static void Open(string url)
        {
            Opened.Add(url);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "browser.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + url + Environment.NewLine);
        }
    }
}
