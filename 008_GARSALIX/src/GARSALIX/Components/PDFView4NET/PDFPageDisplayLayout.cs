namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the page layout used to display the document.
    /// </summary>
    public enum PDFPageDisplayLayout
    {
        /// <summary>
        /// DocumentDefault at 0 shifts every value one above its PDFPageLayout counterpart.
        /// </summary>
        DocumentDefault = 0,
        SinglePage = 1,
        OneColumn = 2,
        TwoColumnLeft = 3,
        TwoColumnRight = 4,
        TwoPageLeft = 5,
        TwoPageRight = 6
    }
}
