// 替身：DelSole.DotZLibCompressor.DotZLib（外部库，无法获得）。
// 压缩文件的格式：4 字节（小端）原文长度，随后是 zlib 数据流（ComFunction.IsZlibFile 在第 4、5 字节认 zlib 头）。
// 跳过 zlib 头，解压交给 SharpZipLib（InflaterInputStream，裸 deflate）；不是这种格式时抛出异常，调用方据此当作未压缩文件。
using System;
using System.IO;

namespace DelSole.DotZLibCompressor
{
    public class DotZLib
    {
        public static void Decompress(string sourceFile, string destinationFile)
        {
            byte[] data = File.ReadAllBytes(sourceFile);
            if (data.Length < 6 || (data[4] & 0x0F) != 8 || ((data[4] << 8) + data[5]) % 31 != 0)
            {
                throw new InvalidDataException("not a DotZLib file: " + sourceFile);
            }
            int length = BitConverter.ToInt32(data, 0);
            MemoryStream output = new MemoryStream();
            using (Stream inflate = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(new MemoryStream(data, 6, data.Length - 6), new ICSharpCode.SharpZipLib.Zip.Compression.Inflater(true)))
            {
                inflate.CopyTo(output);
            }
            if (output.Length != length)
            {
                throw new InvalidDataException("DotZLib length mismatch: " + sourceFile);
            }
            File.WriteAllBytes(destinationFile, output.ToArray());
        }
    }
}
