namespace Pdf.Core
{
    /// <summary>
    /// Kinds of token told apart by ByteIntReader.GetTokenKind; anything it does not know reads as
    /// Null.
    /// </summary>
    internal enum PdfTokenKind
    {
        Null,
        Name,
        Number,
        String,
        Boolean,
        Array,
        Dictionary,
        IndirectObject,
        Trailer
    }
}
