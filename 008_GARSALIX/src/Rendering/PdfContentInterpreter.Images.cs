using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using GARSALIX.Components.PDFEngine.PDFObjects;
using GARSALIX.Components.PDFRender4NET.Exceptions;
using PdfColorSpaces;
using PdfStreamFilters;

namespace Rendering
{
	/// <summary>
	/// Image XObjects and inline images: the samples are decoded through the stream's filters and
	/// the image's colour space into an ARGB bitmap, with an image mask, /SMask, /Mask stream or
	/// colour key as its alpha, and the bitmap fills the unit square of user space.
	/// </summary>
	internal partial class PdfContentInterpreter
	{
		/// <summary>
		/// The full key and value names of an inline image's abbreviations.
		/// </summary>
		private static readonly string[] InlineNames = new string[]
		{
			"/W", "/Width", "/H", "/Height", "/BPC", "/BitsPerComponent", "/CS", "/ColorSpace",
			"/F", "/Filter", "/DP", "/DecodeParms", "/IM", "/ImageMask", "/D", "/Decode",
			"/I", "/Interpolate", "/G", "/DeviceGray", "/RGB", "/DeviceRGB", "/CMYK", "/DeviceCMYK"
		};

		/// <summary>
		/// An inline image's dictionary with its names written out, and its data as the stream.
		/// </summary>
		private PDFCosObject biv(PDFDictionary dictionary, byte[] data)
		{
			PDFDictionary full = new PDFDictionary();
			foreach (string key in dictionary.GetKeys())
			{
				PDFObject value = dictionary[key];
				if (value is PDFName)
				{
					value = new PDFName(InlineName(value.ToString(), key == "/CS" || key == "/ColorSpace"));
				}
				full[InlineName(key, false)] = value;
			}
			full["/Subtype"] = new PDFName("/Image");
			PDFCosObject image = new PDFCosObject(full);
			image.SetStreamBytes(data);
			return image;
		}

		private static string InlineName(string name, bool colorSpace)
		{
			if (name == "/I" && colorSpace)
			{
				return "/Indexed";
			}
			for (int i = 0; i < InlineNames.Length; i += 2)
			{
				if (InlineNames[i] == name && (name != "/I" || !colorSpace))
				{
					return InlineNames[i + 1];
				}
			}
			return name;
		}

		/// <summary>
		/// The bytes after ID: as many as the image holds when it is not filtered, otherwise up to
		/// the "EI" that stands alone. position is left on the EI.
		/// </summary>
		private byte[] ReadInlineImageData(PDFDictionary dictionary, ref int position)
		{
			int start = position < content.Length && Pdf.Core.ByteIntReader.IsWhitespace(content[position]) ? position + 1 : position;
			int end = -1;
			if (dictionary["/F"] == null && dictionary["/Filter"] == null)
			{
				int width = dictionary.GetInt("/W", dictionary.GetInt("/Width", 0));
				int height = dictionary.GetInt("/H", dictionary.GetInt("/Height", 0));
				int bits = dictionary.GetInt("/BPC", dictionary.GetInt("/BitsPerComponent", 1));
				int components = 1;
				PDFObject space = dictionary["/CS"] ?? dictionary["/ColorSpace"];
				if (space != null && !dictionary.GetBoolean("/IM", dictionary.GetBoolean("/ImageMask", false)))
				{
					ColorSpace resolved = space is PDFName ? ResolveColorSpace(InlineName(space.ToString(), true)) : ColorSpace.Create("", space);
					components = resolved != null ? resolved.ComponentCount() : 1;
				}
				end = start + (width * components * bits + 7) / 8 * height;
				if (end > content.Length || !IsEndImage(end))
				{
					end = -1;
				}
			}
			if (end < 0)
			{
				end = start;
				while (end + 1 < content.Length && !(content[end] == 69 && content[end + 1] == 73 && end > start && Pdf.Core.ByteIntReader.IsWhitespace(content[end - 1]) && (end + 2 == content.Length || Pdf.Core.ByteIntReader.IsWhitespace(content[end + 2]) || Pdf.Core.ByteIntReader.IsDelimiter(content[end + 2]))))
				{
					end++;
				}
				position = end;
				end = end > start ? end - 1 : start;
			}
			else
			{
				position = end;
			}
			byte[] data = new byte[Math.Max(0, Math.Min(end, content.Length) - start)];
			Array.Copy(content, start, data, 0, data.Length);
			return data;
		}

		private bool IsEndImage(int at)
		{
			while (at < content.Length && Pdf.Core.ByteIntReader.IsWhitespace(content[at]))
			{
				at++;
			}
			return at + 1 < content.Length && content[at] == 69 && content[at + 1] == 73;
		}

		/// <summary>
		/// Draws an image XObject into the unit square; formats that are not decoded (JPEG 2000,
		/// JBIG2) and images that fail are reported through PageRenderingError and skipped.
		/// </summary>
		private void biv(string name, PDFCosObject image)
		{
			PDFDictionary dictionary = image.GetDictionary();
			if (dictionary.GetString("/Subtype", "/Image") != "/Image")
			{
				return;
			}
			string filter = dictionary.GetString("/Filter", "");
			if (filter.IndexOf("JPX", StringComparison.Ordinal) >= 0)
			{
				ReportError(PDFPageRenderingError.Jpeg2000, "JPEG 2000 image " + name + " is not supported.");
				return;
			}
			if (filter.IndexOf("JBIG2", StringComparison.Ordinal) >= 0)
			{
				ReportError(PDFPageRenderingError.JBig2, "JBIG2 image " + name + " is not supported.");
				return;
			}
			Bitmap bitmap;
			try
			{
				bitmap = DecodeImage(image, dictionary);
			}
			catch (Exception exception)
			{
				bool cmyk = filter.IndexOf("DCT", StringComparison.Ordinal) >= 0 && dictionary.GetString("/ColorSpace", "").IndexOf("CMYK", StringComparison.Ordinal) >= 0;
				ReportError(cmyk ? PDFPageRenderingError.CmykJpeg : PDFPageRenderingError.ContentStreamError, "Image " + name + " could not be decoded: " + exception.Message);
				return;
			}
			if (bitmap == null)
			{
				return;
			}
			DrawUnitSquare(bitmap, dictionary.GetBoolean("/Interpolate", false));
			bitmap.Dispose();
		}

		/// <summary>
		/// The bitmap's top row goes to the top of the unit square (y = 1). Enlarged images keep
		/// their pixels sharp unless /Interpolate asks otherwise.
		/// </summary>
		private void DrawUnitSquare(Bitmap bitmap, bool interpolate)
		{
			Matrix matrix = graphics.Transform;
			float[] m = matrix.Elements;
			matrix.Dispose();
			double deviceWidth = Math.Sqrt(m[0] * m[0] + m[1] * m[1]);
			double deviceHeight = Math.Sqrt(m[2] * m[2] + m[3] * m[3]);
			// When printing with DownscaleLargeImages, an image of more than twice the device
			// resolution is sent at the device resolution.
			if (firstFlag && secondFlag && (bitmap.Width > 2 * deviceWidth || bitmap.Height > 2 * deviceHeight) && deviceWidth >= 1.0 && deviceHeight >= 1.0)
			{
				Bitmap smaller = new Bitmap(bitmap, (int)Math.Ceiling(deviceWidth), (int)Math.Ceiling(deviceHeight));
				bitmap.Dispose();
				bitmap = smaller;
			}
			GraphicsState saved = graphics.Save();
			bool enlarged = bitmap.Width < deviceWidth || bitmap.Height < deviceHeight;
			graphics.InterpolationMode = enlarged && !interpolate ? InterpolationMode.NearestNeighbor : InterpolationMode.HighQualityBilinear;
			graphics.PixelOffsetMode = PixelOffsetMode.Half;
			// One image pixel a unit, the first row at the top: libgdiplus draws nothing into a
			// parallelogram as small as the unit square, and its source-rectangle overloads
			// always smooth.
			Matrix pixels = new Matrix(1f / bitmap.Width, 0f, 0f, -1f / bitmap.Height, 0f, 1f);
			PrependTransform(graphics, pixels);
			pixels.Dispose();
			graphics.DrawImage(bitmap, 0f, 0f, (float)bitmap.Width, (float)bitmap.Height);
			graphics.Restore(saved);
		}

		private Bitmap DecodeImage(PDFCosObject image, PDFDictionary dictionary)
		{
			int width = dictionary.GetInt("/Width", 0);
			int height = dictionary.GetInt("/Height", 0);
			if (width <= 0 || height <= 0)
			{
				return null;
			}
			byte[] samples = image.GetDecodedBytes() ?? new byte[0];
			int[] pixels = new int[width * height];
			PDFArray decode = dictionary.GetArray("/Decode", null);
			if (dictionary.GetBoolean("/ImageMask", false))
			{
				// A stencil mask paints the fill colour where a sample is 0 ([1 0]: where it is 1).
				PdfColorSpaces.ColorValue fill = biv().FillColor;
				if (fill == null)
				{
					return null;
				}
				int color = fill.ToGdiColor(biv().FillAlpha).ToArgb();
				bool inverted = decode != null && decode.Count() >= 2 && decode.GetNumber(0) > decode.GetNumber(1);
				int[] bits = Samples(samples, width, height, 1, 1);
				for (int i = 0; i < pixels.Length; i++)
				{
					pixels[i] = (bits[i] == 0) != inverted ? color : 0;
				}
				return ToBitmap(pixels, width, height);
			}
			int bitsPerComponent = dictionary.GetInt("/BitsPerComponent", 8);
			PDFObject spaceObject = dictionary["/ColorSpace"];
			ColorSpace space = spaceObject is PDFName ? ResolveColorSpace(spaceObject.ToString()) : spaceObject != null ? ColorSpace.Create("", spaceObject) : ColorSpace.Create("/DeviceGray", null);
			if (space == null)
			{
				return null;
			}
			int components = space.ComponentCount();
			string filter = dictionary.GetString("/Filter", "");
			if (filter.IndexOf("DCT", StringComparison.Ordinal) >= 0)
			{
				// JpegDecode gives one byte a pixel for a gray JPEG and R, G, B for any other, so a
				// CMYK JPEG arrives as RGB.
				bitsPerComponent = 8;
				if (samples.Length >= width * height * 3 && components != 3)
				{
					space = ColorSpace.Create("/DeviceRGB", null);
					components = 3;
					decode = null;
				}
			}
			int[] values = Samples(samples, width, height, components, bitsPerComponent);
			double maximum = (1 << bitsPerComponent) - 1;
			double[] lows = new double[components];
			double[] highs = new double[components];
			for (int k = 0; k < components; k++)
			{
				bool set = decode != null && decode.Count() >= 2 * k + 2;
				lows[k] = set ? decode.GetNumber(2 * k) : 0.0;
				highs[k] = set ? decode.GetNumber(2 * k + 1) : space is PaletteColorSpace ? maximum : 1.0;
			}
			Dictionary<long, int> colors = new Dictionary<long, int>();
			double[] component = new double[components];
			for (int i = 0; i < pixels.Length; i++)
			{
				long key = 0;
				for (int k = 0; k < components; k++)
				{
					key = (key << bitsPerComponent) | (uint)values[i * components + k];
				}
				int color;
				if (!colors.TryGetValue(key, out color))
				{
					for (int k = 0; k < components; k++)
					{
						component[k] = lows[k] + values[i * components + k] * (highs[k] - lows[k]) / maximum;
					}
					color = space.ToColor((double[])component.Clone()).ToGdiColor().ToArgb();
					colors[key] = color;
				}
				pixels[i] = color;
			}
			ApplyMask(dictionary, pixels, width, height, values, components);
			return ToBitmap(pixels, width, height);
		}

		/// <summary>
		/// Sets the alpha of each pixel from /SMask (a gray image, scaled to this one), from a
		/// /Mask stencil (1 masks out) or from a /Mask colour key range of sample values.
		/// </summary>
		private static void ApplyMask(PDFDictionary dictionary, int[] pixels, int width, int height, int[] values, int components)
		{
			PDFCosObject soft = dictionary["/SMask"] as PDFCosObject;
			PDFCosObject stencil = dictionary["/Mask"] as PDFCosObject;
			PDFArray key = dictionary["/Mask"] as PDFArray;
			PDFCosObject mask = soft ?? stencil;
			if (mask != null)
			{
				PDFDictionary maskDictionary = mask.GetDictionary();
				int maskWidth = maskDictionary.GetInt("/Width", width);
				int maskHeight = maskDictionary.GetInt("/Height", height);
				int bits = soft != null ? maskDictionary.GetInt("/BitsPerComponent", 8) : 1;
				byte[] maskData = mask.GetDecodedBytes() ?? new byte[0];
				if (soft != null && maskDictionary.GetString("/Filter", "").IndexOf("DCT", StringComparison.Ordinal) >= 0)
				{
					bits = 8;
				}
				if (maskWidth <= 0 || maskHeight <= 0)
				{
					return;
				}
				int[] alpha = Samples(maskData, maskWidth, maskHeight, 1, bits);
				PDFArray maskDecode = maskDictionary.GetArray("/Decode", null);
				bool inverted = maskDecode != null && maskDecode.Count() >= 2 && maskDecode.GetNumber(0) > maskDecode.GetNumber(1);
				double maximum = (1 << bits) - 1;
				for (int y = 0; y < height; y++)
				{
					int my = y * maskHeight / height;
					for (int x = 0; x < width; x++)
					{
						int sample = alpha[my * maskWidth + x * maskWidth / width];
						double opacity = soft != null ? sample / maximum : (sample == 0 ? 1.0 : 0.0);
						if (inverted)
						{
							opacity = 1.0 - opacity;
						}
						int at = y * width + x;
						pixels[at] = (pixels[at] & 0xFFFFFF) | ((int)Math.Round(opacity * ((pixels[at] >> 24) & 0xFF)) << 24);
					}
				}
			}
			else if (key != null && key.Count() >= 2 * components)
			{
				for (int i = 0; i < pixels.Length; i++)
				{
					bool inside = true;
					for (int k = 0; k < components && inside; k++)
					{
						int value = values[i * components + k];
						inside = value >= key.GetInteger(2 * k) && value <= key.GetInteger(2 * k + 1);
					}
					if (inside)
					{
						pixels[i] = 0;
					}
				}
			}
		}

		/// <summary>
		/// The image's samples, components per pixel of bits each; every row starts on a byte.
		/// Missing data reads as 0.
		/// </summary>
		private static int[] Samples(byte[] data, int width, int height, int components, int bits)
		{
			int[] values = new int[width * height * components];
			int rowBytes = (width * components * bits + 7) / 8;
			int perRow = width * components;
			for (int y = 0; y < height; y++)
			{
				int row = y * rowBytes;
				for (int i = 0; i < perRow; i++)
				{
					int value;
					if (bits == 8)
					{
						int at = row + i;
						value = at < data.Length ? data[at] : 0;
					}
					else
					{
						long bit = (long)row * 8 + (long)i * bits;
						value = 0;
						for (int b = 0; b < bits; b++, bit++)
						{
							int at = (int)(bit >> 3);
							value = (value << 1) | (at < data.Length ? (data[at] >> (7 - (int)(bit & 7))) & 1 : 0);
						}
					}
					values[y * perRow + i] = value;
				}
			}
			return values;
		}

		private static Bitmap ToBitmap(int[] pixels, int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < height; y++)
			{
				Marshal.Copy(pixels, y * width, new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride), width);
			}
			bitmap.UnlockBits(data);
			return bitmap;
		}
	}
}
