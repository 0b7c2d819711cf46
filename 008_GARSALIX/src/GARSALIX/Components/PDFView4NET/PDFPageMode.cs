namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies how the document is displayed when opened.
    /// </summary>
    public enum PDFPageMode
    {
        /// <summary>
        /// UseNone is 0 and is the default page mode.
        /// </summary>
        UseNone = 0,
        UseOutlines = 1,
        UseThumbs = 2,
        FullScreen = 3,
        UseOC = 4,
        UseAttachments = 5
    }
}
