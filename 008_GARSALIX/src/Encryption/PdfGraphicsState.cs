/*
 * Holds the graphics state that content is drawn with. It covers the transform and device
 * matrices, the stroke and fill colour spaces, components and colours, the alphas and the line
 * style. It also holds the text parameters and matrices, the blend mode, the soft mask name and
 * the clip paths. One constructor builds the starting state for a page. The other copies an
 * existing state, duplicating the matrices and arrays it owns and sharing colour spaces, the font
 * and clip geometry by reference.
 */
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
    using PdfColorSpaces;
    using LineCap = ai.LineCap;

    internal partial class PdfGraphicsState : IDisposable
    {
        private bool isValid;
        private bool disposed;
        private int clipVersion;
        /// <summary>
        /// Clip geometry accumulated for this state; a copy gets its own list holding the same
        /// GeometryBase objects.
        /// </summary>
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
        /// <summary>
        /// Set to true by both constructors here, whatever the source held, so a new or copied
        /// state starts out marked as changed; alphaChanged behaves the same way.
        /// </summary>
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

        internal PdfGraphicsState()
        {
            // Starts as a fresh page does: DeviceGray black for stroke and fill, each with one
            // zero component, full opacity, width 1, butt caps, miter joins and no dash.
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
            // Horizontal scaling is a percentage, so 100 means unscaled.
            this.horizontalScaling = 100.0;
            // Every matrix starts as the identity (1 0 0 1 0 0), each as its own instance.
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

        internal PdfGraphicsState(PdfGraphicsState source)
        {
            // Matrices are copied into new Matrix2 instances rather than shared as references.
            this.transformMatrix = new Matrix2(source.transformMatrix);
            this.deviceMatrix = new Matrix2(source.deviceMatrix);
            // The component arrays are copied element by element. The stroke colour is cast to
            // ColorValue and cloned with no null check, so the source must have a non-null stroke
            // colour of that type; a null fill colour carries over as null.
            this.strokeComponents = new double[source.strokeComponents.Length];
            Array.Copy(source.strokeComponents, this.strokeComponents, this.strokeComponents.Length);
            this.strokeColor = ((ColorValue)source.strokeColor).Clone();
            this.fillComponents = new double[source.fillComponents.Length];
            Array.Copy(source.fillComponents, this.fillComponents, this.fillComponents.Length);
            if (source.fillColor != null)
            {
                this.fillColor = ((ColorValue)source.fillColor).Clone();
            }
            else
            {
                this.fillColor = null;
            }
            this.strokeColorChanged = true;
            this.strokeAlpha = source.strokeAlpha;
            this.fillAlpha = source.fillAlpha;
            this.alphaChanged = true;
            this.miterLimit = source.miterLimit;
            this.lineWidth = source.lineWidth;
            this.lineCap = source.lineCap;
            this.lineJoin = source.lineJoin;
            this.dashPhase = source.dashPhase;
            // A null dash array stays null in the copy.
            if (source.dashArray != null)
            {
                this.dashArray = new double[source.dashArray.Length];
                Array.Copy(source.dashArray, 0, this.dashArray, 0, this.dashArray.Length);
            }
            // Colour spaces, the font and the strings are shared by reference, not copied.
            this.strokeColorSpace = source.strokeColorSpace;
            this.fillColorSpace = source.fillColorSpace;
            this.renderingIntent = source.renderingIntent;
            this.font = source.font;
            this.fontSize = source.fontSize;
            this.fontName = source.fontName;
            this.characterSpacing = source.characterSpacing;
            this.wordSpacing = source.wordSpacing;
            this.horizontalScaling = source.horizontalScaling;
            this.textRise = source.textRise;
            this.leading = source.leading;
            this.textLineMatrix = new Matrix2(source.textLineMatrix);
            this.textMatrix = new Matrix2(source.textMatrix);
            this.blendMode = source.blendMode;
            this.softMaskName = source.softMaskName;
            this.textRenderMatrix = new Matrix2(source.textRenderMatrix);
            this.rotation = source.rotation;
            this.scaleX = source.scaleX;
            this.scaleY = source.scaleY;
            // A new list is made, but its GeometryBase entries are the source's own objects;
            // adding a clip to the copy leaves the source's list unchanged.
            this.clipPaths = new List<GeometryBase>();
            for (int i = 0; i < source.clipPaths.Count; i++)
            {
                this.clipPaths.Add(source.clipPaths[i]);
            }
            // savedGraphicsState and brush are not carried over and stay null.
            this.isValid = true;
        }
    }
}
