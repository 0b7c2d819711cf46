namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the key length used to encrypt a PDF document.
    /// </summary>
    public enum EncryptionKeySize
    {
        /// <summary>
        /// Each value equals the key length in bits, so casting to int gives the bit count.
        /// </summary>
        Use40BitKey = 40,
        Use128BitKey = 128,
        Use256BitKey = 256
    }
}
