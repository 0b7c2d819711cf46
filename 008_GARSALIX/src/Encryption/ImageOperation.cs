/*
 * A content operation that carries an image to draw: the image dictionary, its bitmap, a mask flag
 * and the graphics state to draw with. Both constructors pass PdfOperator.DrawImage to the base's
 * dfg.
 */
namespace Encryption
{
    using Cipher;
    using ak;
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using System.Drawing;

    internal class ImageOperation : ContentOperation
    {
        private PdfGraphicsState state;
        private PDFDictionary imageDictionary;
        private Bitmap bitmap;
        private bool isMask;

        internal ImageOperation()
        {
            base.dfg(PdfOperator.DrawImage);
        }

        internal ImageOperation(PDFDictionary imageDictionary, Bitmap bitmap, bool isMask, PdfGraphicsState state) : this()
        {
            this.imageDictionary = imageDictionary;
            this.bitmap = bitmap;
            this.isMask = isMask;
            this.state = state;
        }
    }
}
