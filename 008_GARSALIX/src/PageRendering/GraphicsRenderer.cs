/*
 * Holds a list of content operations to draw on a Graphics, with a high-quality flag and a
 * print-mode flag. The constructor stores these and starts an empty stack of GraphicsState values;
 * the Graphics, origin and scale fields start unset.
 */
namespace PageRendering
{
    using Cipher;
    using Encryption;
    using Encryption2;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal partial class GraphicsRenderer : IDisposable
    {
        private bool disposed;
        private List<ContentOperation> operations;
        private bool highQuality;
        private bool printMode;
        private Graphics graphics;
        private Stack<GraphicsState> stateStack;
        private Vector2D origin;
        private Vector2D scale;
        private bool clipped;

        public GraphicsRenderer(List<ContentOperation> operations, double width, double height, bool highQuality, bool printMode)
        {
            this.printMode = printMode;
            this.highQuality = highQuality;
            this.operations = operations;
            this.stateStack = new Stack<GraphicsState>();
        }
    }
}
