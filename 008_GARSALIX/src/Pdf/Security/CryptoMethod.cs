namespace Pdf.Security
{
    /// <summary>
    /// Cipher of the standard security handler: RC4, AES (AESV2, and AESV3 of revision 5) and the
    /// AES-256 of revision 6.
    /// </summary>
    internal enum CryptoMethod
    {
        Rc4,
        Aes,
        AesR6
    }
}
