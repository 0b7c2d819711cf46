namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies how the page is displayed when a destination is reached.
    /// </summary>
    public enum PDFDestinationZoomMode
    {
        /// <summary>
        /// Names match the PDF destination types; XYZ is 0 and is the default.
        /// </summary>
        XYZ = 0,
        Fit = 1,
        FitH = 2,
        FitV = 3,
        FitR = 4,
        FitB = 5,
        FitBH = 6,
        FitBV = 7
    }
}
