// 替身：PDF 引擎内嵌的 zlib 压缩流（ns2.DeflateOutputStream / DeflateSettings，StreamFilters.Compress 使用）。
// 写出 zlib 头，数据交给 System.IO.Compression.DeflateStream，vmethod_0 结束时写 Adler-32 校验。
using System.IO;
using System.IO.Compression;

namespace ns2
{
    public class DeflateSettings
    {
    }

    public class DeflateOutputStream : Stream
    {
        private readonly Stream output;
        private DeflateStream deflate;
        private uint adlerA = 1;
        private uint adlerB;

        public DeflateOutputStream(Stream output, DeflateSettings settings)
        {
            this.output = output;
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            this.deflate = new DeflateStream(output, CompressionMode.Compress, true);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                adlerA = (adlerA + buffer[i]) % 65521;
                adlerB = (adlerB + adlerA) % 65521;
            }
            deflate.Write(buffer, offset, count);
        }

        /// <summary>
        /// 结束压缩：关闭 deflate 数据块并写出大端序的 Adler-32。
        /// </summary>
        public void vmethod_0()
        {
            if (deflate == null)
            {
                return;
            }
            deflate.Dispose();
            deflate = null;
            uint adler = (adlerB << 16) | adlerA;
            output.WriteByte((byte)(adler >> 24));
            output.WriteByte((byte)(adler >> 16));
            output.WriteByte((byte)(adler >> 8));
            output.WriteByte((byte)adler);
        }

        public override void Flush()
        {
            if (deflate != null)
            {
                deflate.Flush();
            }
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return true; } }
        public override long Length { get { throw new System.NotSupportedException(); } }
        public override long Position { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new System.NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
        public override void SetLength(long value) { throw new System.NotSupportedException(); }
    }
}
