// The content interpreter calls its graphics state RenderState: it is this class.
global using RenderState = Encryption.PdfGraphicsState;

namespace Encryption
{
    using Functions;
    using PdfColorSpaces;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using LineCap = ai.LineCap;

    /// <summary>
    /// The members the content interpreter reads and sets. transformMatrix is the part of the
    /// current transformation matrix given since the state was saved, and deviceMatrix the GDI+
    /// transform at that moment, so that the GDI+ transform is always transformMatrix x
    /// deviceMatrix.
    /// </summary>
    internal partial class PdfGraphicsState
    {
        internal void azb(double value)
        {
            this.rotation = value;
        }

        internal void azc(double value)
        {
            this.scaleX = value;
        }

        internal void azd(double value)
        {
            this.scaleY = value;
        }

        internal void azb(GraphicsState state)
        {
            this.savedGraphicsState = state;
        }

        internal GraphicsState azb()
        {
            return this.savedGraphicsState;
        }

        internal void azb(Matrix2 matrix)
        {
            this.deviceMatrix = matrix;
        }

        internal Matrix2 DeviceMatrix()
        {
            return this.deviceMatrix;
        }

        /// <summary>
        /// Concatenates a cm matrix in front of the transform matrix.
        /// </summary>
        internal void azc(Matrix2 matrix)
        {
            this.transformMatrix.bht(matrix);
        }

        internal Matrix2 aze()
        {
            return this.transformMatrix;
        }

        internal void ResetTransform(Matrix2 matrix)
        {
            this.transformMatrix = matrix;
        }

        internal void azh(double value)
        {
            this.characterSpacing = value;
        }

        internal void azi(double value)
        {
            this.wordSpacing = value;
        }

        internal void azj(double value)
        {
            this.horizontalScaling = value;
        }

        internal void azk(double value)
        {
            this.textRise = value;
        }

        internal void azl(double value)
        {
            this.fontSize = value;
        }

        internal void azm(double value)
        {
            this.leading = value;
        }

        internal double azm()
        {
            return this.leading;
        }

        internal void azb(RenderingIntent mode)
        {
            this.renderingIntent = mode;
        }

        internal void azb(PageRenderState value)
        {
            this.font = value;
        }

        internal void azb(string name)
        {
            this.fontName = name;
        }

        internal PageRenderState Font
        {
            get { return this.font; }
        }

        internal double FontSize
        {
            get { return this.fontSize; }
        }

        internal double CharacterSpacing
        {
            get { return this.characterSpacing; }
        }

        internal double WordSpacing
        {
            get { return this.wordSpacing; }
        }

        /// <summary>
        /// Tz as a factor: 100 (percent) gives 1.
        /// </summary>
        internal double HorizontalScaling
        {
            get { return this.horizontalScaling / 100.0; }
        }

        internal double TextRise
        {
            get { return this.textRise; }
        }

        /// <summary>
        /// Tr: 0 fill, 1 stroke, 2 both, 3 neither, 4 to 7 the same and add to the clip.
        /// </summary>
        internal int TextRenderingMode
        {
            get { return (int)this.renderingIntent; }
        }

        internal double LineWidth
        {
            get { return this.lineWidth; }
            set { this.lineWidth = value; }
        }

        internal LineCap LineCap
        {
            get { return this.lineCap; }
            set { this.lineCap = value; }
        }

        internal LineJoin LineJoin
        {
            get { return this.lineJoin; }
            set { this.lineJoin = value; }
        }

        internal double MiterLimit
        {
            get { return this.miterLimit; }
            set { this.miterLimit = value; }
        }

        internal void SetDash(double[] array, double phase)
        {
            this.dashArray = array;
            this.dashPhase = phase;
        }

        internal ColorSpace StrokeColorSpace
        {
            get { return (ColorSpace)this.strokeColorSpace; }
        }

        internal ColorSpace FillColorSpace
        {
            get { return (ColorSpace)this.fillColorSpace; }
        }

        /// <summary>
        /// A null colour value stands for a pattern, which is not painted.
        /// </summary>
        internal void SetStrokeColor(ColorSpace space, double[] components, ColorValue color)
        {
            this.strokeColorSpace = space;
            this.strokeComponents = components;
            this.strokeColor = color;
        }

        internal void SetFillColor(ColorSpace space, double[] components, ColorValue color)
        {
            this.fillColorSpace = space;
            this.fillComponents = components;
            this.fillColor = color;
            this.DropBrush();
        }

        internal ColorValue FillColor
        {
            get { return (ColorValue)this.fillColor; }
        }

        internal void SetAlpha(double stroke, double fill)
        {
            this.strokeAlpha = stroke;
            this.fillAlpha = fill;
            this.DropBrush();
        }

        internal double FillAlpha
        {
            get { return this.fillAlpha; }
        }

        /// <summary>
        /// The fill brush, made again only after the fill colour or alpha changed; null for a
        /// pattern fill.
        /// </summary>
        internal Brush FillBrush()
        {
            if (this.brush == null && this.fillColor != null)
            {
                this.brush = new SolidBrush(((ColorValue)this.fillColor).ToGdiColor(this.fillAlpha));
            }
            return this.brush;
        }

        /// <summary>
        /// A new pen for the stroke colour and line style, the width at least minimumWidth (one
        /// device pixel in user space); null for a pattern stroke. GDI+ measures dashes in line
        /// widths, PDF in user space units.
        /// </summary>
        internal Pen StrokePen(double minimumWidth, double penAdjust)
        {
            if (this.strokeColor == null)
            {
                return null;
            }
            double width = Math.Max(this.lineWidth + penAdjust, minimumWidth);
            Pen pen = new Pen(((ColorValue)this.strokeColor).ToGdiColor(this.strokeAlpha), (float)width);
            System.Drawing.Drawing2D.LineCap cap = this.lineCap == LineCap.Round ? System.Drawing.Drawing2D.LineCap.Round : this.lineCap == LineCap.Square ? System.Drawing.Drawing2D.LineCap.Square : System.Drawing.Drawing2D.LineCap.Flat;
            pen.SetLineCap(cap, cap, this.lineCap == LineCap.Round ? DashCap.Round : DashCap.Flat);
            pen.LineJoin = this.lineJoin;
            if (this.miterLimit >= 1.0)
            {
                pen.MiterLimit = (float)this.miterLimit;
            }
            if (this.dashArray != null && this.dashArray.Length > 0)
            {
                float[] pattern = new float[this.dashArray.Length % 2 == 0 ? this.dashArray.Length : this.dashArray.Length * 2];
                double total = 0.0;
                for (int i = 0; i < pattern.Length; i++)
                {
                    double length = this.dashArray[i % this.dashArray.Length];
                    total += length;
                    pattern[i] = (float)Math.Max(length / width, 0.01);
                }
                if (total > 0.0)
                {
                    pen.DashPattern = pattern;
                    pen.DashOffset = (float)(this.dashPhase / width);
                }
            }
            return pen;
        }

        private void DropBrush()
        {
            if (this.brush != null)
            {
                this.brush.Dispose();
                this.brush = null;
            }
        }

        public void Dispose()
        {
            if (!this.disposed)
            {
                this.DropBrush();
                this.disposed = true;
            }
        }
    }
}
