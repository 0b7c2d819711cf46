using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using Crypto;
using Encryption;
using Functions;
using GARSALIX.Components.PDFEngine.PDFObjects;
using GARSALIX.Components.PDFRender4NET;
using GARSALIX.Components.PDFRender4NET.Exceptions;
using Pdf.Core;
using PdfColorSpaces;

namespace Rendering
{
	/// <summary>
	/// The main loop: reads the content stream token by token, keeps operands on the stack and
	/// runs each operator on the Graphics, with the painting, colour, text and XObject operators.
	/// </summary>
	internal partial class PdfContentInterpreter
	{
		/// <summary>
		/// Forms, Type 3 glyphs and annotation appearances run in nested interpreters; a form that
		/// draws itself stops at this depth.
		/// </summary>
		private const int MaximumNesting = 12;

		private int nesting;

		private double penAdjust;

		private FillMode? pendingClip;

		private Matrix2 textBase;

		private Matrix2 textSavedTransform;

		private GraphicsPath textClip;

		internal event EventHandler<PageRenderingErrorEventArgs> PageRenderingError
		{
			add
			{
				renderingError = (EventHandler<PageRenderingErrorEventArgs>)Delegate.Combine(renderingError, value);
			}
			remove
			{
				renderingError = (EventHandler<PageRenderingErrorEventArgs>)Delegate.Remove(renderingError, value);
			}
		}

		/// <summary>
		/// PDF font name to font file, handed to the font factory.
		/// </summary>
		internal Dictionary<string, string> AlternativeFonts
		{
			get
			{
				return fontMap;
			}
			set
			{
				fontMap = value;
			}
		}

		/// <summary>
		/// Added to every stroke width, in points, when printing.
		/// </summary>
		internal double PenAdjust
		{
			set
			{
				penAdjust = value;
			}
		}

		private RenderState biv()
		{
			return (RenderState)stateStack.Peek();
		}

		/// <summary>
		/// Runs the whole content stream. An operator that fails (too few operands, a broken
		/// object) is reported through PageRenderingError and skipped; the handler may set Cancel
		/// to stop the page there.
		/// </summary>
		internal void Run()
		{
			Matrix start = graphics.Transform;
			biv().azb(new Matrix2(start));
			currentTransform = new Matrix2(start);
			start.Dispose();
			int position = 0;
			while (!aborted && content != null)
			{
				byte[] token = ByteIntReader.ReadToken(content, position, out position);
				if (token == null)
				{
					break;
				}
				if (token.Length == 0)
				{
					position++;
					continue;
				}
				if (IsOperand(token))
				{
					operandStack.Push(token);
					continue;
				}
				PdfOperatorCode code = PdfColorSpaces.OperatorParser.ParseOperator(token);
				try
				{
					Dispatch(code, ref position);
				}
				catch (Exception exception)
				{
					path.Reset();
					ReportError(PDFPageRenderingError.ContentStreamError, "Content stream error at operator " + Encoding.ASCII.GetString(token) + ": " + exception.Message);
				}
				if (code != PdfOperatorCode.InlineImageData)
				{
					operandStack.Clear();
				}
			}
			while (stateStack.Count > 1)
			{
				((RenderState)stateStack.Pop()).Dispose();
			}
		}

		/// <summary>
		/// Raises PageRenderingError; a handler that sets Cancel stops the interpreter.
		/// </summary>
		private void ReportError(PDFPageRenderingError error, string message)
		{
			if (renderingError != null)
			{
				PageRenderingErrorEventArgs e = new PageRenderingErrorEventArgs(0, error, message);
				renderingError(this, e);
				if (e.Cancel)
				{
					aborted = true;
				}
			}
		}

		/// <summary>
		/// Names, numbers, strings (their lexer marker '(' or '#'), arrays, dictionaries and the
		/// three keywords are operands; any other word is an operator.
		/// </summary>
		private static bool IsOperand(byte[] token)
		{
			byte first = token[0];
			if (first == 47 || first == 40 || first == 35 || first == 91 || first == 60 || first == 43 || first == 45 || first == 46 || (first >= 48 && first <= 57))
			{
				return true;
			}
			string word = token.Length <= 5 ? Encoding.ASCII.GetString(token) : "";
			return word == "true" || word == "false" || word == "null";
		}

		private void Dispatch(PdfOperatorCode code, ref int position)
		{
			switch (code)
			{
				case PdfOperatorCode.SaveGraphicsState:
					stateStack.Push(new RenderState(biv()));
					SaveGraphicsState();
					biv().ResetTransform(new Matrix2());
					break;
				case PdfOperatorCode.RestoreGraphicsState:
					if (stateStack.Count > 1)
					{
						RestoreGraphicsState();
						((RenderState)stateStack.Pop()).Dispose();
						if (flag)
						{
							currentTransform = new Matrix2(graphics.Transform);
						}
					}
					break;
				case PdfOperatorCode.ConcatenateMatrix:
					ConcatenateMatrix();
					break;
				case PdfOperatorCode.SetExtendedGraphicsState:
					SetExtendedGraphicsState();
					break;
				case PdfOperatorCode.SetLineWidth:
					biv().LineWidth = PopNumber();
					break;
				case PdfOperatorCode.SetMiterLimit:
					biv().MiterLimit = PopNumber();
					break;
				case PdfOperatorCode.SetLineCap:
					biv().LineCap = (ai.LineCap)(int)PopNumber();
					break;
				case PdfOperatorCode.SetLineJoin:
					biv().LineJoin = LineJoinOf((int)PopNumber());
					break;
				case PdfOperatorCode.SetDashPattern:
				{
					double phase = PopNumber();
					biv().SetDash(Numbers((byte[])operandStack.Pop()), phase);
					break;
				}
				case PdfOperatorCode.SetStrokeColorSpace:
				case PdfOperatorCode.SetFillColorSpace:
				{
					ColorSpace space = ResolveColorSpace(Encoding.ASCII.GetString((byte[])operandStack.Pop()));
					SetColor(code == PdfOperatorCode.SetStrokeColorSpace, space, new double[0], space != null ? space.InitialColor() : null);
					break;
				}
				case PdfOperatorCode.SetStrokeGrayColor:
				case PdfOperatorCode.SetFillGrayColor:
					SetDeviceColor(code == PdfOperatorCode.SetStrokeGrayColor, "/DeviceGray", 1);
					break;
				case PdfOperatorCode.SetStrokeRgbColor:
				case PdfOperatorCode.SetFillRgbColor:
					SetDeviceColor(code == PdfOperatorCode.SetStrokeRgbColor, "/DeviceRGB", 3);
					break;
				case PdfOperatorCode.SetStrokeCmykColor:
				case PdfOperatorCode.SetFillCmykColor:
					SetDeviceColor(code == PdfOperatorCode.SetStrokeCmykColor, "/DeviceCMYK", 4);
					break;
				case PdfOperatorCode.SetStrokeColor:
				case PdfOperatorCode.SetStrokePatternColor:
				case PdfOperatorCode.SetFillColor:
				case PdfOperatorCode.SetFillPatternColor:
					SetSpaceColor(code == PdfOperatorCode.SetStrokeColor || code == PdfOperatorCode.SetStrokePatternColor);
					break;
				case PdfOperatorCode.MoveTo:
					MoveTo();
					break;
				case PdfOperatorCode.LineTo:
					LineTo();
					break;
				case PdfOperatorCode.CurveTo:
					CurveTo();
					break;
				case PdfOperatorCode.CurveToFinalControl:
					CurveToFromCurrentPoint();
					break;
				case PdfOperatorCode.CurveToInitialControl:
					CurveToEndPoint();
					break;
				case PdfOperatorCode.ClosePath:
					ClosePath();
					break;
				case PdfOperatorCode.AppendRectangle:
					AppendRectangle();
					break;
				case PdfOperatorCode.StrokePath:
					PaintPath(false, false, true, FillMode.Winding);
					break;
				case PdfOperatorCode.CloseAndStrokePath:
					PaintPath(true, false, true, FillMode.Winding);
					break;
				case PdfOperatorCode.FillPath:
					PaintPath(false, true, false, FillMode.Winding);
					break;
				case PdfOperatorCode.fStar:
					PaintPath(false, true, false, FillMode.Alternate);
					break;
				case PdfOperatorCode.FillAndStrokePath:
					PaintPath(false, true, true, FillMode.Winding);
					break;
				case PdfOperatorCode.BStar:
					PaintPath(false, true, true, FillMode.Alternate);
					break;
				case PdfOperatorCode.CloseFillAndStrokePath:
					PaintPath(true, true, true, FillMode.Winding);
					break;
				case PdfOperatorCode.bStar:
					PaintPath(true, true, true, FillMode.Alternate);
					break;
				case PdfOperatorCode.EndPath:
					PaintPath(false, false, false, FillMode.Winding);
					break;
				case PdfOperatorCode.ClipNonZero:
					pendingClip = FillMode.Winding;
					break;
				case PdfOperatorCode.WStar:
					pendingClip = FillMode.Alternate;
					break;
				case PdfOperatorCode.PaintXObject:
					DrawXObject();
					break;
				case PdfOperatorCode.InlineImageData:
					BuildInlineImageDictionary();
					operandStack.Push(ReadInlineImageData((PDFDictionary)operandStack.Peek(), ref position));
					break;
				case PdfOperatorCode.EndInlineImage:
					DrawInlineImage();
					break;
				case PdfOperatorCode.BeginText:
					BeginText();
					break;
				case PdfOperatorCode.EndText:
					EndText();
					break;
				case PdfOperatorCode.SetTextMatrix:
					SetTextMatrix();
					break;
				case PdfOperatorCode.SetCharacterSpacing:
					SetCharacterSpacing();
					break;
				case PdfOperatorCode.SetWordSpacing:
					SetWordSpacing();
					break;
				case PdfOperatorCode.SetHorizontalScaling:
					SetHorizontalScaling();
					break;
				case PdfOperatorCode.SetTextLeading:
					SetTextLeading();
					break;
				case PdfOperatorCode.SetTextRenderMode:
					SetTextRenderingMode();
					break;
				case PdfOperatorCode.SetTextRise:
					SetTextRise();
					break;
				case PdfOperatorCode.SetFont:
					SetFont();
					break;
				case PdfOperatorCode.MoveTextPosition:
					MoveTextPosition();
					break;
				case PdfOperatorCode.MoveTextPositionAndSetLeading:
					MoveTextPositionAndSetLeading();
					break;
				case PdfOperatorCode.TStar:
					MoveToNextLine();
					break;
				case PdfOperatorCode.ShowText:
					ShowText();
					break;
				case PdfOperatorCode.ShowTextWithPositioning:
					ShowTextArray();
					break;
				case PdfOperatorCode.ShowTextOnNextLine:
					NextLineShowText();
					break;
				case PdfOperatorCode.ShowTextOnNextLineWithSpacing:
					NextLineShowTextWithSpacing();
					break;
				default:
					IgnoreOperator();
					break;
			}
		}

		private double PopNumber()
		{
			return CryptoUtilities.feq((byte[])operandStack.Pop());
		}

		/// <summary>
		/// The numbers of an array operand such as "[3 2]".
		/// </summary>
		private static double[] Numbers(byte[] array)
		{
			ArrayList items = ByteIntReader.SplitArray(array);
			double[] values = new double[items.Count];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = CryptoUtilities.feq((byte[])items[i]);
			}
			return values;
		}

		/// <summary>
		/// Narrows the clip to the path, given in the current user space. The path is taken to
		/// device space and set while the transform is the identity: libgdiplus moves a clip that
		/// was set under a flipped transform when the transform changes later.
		/// </summary>
		internal static void IntersectClip(Graphics g, GraphicsPath clip)
		{
			Matrix matrix = g.Transform;
			GraphicsPath device = (GraphicsPath)clip.Clone();
			device.Transform(matrix);
			g.ResetTransform();
			RectangleF bounds = device.GetBounds();
			if (IsRectangle(device.PathPoints, bounds))
			{
				// A rectangle stays a rectangle region: libgdiplus turns path regions into bitmaps
				// of at most 256 KB when it combines them, too small for a page at 150 dpi.
				g.SetClip(bounds, CombineMode.Intersect);
			}
			else
			{
				try
				{
					g.SetClip(device, CombineMode.Intersect);
				}
				catch (OutOfMemoryException)
				{
					// A clip too large for libgdiplus is left out; the drawing goes unclipped.
				}
			}
			g.Transform = matrix;
			device.Dispose();
			matrix.Dispose();
		}

		/// <summary>
		/// True when every point lies on a corner of bounds and every edge is level or upright: an
		/// axis-aligned rectangle.
		/// </summary>
		private static bool IsRectangle(PointF[] points, RectangleF bounds)
		{
			if (points.Length < 4 || points.Length > 5)
			{
				return false;
			}
			for (int i = 0; i < points.Length; i++)
			{
				PointF point = points[i];
				PointF next = points[(i + 1) % points.Length];
				if (Math.Abs(point.X - next.X) >= 0.01f && Math.Abs(point.Y - next.Y) >= 0.01f)
				{
					return false;
				}
				bool left = Math.Abs(point.X - bounds.Left) < 0.01f;
				bool right = Math.Abs(point.X - bounds.Right) < 0.01f;
				bool top = Math.Abs(point.Y - bounds.Top) < 0.01f;
				bool bottom = Math.Abs(point.Y - bounds.Bottom) < 0.01f;
				if (!(left || right) || !(top || bottom))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Puts matrix in front of the transform, like MultiplyTransform with Prepend, but by
		/// setting the product: libgdiplus's MultiplyTransform moves the clip the wrong way under a
		/// flipped transform.
		/// </summary>
		internal static void PrependTransform(Graphics g, Matrix matrix)
		{
			Matrix transform = g.Transform;
			transform.Multiply(matrix, MatrixOrder.Prepend);
			g.Transform = transform;
			transform.Dispose();
		}

		private static LineJoin LineJoinOf(int value)
		{
			return value == 1 ? LineJoin.Round : value == 2 ? LineJoin.Bevel : LineJoin.Miter;
		}

		/// <summary>
		/// One device pixel in user space, the thinnest line drawn (the page unit is the pixel).
		/// </summary>
		private double OnePixel()
		{
			Matrix matrix = graphics.Transform;
			float[] m = matrix.Elements;
			matrix.Dispose();
			double unit = Math.Sqrt(Math.Abs(m[0] * m[3] - m[1] * m[2]));
			return unit > 0.0 ? 1.0 / unit : 1.0;
		}

		/// <summary>
		/// Paints the path and ends it; a clip set by W or W* takes effect after the painting, as
		/// PDF has it.
		/// </summary>
		private void PaintPath(bool close, bool fill, bool stroke, FillMode mode)
		{
			if (close)
			{
				ClosePath();
			}
			if (path.PointCount > 0)
			{
				path.FillMode = mode;
				Paint(path, fill, stroke);
				if (pendingClip.HasValue)
				{
					if (pendingClip.Value == FillMode.Alternate)
					{
						ApplyClip();
					}
					else
					{
						path.FillMode = FillMode.Winding;
						IntersectClip(graphics, path);
					}
				}
			}
			pendingClip = null;
			path.Reset();
		}

		/// <summary>
		/// Fills and strokes a path (the current path or the glyphs of a string) in the current
		/// colours; a pattern colour paints nothing.
		/// </summary>
		private void Paint(GraphicsPath target, bool fill, bool stroke)
		{
			if (fill)
			{
				Brush brush = biv().FillBrush();
				if (brush != null)
				{
					graphics.FillPath(brush, target);
				}
			}
			if (stroke)
			{
				Pen pen = biv().StrokePen(OnePixel(), penAdjust);
				if (pen != null)
				{
					graphics.DrawPath(pen, target);
					pen.Dispose();
				}
			}
		}

		private void SetExtendedGraphicsState()
		{
			string name = Encoding.ASCII.GetString((byte[])operandStack.Pop());
			PDFDictionary states = resources != null ? resources.GetDictionary("/ExtGState", null) : null;
			PDFDictionary state = states != null ? states.GetDictionary(name, null) : null;
			if (state == null)
			{
				return;
			}
			RenderState current = biv();
			current.LineWidth = state.GetNumber("/LW", current.LineWidth);
			current.MiterLimit = state.GetNumber("/ML", current.MiterLimit);
			if (state["/LC"] != null)
			{
				current.LineCap = (ai.LineCap)state.GetInt("/LC", 0);
			}
			if (state["/LJ"] != null)
			{
				current.LineJoin = LineJoinOf(state.GetInt("/LJ", 0));
			}
			PDFArray dash = state.GetArray("/D", null);
			if (dash != null && dash.Count() == 2 && dash[0] is PDFArray)
			{
				current.SetDash(((PDFArray)dash[0]).ToDoubleArray(), dash.GetNumber(1));
			}
			if (state["/CA"] != null || state["/ca"] != null)
			{
				current.SetAlpha(state.GetNumber("/CA", 1.0), state.GetNumber("/ca", current.FillAlpha));
			}
		}

		/// <summary>
		/// A colour space by name: a device space, or one of the page's /ColorSpace resources.
		/// /Pattern gives null.
		/// </summary>
		private ColorSpace ResolveColorSpace(string name)
		{
			if (name == "/Pattern")
			{
				return null;
			}
			PDFDictionary spaces = resources != null ? resources.GetDictionary("/ColorSpace", null) : null;
			PDFObject definition = spaces != null ? spaces[name] : null;
			if (definition == null)
			{
				return ColorSpace.Create(name, null);
			}
			PDFArray array = definition as PDFArray;
			if (array != null && array.Count() > 0 && array.GetString(0) == "/Pattern")
			{
				return null;
			}
			return ColorSpace.Create(name, definition);
		}

		private void SetColor(bool stroke, ColorSpace space, double[] components, ColorValue color)
		{
			if (stroke)
			{
				biv().SetStrokeColor(space, components, color);
			}
			else
			{
				biv().SetFillColor(space, components, color);
			}
		}

		private double[] PopComponents(int count)
		{
			double[] components = new double[count];
			for (int i = count - 1; i >= 0; i--)
			{
				components[i] = PopNumber();
			}
			return components;
		}

		private void SetDeviceColor(bool stroke, string spaceName, int count)
		{
			double[] components = PopComponents(count);
			ColorSpace space = ColorSpace.Create(spaceName, null);
			SetColor(stroke, space, components, space.ToColor((double[])components.Clone()));
		}

		/// <summary>
		/// sc, SC, scn, SCN: the components of the current space; a pattern name last gives a
		/// pattern colour, which is not painted.
		/// </summary>
		private void SetSpaceColor(bool stroke)
		{
			ColorSpace space = stroke ? biv().StrokeColorSpace : biv().FillColorSpace;
			object[] operands = operandStack.ToArray();
			if (operands.Length > 0 && ((byte[])operands[0])[0] == 47 || space == null)
			{
				SetColor(stroke, space, new double[0], null);
				return;
			}
			double[] components = PopComponents(operands.Length);
			SetColor(stroke, space, components, space.ToColor((double[])components.Clone()));
		}

		private void BeginText()
		{
			flag = true;
			Matrix matrix = graphics.Transform;
			textBase = new Matrix2(matrix);
			matrix.Dispose();
			textSavedTransform = new Matrix2(biv().aze());
			currentTransform = new Matrix2(textBase);
		}

		/// <summary>
		/// Back to the transform before BT; glyphs drawn in a clipping mode become the clip.
		/// </summary>
		private void EndText()
		{
			if (textBase != null)
			{
				Matrix matrix = textBase.fgb();
				graphics.Transform = matrix;
				matrix.Dispose();
				biv().ResetTransform(textSavedTransform);
			}
			if (textClip != null)
			{
				Matrix matrix = graphics.Transform;
				graphics.ResetTransform();
				IntersectClip(graphics, textClip);
				graphics.Transform = matrix;
				matrix.Dispose();
				textClip.Dispose();
				textClip = null;
			}
			flag = false;
			textBase = null;
		}

		/// <summary>
		/// Tm: the text and line matrices start from the transform at BT.
		/// </summary>
		private void SetTextMatrix()
		{
			double[] values = PopComponents(6);
			if (textBase == null)
			{
				BeginText();
			}
			Matrix2 tm = new Matrix2(values);
			Matrix matrix = textBase.fgb();
			graphics.Transform = matrix;
			matrix.Dispose();
			matrix = tm.fgb();
			PrependTransform(graphics, matrix);
			matrix.Dispose();
			matrix = graphics.Transform;
			currentTransform = new Matrix2(matrix);
			matrix.Dispose();
			Matrix2 transform = new Matrix2(textSavedTransform);
			transform.bht(tm);
			biv().ResetTransform(transform);
		}

		/// <summary>
		/// Shows a string token (its marker, then the codes) or a TJ array of strings and
		/// adjustments in thousandths of a text space unit. Each glyph goes at its own place, so the
		/// font's widths keep the layout whatever system font draws it.
		/// </summary>
		private void biv(byte[] text)
		{
			RenderState state = biv();
			PageRenderState font = state.Font;
			if (font == null)
			{
				font = DefaultFont();
			}
			double size = state.FontSize;
			double scaling = state.HorizontalScaling;
			int mode = state.TextRenderingMode;
			ArrayList items = new ArrayList();
			if (text[0] == 91)
			{
				items = ByteIntReader.SplitArray(text);
			}
			else
			{
				items.Add(text);
			}
			GraphicsPath glyphs = new GraphicsPath(FillMode.Winding);
			double x = 0.0;
			for (int i = 0; i < items.Count; i++)
			{
				byte[] item = (byte[])items[i];
				if (item.Length == 0)
				{
					continue;
				}
				if (item[0] != 40 && item[0] != 35)
				{
					x -= CryptoUtilities.feq(item) / 1000.0 * size * scaling;
					continue;
				}
				int length = font.CodeLength();
				for (int at = 1; at + length <= item.Length; at += length)
				{
					int code = length == 2 ? item[at] * 256 + item[at + 1] : item[at];
					string glyphText = font.IsType3() ? null : font.Text(item, at, length);
					double width = font.Width(code, glyphText);
					if (font.IsType3())
					{
						DrawType3Glyph(font, code, x, size, scaling, state.TextRise);
					}
					else if (mode != 3 && size != 0.0)
					{
						GraphicsPath glyph = font.GlyphPath(glyphText, width);
						if (glyph != null)
						{
							Matrix placement = new Matrix((float)(size * scaling / 1000.0), 0f, 0f, (float)(size / 1000.0), (float)x, (float)state.TextRise);
							glyph.Transform(placement);
							placement.Dispose();
							glyphs.AddPath(glyph, false);
							glyph.Dispose();
						}
					}
					double spacing = state.CharacterSpacing + (length == 1 && code == 32 ? state.WordSpacing : 0.0);
					x += (width / 1000.0 * size + spacing) * scaling;
				}
			}
			if (glyphs.PointCount > 0)
			{
				PaintGlyphs(glyphs, mode);
			}
			glyphs.Dispose();
			graphics.TranslateTransform((float)x, 0f, MatrixOrder.Prepend);
		}

		private void PaintGlyphs(GraphicsPath glyphs, int mode)
		{
			Paint(glyphs, mode == 0 || mode == 2 || mode == 4 || mode == 6, mode == 1 || mode == 2 || mode == 5 || mode == 6);
			if (mode >= 4)
			{
				GraphicsPath clip = (GraphicsPath)glyphs.Clone();
				Matrix matrix = graphics.Transform;
				clip.Transform(matrix);
				matrix.Dispose();
				if (textClip == null)
				{
					textClip = new GraphicsPath(FillMode.Winding);
				}
				textClip.AddPath(clip, false);
				clip.Dispose();
			}
		}

		private PageRenderState DefaultFont()
		{
			PageRenderState font = fontCache["F:"] as PageRenderState;
			if (font == null)
			{
				PDFDictionary dictionary = new PDFDictionary();
				dictionary["/BaseFont"] = new PDFName("/Helvetica");
				dictionary["/Subtype"] = new PDFName("/Type1");
				font = PageRenderState.aut(dictionary);
				fontCache["F:"] = font;
			}
			return font;
		}

		/// <summary>
		/// A Type 3 glyph is a small content stream in glyph space, which the font matrix maps to
		/// text space.
		/// </summary>
		private void DrawType3Glyph(PageRenderState font, int code, double x, double size, double scaling, double rise)
		{
			PDFCosObject procedure = font.CharProc(code);
			if (procedure == null)
			{
				return;
			}
			Matrix2 matrix = new Matrix2(size * scaling, 0.0, 0.0, size, x, rise);
			matrix.bht(font.FontMatrix());
			RunNested(procedure.GetDecodedBytes(), font.GlyphResources() ?? resources, matrix, null);
		}

		/// <summary>
		/// Runs a form, glyph or appearance stream in a nested interpreter that starts from a copy
		/// of this graphics state, with matrix put in front of the transform and bbox, when given,
		/// as a clip. The Graphics is restored afterwards.
		/// </summary>
		private void RunNested(byte[] data, PDFDictionary nestedResources, Matrix2 matrix, double[] bbox)
		{
			if (data == null || nesting >= MaximumNesting)
			{
				return;
			}
			GraphicsState saved = graphics.Save();
			Matrix gdi = matrix.fgb();
			PrependTransform(graphics, gdi);
			gdi.Dispose();
			if (bbox != null && bbox.Length == 4)
			{
				GraphicsPath box = new GraphicsPath();
				box.AddRectangle(RectangleF.FromLTRB((float)Math.Min(bbox[0], bbox[2]), (float)Math.Min(bbox[1], bbox[3]), (float)Math.Max(bbox[0], bbox[2]), (float)Math.Max(bbox[1], bbox[3])));
				IntersectClip(graphics, box);
				box.Dispose();
			}
			PdfContentInterpreter nested = new PdfContentInterpreter(data, nestedResources, sharedCache, graphics, scale, 0.0, firstFlag, secondFlag);
			RenderState inherited = new RenderState(biv());
			inherited.ResetTransform(new Matrix2());
			nested.stateStack.Clear();
			nested.stateStack.Push(inherited);
			nested.nesting = nesting + 1;
			nested.penAdjust = penAdjust;
			nested.fontMap = fontMap;
			nested.renderingError = renderingError;
			nested.Run();
			aborted |= nested.aborted;
			inherited.Dispose();
			nested.Dispose();
			graphics.Restore(saved);
		}

		/// <summary>
		/// A Form XObject: its /Matrix, clipped to its /BBox, with its own /Resources or else
		/// the page's.
		/// </summary>
		private void biv(PDFCosObject form)
		{
			PDFDictionary dictionary = form.GetDictionary();
			PDFArray box = dictionary.GetArray("/BBox", null);
			PDFArray matrix = dictionary.GetArray("/Matrix", null);
			PDFDictionary formResources = dictionary.GetDictionary("/Resources", null);
			RunNested(form.GetDecodedBytes(), formResources ?? resources, new Matrix2(matrix != null ? matrix.ToDoubleArray() : null), box != null ? box.ToDoubleArray() : null);
		}

		/// <summary>
		/// Runs an annotation's appearance stream so that its box, through its /Matrix, fills the
		/// annotation's rectangle on the page.
		/// </summary>
		internal void DrawAppearance(PDFCosObject appearance, double[] rectangle, PDFDictionary defaultResources)
		{
			PDFDictionary dictionary = appearance.GetDictionary();
			PDFArray boxArray = dictionary.GetArray("/BBox", null);
			PDFArray matrixArray = dictionary.GetArray("/Matrix", null);
			double[] box = boxArray != null ? boxArray.ToDoubleArray() : new double[] { 0.0, 0.0, 1.0, 1.0 };
			Matrix2 matrix = new Matrix2(matrixArray != null ? matrixArray.ToDoubleArray() : null);
			// The box's corners through /Matrix give the box that is fitted to the rectangle.
			double[] xs = new double[4];
			double[] ys = new double[4];
			for (int i = 0; i < 4; i++)
			{
				double bx = box[i % 2 == 0 ? 0 : 2];
				double by = box[i < 2 ? 1 : 3];
				xs[i] = matrix.A * bx + matrix.C * by + matrix.E;
				ys[i] = matrix.B * bx + matrix.D * by + matrix.F;
			}
			double left = Math.Min(Math.Min(xs[0], xs[1]), Math.Min(xs[2], xs[3]));
			double bottom = Math.Min(Math.Min(ys[0], ys[1]), Math.Min(ys[2], ys[3]));
			double width = Math.Max(Math.Max(xs[0], xs[1]), Math.Max(xs[2], xs[3])) - left;
			double height = Math.Max(Math.Max(ys[0], ys[1]), Math.Max(ys[2], ys[3])) - bottom;
			double sx = width != 0.0 ? (rectangle[2] - rectangle[0]) / width : 1.0;
			double sy = height != 0.0 ? (rectangle[3] - rectangle[1]) / height : 1.0;
			Matrix2 fitted = new Matrix2(sx, 0.0, 0.0, sy, rectangle[0] - left * sx, rectangle[1] - bottom * sy);
			fitted.bht(matrix);
			PDFDictionary appearanceResources = dictionary.GetDictionary("/Resources", null);
			RunNested(appearance.GetDecodedBytes(), appearanceResources ?? defaultResources, fitted, box);
		}
	}
}
