/*
 * A content operation that paints a path: it keeps the GraphicsPath and the graphics state to draw
 * it with, and passes its operator to the base's dfg.
 */
namespace PathOperations
{
    using Encryption;
    using Cipher;
    using ak;
    using System.Drawing.Drawing2D;

    internal class PathPaintOperation : ContentOperation
    {
        private GraphicsPath path;
        private PdfGraphicsState state;

        internal PathPaintOperation()
        {
        }

        internal PathPaintOperation(PdfOperator operatorCode, GraphicsPath path, PdfGraphicsState state)
        {
            base.dfg(operatorCode);
            this.path = path;
            this.state = state;
        }
    }
}
