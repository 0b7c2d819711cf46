/*
 * Dispatches the first command-line argument to a subcommand handler and returns that handler's
 * exit code.
 */
using System;
using System.Collections.Generic;

namespace Examples
{
    /// <summary>
    /// 示例程序：每个子命令运行一个库的功能（投标文件制作工具本身不调用的那些）。
    /// 每个子命令写在自己的文件里（partial class Program）。
    /// </summary>
    static partial class Program
    {
        /// <summary>
        /// Handlers get the full argument array, so args[0] is the command name and their own
        /// arguments start at args[1]. Lookup is case-sensitive.
        /// </summary>
        static readonly Dictionary<string, Func<string[], int>> Commands = new Dictionary<string, Func<string[], int>>
        {
            { "guid", Guid },
            { "controls", Controls },
            { "compress", Compress },
            { "pdfinfo", PdfInfo },
            { "qingbiao", QingBiao },
            { "pdf", Pdf },
            { "checks", Checks },
        };

        /// <summary>
        /// Runs in a single-threaded apartment, as the WinForms windows the subcommands open
        /// require.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            Func<string[], int> command;
            // With no argument or an unknown name, prints the command list and returns 2.
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out command))
            {
                Console.Error.WriteLine("usage: Examples <" + string.Join("|", Commands.Keys) + "> ...");
                return 2;
            }
            return command(args);
        }
    }
}
