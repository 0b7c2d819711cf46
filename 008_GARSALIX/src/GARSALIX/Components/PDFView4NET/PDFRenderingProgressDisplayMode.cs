namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies how rendering progress is displayed.
    /// </summary>
    public enum PDFRenderingProgressDisplayMode
    {
        /// <summary>
        /// Value 1 is not defined; only 0 and 2 are valid.
        /// </summary>
        None = 0,
        RectangularProgressBar = 2
    }
}
