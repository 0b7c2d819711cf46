/*
 * Holds an integer index, a stream and a flag, all fixed at construction with no setters.
 * GetDataStream returns the stream object itself, so callers that read from it share and move its
 * position.
 */
#define TRACE


using System.IO;

namespace Pdf.Core
{
    internal class PdfIndexedStream
    {
        private int index;

        private System.IO.Stream dataStream;

        private bool flag;

        [System.Diagnostics.DebuggerNonUserCode]
        internal PdfIndexedStream(int index, System.IO.Stream dataStream, bool flag)
        {
            this.index = index;
            this.dataStream = dataStream;
            this.flag = flag;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        internal int GetIndex()
        {
            return this.index;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        internal System.IO.Stream GetDataStream()
        {
            return this.dataStream;
        }

    }
}
