namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the algorithm used to encrypt a PDF document.
    /// </summary>
    public enum EncryptionAlgorithm
    {
        /// <summary>
        /// Aes is 0 and is the default value.
        /// </summary>
        Aes = 0,
        RC4 = 1
    }
}
