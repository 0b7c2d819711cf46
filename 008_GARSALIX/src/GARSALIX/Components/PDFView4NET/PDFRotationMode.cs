namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the rotation applied when displaying pages.
    /// </summary>
    public enum PDFRotationMode
    {
        /// <summary>
        /// Each value is the angle in degrees, matching PDFPageRotation.
        /// </summary>
        Rotate0Degrees = 0,
        Rotate90Degrees = 90,
        Rotate180Degrees = 180,
        Rotate270Degrees = 270
    }
}
