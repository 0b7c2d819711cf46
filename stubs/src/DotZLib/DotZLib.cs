// 替身：DelSole.DotZLibCompressor.DotZLib（外部库，无法获得）。
// 目前只到编译层面：Decompress 报告未实现；调用方都把异常当作"不是压缩文件"处理。
using System;

namespace DelSole.DotZLibCompressor
{
    public class DotZLib
    {
        public static void Decompress(string sourceFile, string destinationFile)
        {
            throw new NotSupportedException("DotZLib stand-in: Decompress is not implemented yet");
        }
    }
}
