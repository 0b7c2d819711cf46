/*
 * An intermediate class that adds nothing to PdfObject; PdfArray and PdfBoolean derive from it.
 */
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace Pdf.Core
{
    #region Class PdfNode
    internal class PdfNode : PdfObject
    {



        #region Constructors
        public PdfNode()
        {
        }
        #endregion
    }
    #endregion
}
