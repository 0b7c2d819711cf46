namespace Encryption
{
    using Crypto;
    using Functions;
    using ColorSpaces;
    using DeviceSpaces;
    using Cipher;
    using Encryption2;
    using ai;
    using Primitives;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System;

    internal partial class PdfGraphicsState : IDisposable
    {
        private bool isValid;
        private bool disposed;
        private int clipVersion;
        private List<GeometryBase> clipPaths;
        private double rotation;
        private double scaleX;
        private double scaleY;
        private GraphicsState savedGraphicsState;
        private Matrix2 transformMatrix;
        private Matrix2 deviceMatrix;
        private ColorSpaceBase strokeColorSpace;
        private ColorSpaceBase fillColorSpace;
        private double[] strokeComponents;
        private ColorValueBase strokeColor;
        private bool strokeColorChanged;
        private double[] fillComponents;
        private ColorValueBase fillColor;
        private double strokeAlpha;
        private bool alphaChanged;
        private double fillAlpha;
        private double miterLimit;
        private double lineWidth;
        private LineCap lineCap;
        private LineJoin lineJoin;
        private double[] dashArray;
        private double dashPhase;
        private RenderingIntent renderingIntent;
        private double characterSpacing;
        private double wordSpacing;
        private double textRise;
        private double leading;
        private PageRenderState font;
        private double fontSize;
        private string fontName;
        private double horizontalScaling;
        private Matrix2 textMatrix;
        private Matrix2 textLineMatrix;
        private string blendMode;
        private string softMaskName;
        private Matrix2 textRenderMatrix;
        private Brush brush;

        /// <summary>
        /// The default state is black DeviceGray for both stroke and fill, opaque, width 1, miter
        /// joins, 100% horizontal scaling and identity matrices.
        /// </summary>
        internal PdfGraphicsState()
        {
            this.strokeColorSpace = new DeviceGrayColorSpace("/DeviceGray");
            PdfGraphicsState state = this;
            double[] numArray = new double[1];
            state.strokeComponents = numArray;
            this.strokeColor = new GrayColorValue(0.0);
            this.fillColorSpace = new DeviceGrayColorSpace("/DeviceGray");
            PdfGraphicsState state2 = this;
            double[] numArray2 = new double[1];
            state2.fillComponents = numArray2;
            this.fillColor = new GrayColorValue(0.0);
            // Both change flags start true, so the first paint creates its pen, brush and alpha.
            this.strokeColorChanged = true;
            this.strokeAlpha = 1.0;
            this.fillAlpha = 1.0;
            this.alphaChanged = true;
            this.lineWidth = 1.0;
            this.lineCap = LineCap.Butt;
            this.lineJoin = LineJoin.Miter;
            this.dashPhase = 0.0;
            this.dashArray = null;
            this.savedGraphicsState = null;
            this.renderingIntent = RenderingIntent.RelativeColorimetric;
            this.font = null;
            this.fontSize = 0.0;
            this.fontName = "";
            this.horizontalScaling = 100.0;
            this.transformMatrix = new Matrix2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
            this.deviceMatrix = new Matrix2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
            this.textLineMatrix = new Matrix2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
            this.textMatrix = new Matrix2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
            this.characterSpacing = 0.0;
            this.wordSpacing = 0.0;
            this.textRise = 0.0;
            this.leading = 0.0;
            this.blendMode = "/Normal";
            this.softMaskName = "";
            this.textRenderMatrix = new Matrix2(1.0, 0.0, 0.0, 1.0, 0.0, 0.0);
            this.rotation = 0.0;
            this.scaleX = this.scaleY = 1.0;
            this.clipVersion = 0;
            this.clipPaths = new List<GeometryBase>();
            this.isValid = true;
        }

        /// <summary>
        /// A copy for a saved state. Matrices, colour components and the dash array are deep-copied
        /// so later changes do not reach the source. Fonts, colour spaces and clip geometries stay
        /// shared.
        /// </summary>
        internal PdfGraphicsState(PdfGraphicsState source)
        {
            this.transformMatrix = new Matrix2(source.dkp());
            this.deviceMatrix = new Matrix2(source.dkq());
            this.strokeComponents = new double[source.dkp().Length];
            Array.Copy(source.dkp(), this.strokeComponents, this.strokeComponents.Length);
            this.strokeColor = source.dkp().__n4bf5122f344554c53bde2ebb();
            this.fillComponents = new double[source.dkq().Length];
            Array.Copy(source.dkq(), this.fillComponents, this.fillComponents.Length);
            // Stroke colour is cloned without a null check; only fill colour allows null.
            if (source.dkq() != null)
            {
                this.fillColor = source.dkq().__n4bf5122f344554c53bde2ebb();
            }
            else
            {
                this.fillColor = null;
            }
            // The flags are set again so the copy rebuilds its GDI+ objects rather than reusing
            // the source's.
            this.strokeColorChanged = true;
            this.strokeAlpha = source.dks();
            this.fillAlpha = source.dkt();
            this.alphaChanged = true;
            this.miterLimit = source.dku();
            this.lineWidth = source.dkv();
            this.lineCap = source.dkp();
            this.lineJoin = source.dkp();
            this.dashPhase = source.dkw();
            if (source.dkr() != null)
            {
                this.dashArray = new double[source.dkr().Length];
                Array.Copy(source.dkr(), 0, this.dashArray, 0, this.dashArray.Length);
            }
            this.strokeColorSpace = source.dkp();
            this.fillColorSpace = source.dkq();
            this.renderingIntent = source.dkp();
            this.font = source.dkp();
            this.fontSize = source.dlb();
            this.fontName = source.dkp();
            this.characterSpacing = source.dkx();
            this.wordSpacing = source.dky();
            this.horizontalScaling = source.dlc();
            this.textRise = source.dkz();
            this.leading = source.dla();
            this.textLineMatrix = new Matrix2(source.dks());
            this.textMatrix = new Matrix2(source.dkr());
            this.blendMode = source.dkq();
            this.softMaskName = source.dkr();
            this.textRenderMatrix = new Matrix2(source.dkt());
            this.rotation = source.dkp();
            this.scaleX = source.dkq();
            this.scaleY = source.dkr();
            // A new list lets clips added later stay out of the source, though the geometries
            // themselves are shared.
            this.clipPaths = new List<GeometryBase>();
            for (int i = 0; i < source.dkp().Count; i++)
            {
                this.clipPaths.Add(source.dkp()[i]);
            }
            this.isValid = true;
        }
    }
}
