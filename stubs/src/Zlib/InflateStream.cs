// 替身：PDF 引擎内嵌的 zlib 解压流（ns2.InflateStream，FlateDecode 使用）。
// 跳过 2 字节的 zlib 头，其余交给 System.IO.Compression.DeflateStream。
using System.IO;
using System.IO.Compression;

namespace ns2
{
    public class InflateStream : DeflateStream
    {
        public InflateStream(Stream source)
            : base(SkipHeader(source), CompressionMode.Decompress)
        {
        }

        private static Stream SkipHeader(Stream source)
        {
            // 头的第一字节低 4 位为 8（deflate）时才是 zlib 头；否则按裸 deflate 数据读
            long start = source.Position;
            int first = source.ReadByte();
            int second = source.ReadByte();
            if ((first & 0x0F) != 8 || second < 0 || ((first << 8) + second) % 31 != 0)
            {
                source.Position = start;
            }
            return source;
        }
    }
}
