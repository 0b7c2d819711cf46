/*
 * Prints two encodings of a GUID given on the command line.
 */
using System;

namespace Examples
{
    static partial class Program
    {
        // guid <guid>: 打印 8 字节令牌和 Base64 形式
        static int Guid(string[] args)
        {
            // Fully qualified because, inside Program, Guid names this method. Malformed text
            // throws FormatException.
            var value = new System.Guid(args[1]);
            Console.WriteLine("token:  " + BitConverter.ToString(GuidEncoding.GuidCodec.EncodeGuid(value)));
            Console.WriteLine("base64: " + GuidEncoding.GuidCodec.ToBase64Guid(value));
            return 0;
        }
    }
}
