/*
 * Carries out PDF page-content operators against a GDI+ Graphics. Each handler pops its operands
 * off operandStack in reverse of push order, converts numbers with CryptoUtilities.feq, and then
 * does one of two things. It either extends the GraphicsPath from the current point (currentX,
 * currentY), or it updates the render state returned by biv() and the graphics transform.
 * Transform-changing handlers finish by copying graphics.Transform into currentTransform. The
 * text-position handlers start from that copy, so they depend on it having been set first. Text,
 * images and form XObjects are passed to the biv overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using Cipher;
using Crypto;
using Pdf.Core;
using Encryption;
using Functions;
using GARSALIX.Components.PDFEngine.PDFObjects;
using GARSALIX.Components.PDFRender4NET;

namespace Rendering
{
	internal partial class PdfContentInterpreter : IDisposable
	{
		/// <summary>
		/// One RenderState, set up through azb, azd and azc from initialValue and scaleFactor, is
		/// pushed so stateStack starts non-empty. currentTransform is not assigned here.
		/// </summary>
		internal PdfContentInterpreter(byte[] contentBytes, PDFDictionary pageResources, Hashtable cacheTable, Graphics targetGraphics, double scaleFactor, double initialValue, bool firstOption, bool secondOption)
		{
			resources = pageResources;
			content = contentBytes;
			sharedCache = cacheTable;
			secondFlag = secondOption;
			firstFlag = firstOption;
			operandStack = new Stack(8);
			fontCache = new Hashtable();
			currentX = (currentY = 0.0);
			path = new GraphicsPath();
			graphics = targetGraphics;
			stateStack = new Stack();
			RenderState value = new RenderState();
			value.azb(initialValue);
			value.azd(scaleFactor);
			value.azc(scaleFactor);
			stateStack.Push(value);
			aborted = false;
			scale = scaleFactor;
		}

		private void ApplyClip()
		{
			// FillMode.Alternate applies the even-odd rule to the path before it is intersected
			// with the clip.
			path.FillMode = FillMode.Alternate;
			IntersectClip(graphics, path);
		}

		private void MoveTo()
		{
			// y is popped before x because the operand pushed last comes off the stack first.
			currentY = CryptoUtilities.feq((byte[])operandStack.Pop());
			currentX = CryptoUtilities.feq((byte[])operandStack.Pop());
			// StartFigure keeps the next segments from joining the previous subpath.
			path.StartFigure();
		}

		private void LineTo()
		{
			double y = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x = CryptoUtilities.feq((byte[])operandStack.Pop());
			double deltaX = Math.Abs(x - currentX);
			double deltaY = Math.Abs(y - currentY);
			// A segment shorter than 0.001 in both axes gets x pushed about 0.01 to the right, so
			// no zero-length line is added. For example, a line from (10,10) to (10,10) becomes
			// one to (10.01,10), and that becomes the current point.
			if (deltaX < 0.001 && deltaY < 0.001)
			{
				x += 0.009999999776482582;
			}
			path.AddLine((float)currentX, (float)currentY, (float)x, (float)y);
			currentX = x;
			currentY = y;
		}

		private void CurveTo()
		{
			// Six operands are popped in reverse. The curve starts at the current point, uses
			// (x1,y1) and (x2,y2) as control points, and ends at (x3,y3).
			double y3 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x3 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double y2 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x2 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double y1 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x1 = CryptoUtilities.feq((byte[])operandStack.Pop());
			path.AddBezier((float)currentX, (float)currentY, (float)x1, (float)y1, (float)x2, (float)y2, (float)x3, (float)y3);
			currentX = x3;
			currentY = y3;
		}

		private void CurveToFromCurrentPoint()
		{
			double y3 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x3 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double y2 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x2 = CryptoUtilities.feq((byte[])operandStack.Pop());
			// The first control point is the current point itself, so only four operands are read.
			path.AddBezier((float)currentX, (float)currentY, (float)currentX, (float)currentY, (float)x2, (float)y2, (float)x3, (float)y3);
			currentX = x3;
			currentY = y3;
		}

		private void CurveToEndPoint()
		{
			double y3 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x3 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double y1 = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x1 = CryptoUtilities.feq((byte[])operandStack.Pop());
			// The second control point equals the end point (x3,y3).
			path.AddBezier((float)currentX, (float)currentY, (float)x1, (float)y1, (float)x3, (float)y3, (float)x3, (float)y3);
			currentX = x3;
			currentY = y3;
		}

		private void ClosePath()
		{
			path.CloseFigure();
		}

		private void AppendRectangle()
		{
			// The operands are x y width height, so they are popped in reverse. For 0 0 100 50,
			// lines go (0,0)→(100,0)→(100,50)→(0,50), and CloseFigure adds the edge back to (0,0).
			// The current point ends at (0,50).
			double height = CryptoUtilities.feq((byte[])operandStack.Pop());
			double width = CryptoUtilities.feq((byte[])operandStack.Pop());
			double y = CryptoUtilities.feq((byte[])operandStack.Pop());
			double x = CryptoUtilities.feq((byte[])operandStack.Pop());
			path.StartFigure();
			path.AddLine((float)x, (float)y, (float)(x + width), (float)y);
			path.AddLine((float)(x + width), (float)y, (float)(x + width), (float)(y + height));
			path.AddLine((float)(x + width), (float)(y + height), (float)x, (float)(y + height));
			path.CloseFigure();
			currentX = x;
			currentY = y + height;
		}

		private void DrawXObject()
		{
			// The name is popped before the checks, so the stack loses it even when nothing is
			// drawn. A null resources, no /XObject dictionary, or a name that is not a
			// PDFCosObject all end silently.
			string text = Encoding.ASCII.GetString((byte[])operandStack.Pop());
			if (resources != null)
			{
				PDFDictionary pdfdictionary = resources.GetDictionary("/XObject", null);
				if (pdfdictionary != null)
				{
					PDFCosObject pdfcosObject = pdfdictionary[text] as PDFCosObject;
					if (pdfcosObject != null)
					{
						string subtype = pdfcosObject.GetDictionary().GetString("/Subtype", "");
						// /Form objects take the one-argument biv overload. Every other subtype is
						// passed with its name.
						if (subtype == "/Form")
						{
							biv(pdfcosObject);
						}
						else
						{
							biv(text, pdfcosObject);
						}
					}
				}
			}
		}

		/// <summary>
		/// This handler leaves the operand stack as it is.
		/// </summary>
		private void IgnoreOperator()
		{
		}

		private void BuildInlineImageDictionary()
		{
			// ToArray lists the top of the stack first, so both loops walk backwards to keep the
			// original order. Every operand must be a byte[], or the cast throws.
			object[] operands = operandStack.ToArray();
			// Four bytes cover the bytes for << and >>, and each operand adds its length plus one
			// space. Operands /W and 8 give 4 + 3 + 2 = 9 bytes: <</W 8 >>. An empty stack yields
			// <<>>.
			int length = 4;
			for (int i = operands.Length - 1; i >= 0; i--)
			{
				byte[] operand = (byte[])operands[i];
				length += 1 + operand.Length;
			}
			byte[] buffer = new byte[length];
			buffer[0] = 60;
			buffer[1] = 60;
			int position = 2;
			for (int j = operands.Length - 1; j >= 0; j--)
			{
				byte[] operand = (byte[])operands[j];
				Array.Copy(operand, 0, buffer, position, operand.Length);
				position += operand.Length;
				buffer[position] = 32;
				position++;
			}
			buffer[position] = 62;
			buffer[1 + position] = 62;
			PdfDocument document = new PdfDocument();
			PDFDictionary dictionary = (PDFDictionary)(object)document.ParseObject(buffer, 0L, 0L, true);
			// The stack is emptied and only the parsed dictionary is pushed, so DrawInlineImage
			// finds it directly beneath the image bytes.
			operandStack.Clear();
			operandStack.Push(dictionary);
		}

		private void DrawInlineImage()
		{
			// The image bytes are on top and the dictionary is under them. That order is the one
			// BuildInlineImageDictionary sets up.
			byte[] data = (byte[])operandStack.Pop();
			PDFDictionary dictionary = (PDFDictionary)operandStack.Pop();
			dictionary.GetInt("/W", 0);
			// biv wraps the dictionary and data as an object, which is then drawn under the fixed
			// name EmbeddedImage through the same overload DrawXObject uses for non-form XObjects.
			PDFCosObject image = biv(dictionary, data);
			biv("EmbeddedImage", image);
		}

		private void SaveGraphicsState()
		{
			// The GraphicsState token and a Matrix2 copy of the transform are stored in the biv()
			// state. RestoreGraphicsState reads them back later.
			biv().azb(graphics.Save());
			Matrix transform = graphics.Transform;
			biv().azb(new Matrix2(transform));
			currentTransform = new Matrix2(transform);
			// The Graphics.Transform getter returns a new Matrix on each call, so every fetched
			// copy is disposed here and elsewhere.
			transform.Dispose();
		}

		private void RestoreGraphicsState()
		{
			// The saved GraphicsState is restored first. The transform is then replaced with the
			// state's device matrix, and the stored token is set to null.
			graphics.Restore(biv().azb());
			Matrix matrix = biv().DeviceMatrix().fgb();
			graphics.Transform = matrix;
			matrix.Dispose();
			biv().azb((GraphicsState)null);
		}

		private void ConcatenateMatrix()
		{
			double[] values = new double[6];
			values[5] = CryptoUtilities.feq((byte[])operandStack.Pop());
			values[4] = CryptoUtilities.feq((byte[])operandStack.Pop());
			values[3] = CryptoUtilities.feq((byte[])operandStack.Pop());
			values[2] = CryptoUtilities.feq((byte[])operandStack.Pop());
			values[1] = CryptoUtilities.feq((byte[])operandStack.Pop());
			values[0] = CryptoUtilities.feq((byte[])operandStack.Pop());
			// A zero a or d becomes 1e-5, so a matrix whose b and c are also zero keeps a nonzero
			// determinant a*d - b*c. For example, operands 0 0 0 0 5 5 end with a = d = 1e-5.
			if (values[0] == 0.0)
			{
				values[0] = 9.999999747378752E-06;
			}
			if (values[3] == 0.0)
			{
				values[3] = 9.999999747378752E-06;
			}
			biv().azc(new Matrix2(values[0], values[1], values[2], values[3], values[4], values[5]));
			// The graphics transform is rebuilt from the device matrix with the aze() matrix
			// prepended. The result is copied into currentTransform.
			Matrix matrix = biv().DeviceMatrix().fgb();
			graphics.Transform = matrix;
			matrix.Dispose();
			matrix = biv().aze().fgb();
			PrependTransform(graphics, matrix);
			matrix.Dispose();
			matrix = graphics.Transform;
			currentTransform = new Matrix2(matrix);
			matrix.Dispose();
		}

		private void SetCharacterSpacing()
		{
			double value = CryptoUtilities.feq((byte[])operandStack.Pop());
			biv().azh(value);
		}

		private void SetWordSpacing()
		{
			double value = CryptoUtilities.feq((byte[])operandStack.Pop());
			biv().azi(value);
		}

		private void SetTextLeading()
		{
			double value = CryptoUtilities.feq((byte[])operandStack.Pop());
			biv().azm(value);
		}

		private void SetTextRise()
		{
			double value = CryptoUtilities.feq((byte[])operandStack.Pop());
			biv().azk(value);
		}

		private void SetTextRenderingMode()
		{
			double value = CryptoUtilities.feq((byte[])operandStack.Pop());
			// A fractional operand is truncated toward zero before the enum cast, so 2.7 becomes
			// 2.
			biv().azb((RenderingIntent)(int)value);
		}

		private void SetHorizontalScaling()
		{
			double value = CryptoUtilities.feq((byte[])operandStack.Pop());
			biv().azj(value);
		}

		private void SetFont()
		{
			// The size is popped first because the font name was pushed before it.
			double size = CryptoUtilities.feq((byte[])operandStack.Pop());
			string fontName = Encoding.ASCII.GetString((byte[])operandStack.Pop());
			PageRenderState font = null;
			// A font resolved as null is still cached, but it fails this non-null test. Such a
			// name is therefore looked up again on each use.
			if (fontCache["F:" + fontName] != null)
			{
				font = (fontCache["F:" + fontName] as PageRenderState);
			}
			else
			{
				// resources must be non-null by this point whenever the font is not cached, or
				// this call throws.
				PDFDictionary fonts = resources.GetDictionary("/Font", null);
				if (fonts != null)
				{
					PDFCosObject fontObject = fonts[fontName] as PDFCosObject;
					if (fontObject != null)
					{
						// An entry that is a PDFCosObject uses the three-argument aut with
						// fontMap. A plain dictionary entry uses the one-argument form.
						font = PageRenderState.aut(fontObject.GetDictionary(), true, fontMap);
					}
					else
					{
						PDFDictionary fontDictionary = fonts[fontName] as PDFDictionary;
						// A missing /Arial is replaced by a built-in Type1 Helvetica font with
						// WinAnsi encoding.
						if (fontDictionary == null && fontName == "/Arial")
						{
							fontDictionary = new PDFDictionary();
							fontDictionary["/BaseFont"] = new PDFName("/Helvetica");
							fontDictionary["/Encoding"] = new PDFName("/WinAnsiEncoding");
							fontDictionary["/Type"] = new PDFName("/Font");
							fontDictionary["/Subtype"] = new PDFName("/Type1");
						}
						if (fontDictionary != null)
						{
							font = PageRenderState.aut(fontDictionary);
						}
					}
				}
				fontCache["F:" + fontName] = font;
			}
			// The font (possibly null), its size and its name are all stored in the current state.
			biv().azb(font);
			biv().azl(size);
			biv().azb(fontName);
		}

		private void MoveTextPosition()
		{
			double ty = CryptoUtilities.feq((byte[])operandStack.Pop());
			double tx = CryptoUtilities.feq((byte[])operandStack.Pop());
			// The graphics transform is first reset from currentTransform, so the offset applies
			// to the last stored text position and not to any later change. currentTransform must
			// already be set.
			Matrix matrix = currentTransform.fgb();
			graphics.Transform = matrix;
			matrix.Dispose();
			biv().aze().bht(tx, ty);
			// MatrixOrder.Prepend applies the translation before the existing transform, that is,
			// in text space.
			graphics.TranslateTransform((float)tx, (float)ty, MatrixOrder.Prepend);
			matrix = graphics.Transform;
			currentTransform = new Matrix2(matrix);
			matrix.Dispose();
		}

		private void MoveToNextLine()
		{
			Matrix matrix = currentTransform.fgb();
			graphics.Transform = matrix;
			matrix.Dispose();
			// The offset is (0, -leading). A leading of 12 moves the line down by 12 units.
			biv().aze().bht(0.0, -biv().azm());
			graphics.TranslateTransform(0f, (float)(-(float)biv().azm()), MatrixOrder.Prepend);
			matrix = graphics.Transform;
			currentTransform = new Matrix2(matrix);
			matrix.Dispose();
		}

		private void MoveTextPositionAndSetLeading()
		{
			double ty = CryptoUtilities.feq((byte[])operandStack.Pop());
			double tx = CryptoUtilities.feq((byte[])operandStack.Pop());
			Matrix matrix = currentTransform.fgb();
			graphics.Transform = matrix;
			matrix.Dispose();
			biv().aze().bht(tx, ty);
			graphics.TranslateTransform((float)tx, (float)ty, MatrixOrder.Prepend);
			// The leading is set to -ty, so operands 0 -14 give a leading of 14.
			biv().azm(-ty);
			matrix = graphics.Transform;
			currentTransform = new Matrix2(matrix);
			matrix.Dispose();
		}

		private void NextLineShowText()
		{
			// The string is popped before the line move, and drawing happens only after the move.
			byte[] text = (byte[])operandStack.Pop();
			MoveToNextLine();
			biv(text);
		}

		private void NextLineShowTextWithSpacing()
		{
			byte[] text = (byte[])operandStack.Pop();
			// The operands were pushed as word spacing, character spacing, string, so they come
			// off in reverse. Both spacings are stored before the move and the draw.
			double characterSpacing = CryptoUtilities.feq((byte[])operandStack.Pop());
			double wordSpacing = CryptoUtilities.feq((byte[])operandStack.Pop());
			biv().azi(wordSpacing);
			biv().azh(characterSpacing);
			MoveToNextLine();
			biv(text);
		}

		private void ShowTextArray()
		{
			// An empty stack draws nothing. A single operand is drawn as it is.
			if (operandStack.Count > 0)
			{
				byte[] textBuffer;
				if (operandStack.Count == 1)
				{
					textBuffer = (byte[])operandStack.Pop();
				}
				else
				{
					MemoryStream memoryStream = new MemoryStream();
					object[] parts = operandStack.ToArray();
					// Parts are joined oldest first. The oldest is followed by byte 41 ')', and
					// each later part is preceded by a space (32). Parts A, B, C give A) B C.
					for (int i = parts.Length - 1; i >= 0; i--)
					{
						textBuffer = (byte[])parts[i];
						if (i == parts.Length - 1)
						{
							memoryStream.Write(textBuffer, 0, textBuffer.Length);
							memoryStream.WriteByte(41);
						}
						else
						{
							memoryStream.WriteByte(32);
							memoryStream.Write(textBuffer, 0, textBuffer.Length);
						}
					}
					textBuffer = memoryStream.ToArray();
					memoryStream.Dispose();
				}
				biv(textBuffer);
			}
		}

		private void ShowText()
		{
			byte[] text = (byte[])operandStack.Pop();
			biv(text);
		}

		public void Dispose()
		{
			// The disposed flag makes a second call do nothing. Only caches and references are
			// dropped; the Graphics passed in is not disposed.
			if (!disposed)
			{
				fontCache.Clear();
				fontCache = null;
				sharedCache = null;
				content = null;
				resources = null;
				operandStack.Clear();
				operandStack = null;
				disposed = true;
			}
		}

		private bool flag = false;

		private double scale;

		private bool firstFlag = false;

		private bool secondFlag;

		/// <summary>
		/// It starts with one RenderState pushed by the constructor.
		/// </summary>
		private Stack stateStack;

		/// <summary>
		/// A copy of graphics.Transform taken after each transform change. The text-position
		/// handlers start from it.
		/// </summary>
		private Matrix2 currentTransform;

		private Graphics graphics;

		/// <summary>
		/// The current point for path operators, in the same units as the popped operands.
		/// </summary>
		private double currentX;

		private double currentY;

		private GraphicsPath path;

		private bool disposed = false;

		private byte[] content;

		private PDFDictionary resources;

		private Hashtable sharedCache;

		/// <summary>
		/// This interpreter's own font cache, keyed by "F:" plus the font resource name. Its values
		/// may be null.
		/// </summary>
		private Hashtable fontCache;

		/// <summary>
		/// Holds operands as byte arrays until an operator handler pops them.
		/// BuildInlineImageDictionary pushes a PDFDictionary in their place.
		/// </summary>
		private Stack operandStack;

		private bool aborted;

		private EventHandler<PageRenderingErrorEventArgs> renderingError;

		private Dictionary<string, string> fontMap;
	}
}
