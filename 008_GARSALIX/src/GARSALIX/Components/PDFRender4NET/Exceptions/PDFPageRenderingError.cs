namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
    /// <summary>
    /// ContentStreamError is 999, set apart from the image codec errors 1 to 3.
    /// </summary>
    public enum PDFPageRenderingError
    {
        /// <summary>
        /// An exception thrown when an error occurs while processing an image with CMYK jpeg images.
        /// </summary>
        CmykJpeg = 1,

        /// <summary>
        /// An exception thrown when an error occurs while processing an image with JPEG2000 images.
        /// </summary>
        Jpeg2000 = 2,

        /// <summary>
        /// An exception thrown when an error occurs while processing an image with jbig2 images.
        /// </summary>
        JBig2 = 3,

        /// <summary>
        /// An exception thrown when an error occurs while render a pdf doucment and the content stream error occurs.
        /// </summary>
        ContentStreamError = 999
    }
}
