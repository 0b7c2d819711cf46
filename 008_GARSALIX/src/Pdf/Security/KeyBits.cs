namespace Pdf.Security
{
    /// <summary>
    /// Key size; each value is the number of bits, so value / 8 is the key length in bytes.
    /// </summary>
    internal enum KeyBits
    {
        Bits40 = 40,
        Bits128 = 128,
        Bits256 = 256
    }
}
