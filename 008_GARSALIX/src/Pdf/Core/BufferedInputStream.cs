using System.IO;

namespace Pdf.Core
{
    /// <summary>
    /// Seekable in-memory copy of a PDF stream. The document reads its objects from it long after
    /// opening, so it neither depends on the source staying open nor on the source being seekable.
    /// </summary>
    internal class BufferedInputStream : MemoryStream
    {
        public BufferedInputStream(Stream source)
        {
            if (source.CanSeek)
            {
                source.Seek(0L, SeekOrigin.Begin);
            }
            source.CopyTo(this);
            this.Position = 0L;
        }
    }
}
