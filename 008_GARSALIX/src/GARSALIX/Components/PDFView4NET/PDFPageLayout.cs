namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the page layout stored in the document.
    /// </summary>
    public enum PDFPageLayout
    {
        /// <summary>
        /// These values are one lower than in PDFPageDisplayLayout; convert by name, not by cast.
        /// </summary>
        SinglePage = 0,
        OneColumn = 1,
        TwoColumnLeft = 2,
        TwoColumnRight = 3,
        TwoPageLeft = 4,
        TwoPageRight = 5
    }
}
