namespace GARSALIX.Components.PDFView4NET.Actions
{
    /// <summary>
    /// Specifies the format of submitted form data.
    /// </summary>
    public enum PDFSubmitDataFormat
    {
        /// <summary>
        /// HTML is 0 and is the default submit format.
        /// </summary>
        HTML = 0,
        FDF = 1,
        XFDF = 2,
        PDF = 3
    }
}
