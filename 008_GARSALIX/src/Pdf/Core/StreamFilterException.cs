using System;

namespace Pdf.Core
{
    /// <summary>
    /// Raised for damaged file structure and undecodable stream data. It is not a PdfException, so
    /// the password retry in PdfDocument.Parse lets it through.
    /// </summary>
    internal class StreamFilterException : ApplicationException
    {
        public StreamFilterException(string message) : base(message)
        {
        }
    }
}
