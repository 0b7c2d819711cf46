namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies how pages are zoomed in the view.
    /// </summary>
    public enum PDFZoomMode
    {
        /// <summary>
        /// Custom is 0, so the default is a custom zoom.
        /// </summary>
        Custom = 0,
        FitWidth = 1,
        FitHeight = 2,
        FitVisible = 3
    }
}
