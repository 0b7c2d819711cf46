/*
 * Stores a rectangle as its lower-left and upper-right corners. The four values keep one order,
 * llx, lly, urx, ury, across the array constructor, ToArray and ToString, so ToArray output can
 * rebuild an equal rectangle. Width and Height are computed from the corners on each read, so they
 * follow any setter change. Nothing reorders the corners, so a rectangle built with swapped
 * corners keeps them and reports a negative size.
 */
using GARSALIX.Components.PDFView4NET;

namespace Pdf.Core
{
    // PdfRectangle
    // AABB in PDF space
    //******************
    internal class PdfRectangle
    {
        private double lowerLeftX;

        private double lowerLeftY;

        private double upperRightX;

        private double upperRightY;

        // Methods
        //********
        internal PdfRectangle(double llx, double lly, double urx, double ury)
        {
            this.lowerLeftX = llx;
            this.lowerLeftY = lly;
            this.upperRightX = urx;
            this.upperRightY = ury;
        }

        /// <summary>
        /// Reads only the first four elements; a shorter array throws IndexOutOfRangeException and
        /// any extra elements are ignored.
        /// </summary>
        internal PdfRectangle(double[] values)
        {
            this.lowerLeftX = values[0];
            this.lowerLeftY = values[1];
            this.upperRightX = values[2];
            this.upperRightY = values[3];
        }

        /// <summary>
        /// Returns just the two stored corners, lower-left then upper-right, not all four; e.g.
        /// (10, 20, 110, 70) gives (10, 20) and (110, 70).
        /// </summary>
        internal GARSALIX.Components.PDFView4NET.PDFPoint[] ToPoints()
        {
            GARSALIX.Components.PDFView4NET.PDFPoint[] points = 
            {
                new GARSALIX.Components.PDFView4NET.PDFPoint(this.lowerLeftX, this.lowerLeftY),
                new GARSALIX.Components.PDFView4NET.PDFPoint(this.upperRightX, this.upperRightY),
            };

            GARSALIX.Components.PDFView4NET.PDFPoint[] result = points;
            return result;
        }

        /// <summary>
        /// A new array is built on each call, so changing it does not alter the rectangle.
        /// </summary>
        internal double[] ToArray()
        {
            double[] values = 
            {
                this.lowerLeftX,
                this.lowerLeftY,
                this.upperRightX,
                this.upperRightY,
            };

            double[] result = values;
            return result;
        }

        /// <summary>
        /// Prints up to five decimals with trailing zeros dropped, e.g. 0, 0, 612, 792.25 prints [0
        /// 0 612 792.25]; string.Format uses the current culture here, so the decimal separator may
        /// not be a dot.
        /// </summary>
        public override string ToString()
        {
            object[] arg0 = new object[4] { this.lowerLeftX, this.lowerLeftY, this.upperRightX, this.upperRightY };
            string name = "[{0:0.#####} {1:0.#####} {2:0.#####} {3:0.#####}]";
            return string.Format(name, arg0);
        }

        // Properties
        //***********
        internal double LowerLeftX
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.lowerLeftX;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.lowerLeftX = value;
            }
        }

        internal double LowerLeftY
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.lowerLeftY;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.lowerLeftY = value;
            }
        }

        internal double UpperRightX
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.upperRightX;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.upperRightX = value;
            }
        }

        internal double UpperRightY
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.upperRightY;
            }

            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                this.upperRightY = value;
            }
        }

        /// <summary>
        /// Negative when upperRightX is less than lowerLeftX; e.g. llx 10 and urx 110 give 100.
        /// </summary>
        internal double Width
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.upperRightX - this.lowerLeftX;
            }
        }

        /// <summary>
        /// Same rule vertically: lly 20 and ury 70 give 50.
        /// </summary>
        internal double Height
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return this.upperRightY - this.lowerLeftY;
            }
        }
    }
}
