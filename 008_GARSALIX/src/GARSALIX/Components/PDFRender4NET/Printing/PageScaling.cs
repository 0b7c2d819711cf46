namespace GARSALIX.Components.PDFRender4NET.Printing
{
    /// <summary>
    /// This enumeration defines available options for scaling the PDF page to fit the printer's margins.
    /// </summary>
    public enum PageScaling
    {
        /// <summary>
        /// Do not scale the page. If the page print area is larger than the print area of the printer, 
        /// the image may be clipped.
        /// </summary>
        None = 0,

        /// <summary>
        /// Stretch the page to fit the printer's margins.
        /// This may result in reduction or expansion of the page image.
        /// </summary>
        FitToPrinterMargins = 1,
        /// <summary>
        /// Proportional variant of value 1 that preserves the page aspect ratio.
        /// </summary>
        FitToPrinterMarginsProportional = 2,

        /// <summary>
        /// Reduce the page to fit the printer's margins.
        /// If the page print area is smaller than the printer's margins, no scalnig is performed.
        /// </summary>
        ReduceToPrinterMargins = 3,
        /// <summary>
        /// Proportional variant of value 3; only shrinks, and keeps the aspect ratio.
        /// </summary>
        ReduceToPrinterMarginsProportional = 4,

        /// <summary>
        /// Fit page image to the printer's margins by splitting the image
        /// along the longer page side into two sheets
        /// of paper. Page orientation depends on the relation of paper orientation
        /// and the aspect ratio of the page. Filling in the page in cases when
        /// aspect ratios differ is left to the application.
        /// </summary>
        MultiplePagesPerSheet = 5,
        /// <summary>
        /// Proportional variant of value 5.
        /// </summary>
        MultiplePagesPerSheetProportional = 6,

        /// <summary>
        /// Print the page at its own size, its origin on the corner of the paper.
        /// </summary>
        ActualSize = 7
    }
}
