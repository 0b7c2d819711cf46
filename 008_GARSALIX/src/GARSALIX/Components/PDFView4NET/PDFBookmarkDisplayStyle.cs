using System;

namespace GARSALIX.Components.PDFView4NET
{
    /// <summary>
    /// Specifies the font style of a bookmark title.
    /// </summary>
    [Flags]
    public enum PDFBookmarkDisplayStyle
    {
        /// <summary>
        /// Flags enum: Regular is 0, so Italic | Bold equals 3.
        /// </summary>
        Regular = 0,
        Italic = 1,
        Bold = 2
    }
}
