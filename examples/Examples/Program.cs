using System;
using System.Collections.Generic;

namespace Examples
{
    /// <summary>
    /// 示例程序：每个子命令运行一个库的功能（投标文件制作工具本身不调用的那些）。
    /// </summary>
    static class Program
    {
        static readonly Dictionary<string, Func<string[], int>> Commands = new Dictionary<string, Func<string[], int>>
        {
            { "guid", Guid },
        };

        [STAThread]
        static int Main(string[] args)
        {
            Func<string[], int> command;
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out command))
            {
                Console.Error.WriteLine("usage: Examples <" + string.Join("|", Commands.Keys) + "> ...");
                return 2;
            }
            return command(args);
        }

        // guid <guid>: 打印 8 字节令牌和 Base64 形式
        static int Guid(string[] args)
        {
            var value = new System.Guid(args[1]);
            Console.WriteLine("token:  " + BitConverter.ToString(GuidEncoding.GuidCodec.EncodeGuid(value)));
            Console.WriteLine("base64: " + GuidEncoding.GuidCodec.ToBase64Guid(value));
            return 0;
        }
    }
}
