/*
 * Draws one page and its annotations onto a System.Drawing Graphics. ProcessPage builds a matrix
 * from the media box and /Rotate, moves drawing into pixels and clips to the page box. It then
 * runs a PdfContentInterpreter on the joined content streams, and one more for each drawable
 * annotation appearance. Every interpreter gets the same font cache, font substitutions and pen
 * adjustment, and its rendering errors are re-raised from this object's PageRenderingError event.
 * The Graphics state is saved first and restored last, so the caller's transform, unit and clip
 * come back unchanged.
 */
namespace PageRendering
{
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using GARSALIX.Components.PDFRender4NET;
    using GARSALIX.Components.PDFRender4NET.Printing;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using Functions;
    using GARSALIX.Components.PDFView4NET.Annotations;
    using Rendering;

    internal class PageRenderContext
    {
        private PageInfo pageInfo;
        /// <summary>
        /// Shared with every interpreter created here.
        /// </summary>
        private Hashtable fontCache;
        /// <summary>
        /// Used only for the /DR lookup in DrawAnnotations; page content takes the page's own
        /// /Resources.
        /// </summary>
        private PDFDictionary resources;
        private EventHandler<PageRenderingErrorEventArgs> renderingError;
        private Dictionary<string, string> fontSubstitutions;

        internal PageRenderContext(PageInfo pageInfo, PDFDictionary resources, Hashtable fontCache)
        {
            this.pageInfo = pageInfo;
            this.fontCache = fontCache;
            this.resources = resources;
        }

        /// <summary>
        /// Font substitutions: PDF font name to font file name.
        /// </summary>
        internal Dictionary<string, string> AlternativeFonts
        {
            get
            {
                return this.fontSubstitutions;
            }
            set
            {
                this.fontSubstitutions = value;
            }
        }

        internal event EventHandler<PageRenderingErrorEventArgs> PageRenderingError
        {
            add
            {
                this.renderingError = (EventHandler<PageRenderingErrorEventArgs>)Delegate.Combine(this.renderingError, value);
            }
            remove
            {
                this.renderingError = (EventHandler<PageRenderingErrorEventArgs>)Delegate.Remove(this.renderingError, value);
            }
        }

        /// <summary>
        /// Draws the page on g, whose unit is the point or the pixel: the page box is turned by /Rotate and
        /// flipped so that it fills the rectangle from (0, 0) to the page size, clipped to it.
        /// printContent chooses the page content, the annotations and the form fields (widget
        /// annotations); the latter two are drawn from their normal appearance streams.
        /// </summary>
        internal void ProcessPage(Graphics g, PDFPrintContent printContent, bool isPrinting, bool downscaleLargeImages, double penAdjust)
        {
            PDFDictionary page = this.pageInfo.PageDictionary;
            double[] box = this.pageInfo.MediaBox;
            // Corners may come in either order, so min and max recover the box; for example, [612
            // 792 0 0] yields left 0, bottom 0, right 612, top 792.
            double left = Math.Min(box[0], box[2]);
            double bottom = Math.Min(box[1], box[3]);
            double right = Math.Max(box[0], box[2]);
            double top = Math.Max(box[1], box[3]);
            // Brings /Rotate into the range 0..359, so -90 becomes 270 and 450 becomes 90. Any
            // other value, such as 45, is drawn unrotated.
            int rotate = ((this.pageInfo.Rotate % 360) + 360) % 360;
            Matrix2 pageMatrix;
            switch (rotate)
            {
                // The turned cases swap or negate the axes and use other box corners as offsets,
                // so the rotated box still starts at (0, 0).
                case 90:
                    pageMatrix = new Matrix2(0.0, 1.0, 1.0, 0.0, -bottom, -left);
                    break;
                case 180:
                    pageMatrix = new Matrix2(-1.0, 0.0, 0.0, 1.0, right, -bottom);
                    break;
                case 270:
                    pageMatrix = new Matrix2(0.0, -1.0, -1.0, 0.0, top, right);
                    break;
                default:
                    // Unrotated, a point (x, y) goes to (x - left, top - y), so y is flipped. For
                    // a 612 x 792 box at the origin, (0, 792) maps to (0, 0) and (612, 0) maps to
                    // (612, 792).
                    pageMatrix = new Matrix2(1.0, 0.0, 0.0, -1.0, -left, top);
                    break;
            }
            GraphicsState state = g.Save();
            // Drawing goes on in pixels, with the point's size folded into the transform: with
            // another page unit, libgdiplus moves the clip whenever the transform is set.
            Matrix matrix = g.Transform;
            if (g.PageUnit == GraphicsUnit.Point)
            {
                // DpiX / 72 is pixels per point, so at 96 dpi the appended scale is 1.333 on each
                // axis.
                matrix.Scale(g.DpiX / 72f, g.DpiY / 72f, MatrixOrder.Append);
                g.PageUnit = GraphicsUnit.Pixel;
                g.Transform = matrix;
            }
            // g.Transform returns a copy, so each Matrix read or built here is disposed once it
            // has been used.
            matrix.Dispose();
            matrix = pageMatrix.fgb();
            // Prepended, so page coordinates pass through the page matrix first and then through
            // the device transform set above.
            PdfContentInterpreter.PrependTransform(g, matrix);
            matrix.Dispose();
            GraphicsPath pageBox = new GraphicsPath();
            // The rectangle is in page space because the page matrix is already in effect, so
            // drawing outside the media box is cut off.
            pageBox.AddRectangle(new RectangleF((float)left, (float)bottom, (float)(right - left), (float)(top - bottom)));
            PdfContentInterpreter.IntersectClip(g, pageBox);
            pageBox.Dispose();
            matrix = g.Transform;
            float[] elements = matrix.Elements;
            matrix.Dispose();
            // The square root of the absolute determinant gives one scale for both axes. At 96 dpi
            // with point units, the page matrix's determinant of -1 times 1.333 squared gives a
            // scale of 1.333.
            double scale = Math.Sqrt(Math.Abs(elements[0] * elements[3] - elements[1] * elements[2]));
            PDFDictionary resources = page.GetDictionary("/Resources", null);
            // Page content is drawn before the annotations, so the annotations are painted over
            // it.
            if ((printContent & PDFPrintContent.Page) != 0)
            {
                PdfContentInterpreter interpreter = this.CreateInterpreter(Contents(page), resources, g, scale, rotate, isPrinting, downscaleLargeImages, penAdjust);
                interpreter.Run();
                interpreter.Dispose();
            }
            if ((printContent & (PDFPrintContent.Annotations | PDFPrintContent.FormFields)) != 0)
            {
                this.DrawAnnotations(page, printContent, g, scale, rotate, isPrinting, downscaleLargeImages, penAdjust);
            }
            // Undoes the unit change, the transform and the clip made above.
            g.Restore(state);
        }

        private PdfContentInterpreter CreateInterpreter(byte[] content, PDFDictionary resources, Graphics g, double scale, int rotate, bool isPrinting, bool downscaleLargeImages, double penAdjust)
        {
            PdfContentInterpreter interpreter = new PdfContentInterpreter(content, resources, this.fontCache, g, scale, rotate, isPrinting, downscaleLargeImages);
            // Every interpreter is wired the same way: font substitutions, pen adjustment, and its
            // errors forwarded through OnRenderingError.
            interpreter.AlternativeFonts = this.fontSubstitutions;
            interpreter.PenAdjust = penAdjust;
            interpreter.PageRenderingError += new EventHandler<PageRenderingErrorEventArgs>(this.OnRenderingError);
            return interpreter;
        }

        private void OnRenderingError(object sender, PageRenderingErrorEventArgs e)
        {
            // Re-raised with this context as the sender; with no subscriber, the error goes
            // nowhere.
            if (this.renderingError != null)
            {
                this.renderingError(this, e);
            }
        }

        /// <summary>
        /// The page's content streams decoded and joined, a line feed between two.
        /// </summary>
        private static byte[] Contents(PDFDictionary page)
        {
            // A missing /Contents, or one that is neither an array nor a stream, gives an empty
            // array, and the page draws no content.
            PDFObject contents = page["/Contents"];
            PDFArray parts = contents as PDFArray;
            if (parts == null)
            {
                PDFCosObject stream = contents as PDFCosObject;
                // A stream whose decoded bytes are null also yields an empty array.
                return stream != null ? (stream.GetDecodedBytes() ?? new byte[0]) : new byte[0];
            }
            MemoryStream joined = new MemoryStream();
            for (int i = 0; i < parts.Count(); i++)
            {
                PDFCosObject part = parts[i] as PDFCosObject;
                // Array entries that are not streams, or that decode to null, are skipped.
                byte[] data = part != null ? part.GetDecodedBytes() : null;
                if (data != null)
                {
                    joined.Write(data, 0, data.Length);
                    // A line feed after every part keeps the last token of one stream from running
                    // into the first token of the next; parts ending in "Q" and starting with "q"
                    // join as "Q", line feed, "q" rather than "Qq".
                    joined.WriteByte(10);
                }
            }
            return joined.ToArray();
        }

        /// <summary>
        /// Annotations that are not hidden (and, when printing, are marked for print) are drawn
        /// from their normal appearance, or the one their /AS state picks. Form fields take the
        /// AcroForm's /DR where their appearance has no resources.
        /// </summary>
        private void DrawAnnotations(PDFDictionary page, PDFPrintContent printContent, Graphics g, double scale, int rotate, bool isPrinting, bool downscaleLargeImages, double penAdjust)
        {
            PDFArray annotations = page.GetArray("/Annots", null);
            // The /DR of the resources given at construction, or null, passed to each
            // DrawAppearance call.
            PDFDictionary formResources = this.resources != null ? this.resources.GetDictionary("/DR", null) : null;
            for (int i = 0; annotations != null && i < annotations.Count(); i++)
            {
                PDFDictionary annotation = annotations.GetDictionary(i);
                PDFArray rectangle = annotation != null ? annotation.GetArray("/Rect", null) : null;
                PDFDictionary appearances = annotation != null ? annotation.GetDictionary("/AP", null) : null;
                // Entries that are not dictionaries, that lack a four-number /Rect, or that have
                // no /AP are skipped.
                if (rectangle == null || rectangle.Count() < 4 || appearances == null)
                {
                    continue;
                }
                PDFAnnotationFlags flags = (PDFAnnotationFlags)annotation.GetInt("/F", 0);
                bool widget = annotation.GetString("/Subtype", "") == "/Widget";
                // Hidden annotations are always skipped. When printing, the Print flag is
                // required; on screen, NoView excludes. So an annotation without Print shows on
                // screen but is left out of a printout.
                if ((flags & PDFAnnotationFlags.Hidden) != 0 || (isPrinting ? (flags & PDFAnnotationFlags.Print) == 0 : (flags & PDFAnnotationFlags.NoView) != 0))
                {
                    continue;
                }
                // Widgets need FormFields in printContent; every other subtype needs Annotations.
                if ((printContent & (widget ? PDFPrintContent.FormFields : PDFPrintContent.Annotations)) == 0)
                {
                    continue;
                }
                // /N is first taken as a stream. Otherwise it is treated as a dictionary of
                // appearance states, and /AS picks one, with /Off used when /AS is missing.
                PDFCosObject appearance = appearances["/N"] as PDFCosObject;
                if (appearance == null || appearance.GetStream() == null)
                {
                    PDFDictionary states = appearances.GetDictionary("/N", null);
                    appearance = states != null ? states[annotation.GetString("/AS", "/Off")] as PDFCosObject : null;
                }
                if (appearance == null)
                {
                    continue;
                }
                double[] r = rectangle.ToDoubleArray();
                // The rectangle is normalised the same way as the media box; for example, [100 200
                // 50 180] becomes [50 180 100 200].
                double[] normal = new double[] { Math.Min(r[0], r[2]), Math.Min(r[1], r[3]), Math.Max(r[0], r[2]), Math.Max(r[1], r[3]) };
                // A new interpreter with no content of its own is made for each annotation, given
                // the page's /Resources, and disposed right after drawing.
                PdfContentInterpreter interpreter = this.CreateInterpreter(new byte[0], page.GetDictionary("/Resources", null), g, scale, rotate, isPrinting, downscaleLargeImages, penAdjust);
                interpreter.DrawAppearance(appearance, normal, formResources);
                interpreter.Dispose();
            }
        }
    }
}
