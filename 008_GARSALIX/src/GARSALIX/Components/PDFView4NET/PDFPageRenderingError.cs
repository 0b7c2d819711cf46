namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the kind of error that occurred while rendering a page.
    /// </summary>
    public enum PDFPageRenderingError
    {
        /// <summary>
        /// Must keep the same values as the renderer's PDFPageRenderingError, because the two may
        /// be cast into each other.
        /// </summary>
        CmykJpeg = 1,
        Jpeg2000 = 2,
        JBig2 = 3,
        ContentStreamError = 999
    }
}
