using System;

namespace GARSALIX.Components.PDFRender4NET.Printing
{
    /// <summary>
    /// This enumeration defines the PDF document elements which must be printed
    /// or not printed.
    /// </summary>
    [Flags]
    public enum PDFPrintContent
    {
        /// <summary>
        /// Print only the page content. PDF annotations will be hidden.
        /// </summary>
        Page = 1,

        /// <summary>
        /// Print only the page annotations w/o actual page contents.
        /// </summary>
        Annotations = 2,

        /// <summary>
        /// Print only PDF form, PDF form fields and checkboxes.
        /// PDF page content, annotations and other widgets will be hidden.
        /// </summary>
        FormFields = 4
    }
}
