namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the rotation of a page.
    /// </summary>
    public enum PDFPageRotation
    {
        /// <summary>
        /// Each value equals its angle in degrees, so the int value can be used directly.
        /// </summary>
        Rotate0Degrees = 0,
        Rotate90Degrees = 90,
        Rotate180Degrees = 180,
        Rotate270Degrees = 270
    }
}
