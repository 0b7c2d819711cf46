// 替身：Windows 资源管理器（explorer，本机没有）。“/select,"路径"”要它打开路径所在的文件夹并选中该文件；
// 这里只记下这个路径（Selected 与程序目录下的 explorer.log）。
using System;
using System.Collections.Generic;
using System.IO;

namespace Stubs.Explorer
{
    public static class WindowsExplorer
    {
        public static readonly List<string> Selected = new List<string>();

        public static void Run(string arguments)
        {
            string path = arguments.StartsWith("/select,", StringComparison.OrdinalIgnoreCase) ? arguments.Substring(8) : arguments;
            path = path.Trim().Trim('"');
            Selected.Add(path);
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "explorer.log"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + path + Environment.NewLine);
        }
    }
}
