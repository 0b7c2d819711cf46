namespace ColorSpaces
{
    using Cipher;
    using Crypto;
    using Documents;
    using Encryption;
    using Functions;
    using ak;
    using GARSALIX.Components.PDFEngine.PDFObjects;
    using GARSALIX.Components.PDFRender4NET;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.IO;
    using System.Text;

    internal partial class ContentInterpreter : IDisposable
    {
        /// <summary>
        /// Reads a content stream's operators and builds a path, graphics-state changes and a list
        /// of operations. The operand stack receives operands before each operator runs.
        /// </summary>
        private bool nestedContent;
        /// <summary>
        /// These flags are volatile so that another thread can set them while this one interprets.
        /// </summary>
        internal volatile bool stopRequested;
        internal volatile bool pauseRequested;
        private PdfGraphicsState currentState;
        private PdfGraphicsState savedState;
        private Stack<PdfGraphicsState> stateStack;
        private List<ContentOperation> operations;
        private double currentX;
        private double currentY;
        private GraphicsPath currentPath;
        private bool disposed;
        private byte[] contentData;
        private PDFDictionary resources;
        private Hashtable fontCache;
        private Hashtable localFonts;
        private Stack operandStack;
        private bool insideText;
        private EventHandler<EventArgs> started;
        private EventHandler<EventArgs> finished;
        private Dictionary<string, string> fontSubstitutions;

        internal ContentInterpreter(byte[] contentData, bool nestedContent, PDFDictionary resources, Hashtable fontCache, PdfGraphicsState initialState, List<ContentOperation> operations)
        {
            this.nestedContent = nestedContent;
            this.resources = resources;
            this.contentData = contentData;
            this.fontCache = fontCache;
            this.operandStack = new Stack(8);
            this.localFonts = new Hashtable();
            this.currentX = this.currentY = 0.0;
            this.currentPath = new GraphicsPath();
            this.stateStack = new Stack<PdfGraphicsState>();
            // The initial state is pushed as the bottom of the stack and stays shared with the
            // caller.
            this.currentState = initialState;
            this.stateStack.Push(this.currentState);
            this.insideText = false;
            // Output goes into the list the caller passes in, so nested content adds to the same
            // list.
            this.operations = operations;
        }

        private void FillEvenOdd()
        {
            this.currentPath.FillMode = FillMode.Alternate;
            this.dgb(PdfOperator.FillEvenOdd, this.currentPath);
        }

        /// <summary>
        /// Operands are popped in reverse order: y was pushed last, so it comes off first.
        /// </summary>
        private void MoveTo()
        {
            this.currentY = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.currentX = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            // Each moveto starts a new figure, so later lines are not joined to the previous
            // subpath.
            this.currentPath.StartFigure();
        }

        private void LineTo()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num3 = Math.Abs((double) (num2 - this.currentX));
            double num4 = Math.Abs((double) (num - this.currentY));
            // A line shorter than 0.001 in both axes is stretched by 0.01 in x, so a zero-length
            // segment such as a dot with round caps still gets drawn.
            if ((num3 < 0.001) && (num4 < 0.001))
            {
                num2 += 0.01f;
            }
            this.currentPath.AddLine((float) this.currentX, (float) this.currentY, (float) num2, (float) num);
            this.currentX = num2;
            this.currentY = num;
        }

        private void CurveTo()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num3 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num4 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num5 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num6 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.currentPath.AddBezier((float) this.currentX, (float) this.currentY, (float) num6, (float) num5, (float) num4, (float) num3, (float) num2, (float) num);
            this.currentX = num2;
            this.currentY = num;
        }

        /// <summary>
        /// The first control point equals the current point. Only two points are read: four
        /// numbers.
        /// </summary>
        private void CurveToFromCurrentPoint()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num3 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num4 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.currentPath.AddBezier((float) this.currentX, (float) this.currentY, (float) this.currentX, (float) this.currentY, (float) num4, (float) num3, (float) num2, (float) num);
            this.currentX = num2;
            this.currentY = num;
        }

        /// <summary>
        /// The second control point equals the end point. Only two points are read: four numbers.
        /// </summary>
        private void CurveToEndPoint()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num3 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num4 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.currentPath.AddBezier((float) this.currentX, (float) this.currentY, (float) num4, (float) num3, (float) num2, (float) num, (float) num2, (float) num);
            this.currentX = num2;
            this.currentY = num;
        }

        private void ClosePath()
        {
            this.currentPath.CloseFigure();
        }

        /// <summary>
        /// Operands are x, y, width, height, with height popped first. For example, 10 20 30 40
        /// gives corners (10,20) through (40,60), and the current point ends at (10,60).
        /// </summary>
        private void AppendRectangle()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num3 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num4 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.currentPath.StartFigure();
            this.currentPath.AddLine((float) num4, (float) num3, (float) (num4 + num2), (float) num3);
            this.currentPath.AddLine((float) (num4 + num2), (float) num3, (float) (num4 + num2), (float) (num3 + num));
            this.currentPath.AddLine((float) (num4 + num2), (float) (num3 + num), (float) num4, (float) (num3 + num));
            this.currentPath.CloseFigure();
            this.currentX = num4;
            this.currentY = num3 + num;
        }

        /// <summary>
        /// A Form XObject is interpreted as nested content; any other subtype goes to the image
        /// path. Names that are missing or not indirect objects are skipped silently.
        /// </summary>
        private void PaintXObject()
        {
            string str = Encoding.ASCII.GetString((byte[]) this.operandStack.Pop());
            if (this.resources != null)
            {
                PDFDictionary dictionary = this.resources.GetDictionary("/XObject", null);
                if (dictionary != null)
                {
                    PDFCosObject obj2 = dictionary[str] as PDFCosObject;
                    if (obj2 != null)
                    {
                        if (obj2.ana().GetString("/Subtype", "") == "/Form")
                        {
                            this.dgb(obj2);
                        }
                        else
                        {
                            this.dgb(str, obj2);
                        }
                    }
                }
            }
        }

        private void BeginInlineImage()
        {
        }

        /// <summary>
        /// Rebuilds the inline image's key/value operands into dictionary text of the form
        /// "&lt;&lt; k v ... &gt;&gt;" and parses it. The length starts at 4 for the two
        /// delimiters, plus one space for each operand.
        /// </summary>
        private void BeginInlineImageData()
        {
            object[] args = this.operandStack.ToArray();
            int length = 4;
            // ToArray returns the stack with the top first, so walking backwards restores the
            // original operand order.
            for (int i = args.Length - 1; i >= 0; i--)
            {
                byte[] buffer = (byte[]) args[i];
                length = ((length + buffer.Length) + 1);
            }
            byte[] sourceArray = new byte[length];
            sourceArray[0] = 60;
            sourceArray[1] = 60;
            int destinationIndex = 2;
            for (int j = args.Length - 1; j >= 0; j--)
            {
                byte[] buffer3 = (byte[]) args[j];
                Array.Copy(buffer3, 0, sourceArray, destinationIndex, buffer3.Length);
                destinationIndex += buffer3.Length;
                sourceArray[destinationIndex] = 0x20;
                destinationIndex++;
            }
            sourceArray[destinationIndex] = 0x3e;
            sourceArray[destinationIndex + 1] = 0x3e;
            PdfDocument document = new PdfDocument();
            PDFDictionary dictionary = (PDFDictionary) document.apm(sourceArray, 0L, 0L, true);
            // Only the parsed dictionary is left on the stack, ready for the data operand that
            // follows.
            this.operandStack.Clear();
            this.operandStack.Push(dictionary);
        }

        private void EndInlineImage()
        {
            // The image data sits above the dictionary on the stack, so it is popped first.
            byte[] data = (byte[]) this.operandStack.Pop();
            PDFDictionary dictionary = (PDFDictionary) this.operandStack.Pop();
            dictionary.ans("/W", 0);
            PDFCosObject doc = this.dgb(dictionary, data);
            this.dgb("EmbeddedImage", doc);
        }

        private void SaveState()
        {
            // Saving copies the matrix of the current state; this pushes no new state object.
            this.dgb().dkq(new Matrix2(this.dgb().dkq()));
        }

        private void RestoreState()
        {
        }

        private void ConcatMatrix()
        {
            double[] numArray = new double[6];
            numArray[5] = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            numArray[4] = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            numArray[3] = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            numArray[2] = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            numArray[1] = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            numArray[0] = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            // A zero scale on either diagonal entry is replaced by about 1e-5, so the matrix stays
            // invertible when a content stream flattens an axis.
            if (numArray[0] == 0.0)
            {
                numArray[0] = 9.9999997473787516E-06;
            }
            if (numArray[3] == 0.0)
            {
                numArray[3] = 9.9999997473787516E-06;
            }
            Matrix2 cm = new Matrix2(numArray);
            Matrix2 matrix = new Matrix2(this.dgb().dkq());
            matrix.bht(cm);
            this.dgb().dkq(matrix);
        }

        private void SetCharacterSpacing()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dku(num);
        }

        private void SetWordSpacing()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dkv(num);
        }

        private void SetTextRise()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dkz(num);
        }

        private void SetLeading()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dkx(num);
        }

        private void SetRenderMode()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dkp((RenderingIntent) ((int) num));
        }

        private void SetHorizontalScaling()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dkw(num);
        }

        /// <summary>
        /// Operands are the font name and then the size, with the size popped first. Fonts given as
        /// direct dictionaries are cached on this interpreter only, keyed by "F:"+name. Indirect
        /// fonts go into the shared cache, keyed by object number.
        /// </summary>
        private void SetFont()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            string str = Encoding.ASCII.GetString((byte[]) this.operandStack.Pop());
            PageRenderState font = null;
            if (this.localFonts[string.Concat(new object[] { "F:", str })] != null)
            {
                font = this.localFonts[string.Concat(new object[] { "F:", str })] as PageRenderState;
            }
            else
            {
                PDFDictionary dictionary = this.resources.GetDictionary("/Font", null);
                if (dictionary != null)
                {
                    object obj2 = dictionary[str];
                    PDFCosObject obj3 = obj2 as PDFCosObject;
                    if (obj3 != null)
                    {
                        long num2 = obj3.GetObjectNumber();
                        string key = num2.ToString(CultureInfo.InvariantCulture);
                        // Key "0" is never read back from the cache, so every object with that
                        // number builds its font anew.
                        if ((this.fontCache[key] != null) && (key != "0"))
                        {
                            font = this.fontCache[key] as PageRenderState;
                        }
                        else
                        {
                            font = PageRenderState.aut(obj3.ana(), true, this.fontSubstitutions);
                            this.fontCache[key] = font;
                        }
                    }
                    else
                    {
                        PDFDictionary dictionary2 = obj2 as PDFDictionary;
                        if (dictionary2 != null)
                        {
                            font = PageRenderState.aut(dictionary2);
                            this.localFonts["F:" + str] = font;
                        }
                    }
                }
            }
            // When the name cannot be resolved, a null font is still set along with the size and
            // the name.
            this.dgb().dkp(font);
            this.dgb().dky(num);
            this.dgb().dkp(str);
        }

        private void MoveTextPosition()
        {
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num3 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            Matrix2 matrix = new Matrix2(this.dgb().dks());
            matrix.bht(num3, num2);
            this.dgb().dkq(matrix);
        }

        /// <summary>
        /// Moves down by the current leading, starting from the line matrix rather than the text
        /// matrix.
        /// </summary>
        private void NextLine()
        {
            Matrix2 matrix = new Matrix2(this.dgb().dks());
            matrix.bht(0.0, -this.dgb().dla());
            this.dgb().dkq(matrix);
        }

        private void MoveTextPositionSetLeading()
        {
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            Matrix2 matrix = new Matrix2(this.dgb().dks());
            matrix.bht(num2, num);
            this.dgb().dkq(matrix);
            // The leading is set to the negative of ty. For example, 0 -14 sets a leading of 14.
            this.dgb().dkx(-num);
        }

        private void NextLineShowText()
        {
            byte[] data = (byte[]) this.operandStack.Pop();
            this.NextLine();
            this.dgb(data);
        }

        /// <summary>
        /// The spacing operands are applied before moving to the next line and drawing, so the new
        /// values govern this text.
        /// </summary>
        private void NextLineShowTextWithSpacing()
        {
            byte[] datum = (byte[]) this.operandStack.Pop();
            double num = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            double num2 = CryptoUtilities.feq((byte[]) this.operandStack.Pop());
            this.dgb().dkv(num2);
            this.dgb().dku(num);
            this.NextLine();
            this.dgb(datum);
        }

        /// <summary>
        /// With more than one operand, the parts are joined in push order, separated by spaces, and
        /// a ')' byte is written after the first part, so text that was split into several operands
        /// is put back together.
        /// </summary>
        private void ShowTextOperands()
        {
            if (this.operandStack.Count > 0)
            {
                byte[] data = null;
                if (this.operandStack.Count == 1)
                {
                    data = (byte[]) this.operandStack.Pop();
                }
                else
                {
                    MemoryStream stream = new MemoryStream();
                    object[] objArray = this.operandStack.ToArray();
                    for (int i = objArray.Length - 1; i >= 0; i--)
                    {
                        data = (byte[]) objArray[i];
                        if (i == (objArray.Length - 1))
                        {
                            stream.Write(data, 0, data.Length);
                            stream.WriteByte(0x29);
                        }
                        else
                        {
                            stream.WriteByte(0x20);
                            stream.Write(data, 0, data.Length);
                        }
                    }
                    data = stream.ToArray();
                    stream.Dispose();
                }
                this.dgb(data);
            }
        }

        private void ShowText()
        {
            byte[] data = (byte[]) this.operandStack.Pop();
            this.dgb(data);
        }

        /// <summary>
        /// The shared font cache is only dropped as a reference and never cleared, because other
        /// pages use it.
        /// </summary>
        public void Dispose()
        {
            if (!this.disposed)
            {
                this.localFonts.Clear();
                this.localFonts = null;
                this.fontCache = null;
                this.contentData = null;
                this.resources = null;
                this.operandStack.Clear();
                this.operandStack = null;
                this.disposed = true;
            }
        }
    }
}
