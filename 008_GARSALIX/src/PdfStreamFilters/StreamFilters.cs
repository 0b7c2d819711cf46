/*
 * Static helpers for reading and writing PDF stream data. ApplyFilters takes a filter-name string
 * and runs the matching decoders in the order given, each decoder's output feeding the next:
 * ASCII85, ASCIIHex, run-length, Flate, JPEG through System.Drawing, and LZW through a
 * FilterChain. ApplyPredictor is a separate step that undoes TIFF or PNG row prediction on already
 * inflated bytes. CompressWithHandler deflates data and then passes it to an optional
 * PdfEncryptor. The class keeps no state, so its methods can be called in any order.
 */
namespace PdfStreamFilters
{
	internal class StreamFilters
	{
		/// <summary>
		/// Walks the path with no attribute filter, so each segment takes the first child with that
		/// name.
		/// </summary>
		internal static System.Xml.XmlNode FindXmlNode(System.Xml.XmlNode root, string path)
		{
			return FindXmlNodeByAttribute(root, path, null, null);
		}

		/// <summary>
		/// Walks down from root one path segment at a time and returns the matching node, or null
		/// if any segment has no match.
		/// </summary>
		internal static System.Xml.XmlNode FindXmlNodeByAttribute(System.Xml.XmlNode root, string path, string attributeName, string attributeValue)
		{
			System.Xml.XmlNode result = null;
			// Both slash kinds separate segments and empty entries are dropped, so "/a//b/" means
			// a then b; a path with no segments returns null.
			string[] parts = path.Split(new char[] { '\\', '/' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length > 0)
			{
				result = root;
				for (int i = 0; i < parts.Length; i++)
				{
					bool found = false;
					foreach (System.Xml.XmlNode child in result.ChildNodes)
					{
						if (child.Name == parts[i])
						{
							// The attribute test applies only to the last segment; a middle
							// segment always takes the first child with that name, even when a
							// later sibling would lead to a match.
							if (attributeName == null || i != parts.Length - 1)
							{
								result = child;
								found = true;
								break;
							}
							// For example, path "a/b" with attribute "id" and value "x" takes the
							// first child named a, then the first child under it named b whose id
							// is exactly "x".
							if (child.Attributes[attributeName] != null && child.Attributes[attributeName].Value == attributeValue)
							{
								result = child;
								found = true;
								break;
							}
						}
					}
					if (!found)
					{
						result = null;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Encoding.ASCII writes '?' for every character above U+007F, so callers should pass only
		/// ASCII text.
		/// </summary>
		internal static void WriteAscii(System.IO.Stream stream, string text)
		{
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes(text);
			stream.Write(bytes, 0, bytes.Length);
		}

		public static bool HasWideChars(string text)
		{
			for (int i = 0; i < text.Length; i++)
			{
				// True as soon as one character is above U+00FF, meaning it cannot be held in one
				// byte.
				if (text[i] > 'ÿ')
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Builds a PDF name with #XX escapes, using only the low byte of each character.
		/// </summary>
		public static string EncodeNameEscapes(string name)
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				// The '#' itself and any byte above 0x7F are escaped, so "a#b" becomes "a#23b";
				// whitespace and delimiter bytes are escaped as ByteIntReader classifies them.
				if (Pdf.Core.ByteIntReader.IsWhitespace((byte)name[i]) || Pdf.Core.ByteIntReader.IsDelimiter((byte)name[i]) || (byte)name[i] > '\u007f' || name[i] == '#')
				{
					stringBuilder.AppendFormat("#{0:X2}", (byte)name[i]);
				}
				else
				{
					stringBuilder.Append(name[i]);
				}
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Reverses EncodeNameEscapes by turning each "#XX" into the character with that hex code;
		/// null gives an empty string.
		/// </summary>
		public static string DecodeNameEscapes(string name)
		{
			if (name == null)
			{
				return "";
			}
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (name[i] == '#')
				{
					// A '#' within the last two characters makes Substring throw
					// ArgumentOutOfRangeException.
					string hex = name.Substring(i + 1, 2);
					int value = -1;
					// If the two characters are not hex, such as "#G1", the '#' is kept as is and
					// the next characters are read normally.
					if (int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out value))
					{
						stringBuilder.Append((char)value);
						i += 2;
					}
					else
					{
						stringBuilder.Append(name[i]);
					}
				}
				else
				{
					stringBuilder.Append(name[i]);
				}
			}
			return stringBuilder.ToString();
		}

		internal static bool IsNullOrEmpty(string text)
		{
			return text == null || text.Length == 0;
		}

		/// <summary>
		/// Reads count bytes as an unsigned big-endian number, so bytes 01 02 with count 2 give
		/// 258. With count 4 and a first byte of 0x80 or more, the int wraps to a negative value.
		/// </summary>
		internal static int ReadBigEndianInt(byte[] data, int offset, int count)
		{
			int value = 0;
			int factor = 1;
			for (int i = count - 1; i >= 0; i--)
			{
				value += data[offset + i] * factor;
				factor *= 256;
			}
			return value;
		}

		/// <summary>
		/// Same as ReadBigEndianInt with a long accumulator, so up to eight bytes fit.
		/// </summary>
		internal static long ReadBigEndianLong(byte[] data, int offset, int count)
		{
			long value = 0L;
			long factor = 1L;
			for (int i = count - 1; i >= 0; i--)
			{
				value += data[offset + i] * factor;
				factor *= 256L;
			}
			return value;
		}

		/// <summary>
		/// Writes the top count bytes of the low 32 bits, most significant first. For 0x11223344
		/// with count 2 this writes 11 22. A count outside 1 to 4 writes nothing.
		/// </summary>
		internal static void WriteBigEndianBytes(System.IO.MemoryStream stream, long value, int count)
		{
			switch (count)
			{
				case 1:
					stream.WriteByte((byte)(value >> 24));
					return;
				case 2:
					stream.WriteByte((byte)(value >> 24));
					stream.WriteByte((byte)(value >> 16));
					return;
				case 3:
					stream.WriteByte((byte)(value >> 24));
					stream.WriteByte((byte)(value >> 16));
					stream.WriteByte((byte)(value >> 8));
					return;
				case 4:
					stream.WriteByte((byte)(value >> 24));
					stream.WriteByte((byte)(value >> 16));
					stream.WriteByte((byte)(value >> 8));
					stream.WriteByte((byte)value);
					return;
				default:
					return;
			}
		}

		/// <summary>
		/// Decodes ASCII85. Every five digits build a base-85 number that becomes four bytes, and a
		/// shorter last group ending at '~' gives one byte fewer than its digit count.
		/// </summary>
		internal static byte[] Ascii85Decode(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			// Place values 85^4 down to 85^0 for the five digits of a group.
			long[] powers = new long[]
			{
				52200625L,
				614125L,
				7225L,
				85L,
				1L
			};
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			long tuple = 0L;
			int count = 0;
			for (int i = 0; i < data.Length; i++)
			{
				int c = (int)data[i];
				// These bytes count as whitespace and are skipped without affecting the group
				// position.
				if (c == 0 || c == 8 || c == 9 || c == 10 || c == 12 || c == 13 || c == 32 || c == 177)
				{
					continue;
				}
				if (c == 126)
				{
					// For a partial group, one is added at the place of the last digit read and
					// count - 1 bytes are written. Two digits before '~' therefore give one byte.
					if (count > 0)
					{
						count--;
						tuple += powers[count];
						WriteBigEndianBytes(output, tuple, count);
					}
					break;
				}
				// 'z' stands for four zero bytes and is allowed only at the start of a group.
				if (c == 122)
				{
					if (count != 0)
					{
						throw new Pdf.Core.StreamFilterException("z inside ASCII85 5bytes packet");
					}
					WriteBigEndianBytes(output, 0L, 4);
					continue;
				}
				// Digits must lie from '!' to 'u'; each is stored as its value minus 33.
				if (c < 33 || c > 117)
				{
					string message = string.Format("Bad character in ASCII85 stream: {0:c}", c);
					throw new Pdf.Core.StreamFilterException(message);
				}
				tuple += (c - 33) * powers[count++];
				if (count == 5)
				{
					WriteBigEndianBytes(output, tuple, 4);
					count = 0;
					tuple = 0L;
				}
			}
			return output.ToArray();
		}

		internal static byte[] RunLengthDecode(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			for (int i = 0; i < data.Length; i++)
			{
				// A length byte below 128 is followed by a literal run of length + 1 bytes. The
				// run is copied only if it fits completely, but i still jumps past it.
				int length = (int)data[i];
				if (length < 128)
				{
					if (i + 1 + length + 1 <= data.Length)
					{
						output.Write(data, i + 1, length + 1);
					}
					i = i + length + 1;
				}
				else
				{
					// 128 marks the end of data. A byte above 128 repeats the following byte 257 -
					// length times, so 0xFE 'x' gives "xxx".
					if (length <= 128 || i + 1 >= data.Length)
					{
						break;
					}
					byte value = data[i + 1];
					for (int j = 0; j < 257 - length; j++)
					{
						output.WriteByte(value);
					}
					i++;
				}
			}
			return output.ToArray();
		}

		/// <summary>
		/// Decodes ASCIIHex. Any byte that is not a hex digit, including whitespace and '&gt;', is
		/// skipped, and each pair of digits becomes one byte.
		/// </summary>
		internal static byte[] AsciiHexDecode(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			int pos = 0;
			while (pos < data.Length)
			{
				int high;
				// Advances pos until a hex digit is read or the data ends, leaving high at -1 when
				// none is left.
				for (high = -1; high == -1; high = StreamFilters.HexDigitValue(data[pos++]))
				{
					if (pos >= data.Length)
					{
						break;
					}
				}
				int low;
				for (low = -1; low == -1; low = StreamFilters.HexDigitValue(data[pos++]))
				{
					if (pos >= data.Length)
					{
						break;
					}
				}
				// With no high digit, the loop ends without writing, so trailing non-hex bytes add
				// nothing.
				if (high != -1)
				{
					// An odd last digit is read as if followed by 0.
					byte value = (byte)(high * 16 + ((low != -1) ? low : 0));
					output.WriteByte(value);
				}
			}
			byte[] result = output.ToArray();
			output.Dispose();
			return result;
		}

		/// <summary>
		/// Returns 0 to 15 for '0'-'9', 'A'-'F' or 'a'-'f', and -1 for any other byte; callers use
		/// -1 to skip that byte.
		/// </summary>
		private static int HexDigitValue(byte digit)
		{
			int result = -1;
			if (digit >= 48 && digit <= 57)
			{
				result = (int)(digit - 48);
			}
			else
			{
				if (digit >= 65 && digit <= 70)
				{
					result = (int)(digit - 65 + 10);
				}
				else
				{
					if (digit >= 97 && digit <= 102)
					{
						result = (int)(digit - 97 + 10);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Inflates Flate data with SharpZipLib and returns the inflated bytes.
		/// </summary>
		internal static byte[] FlateDecode(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			System.IO.MemoryStream output = new System.IO.MemoryStream();
			try
			{
				// A zlib header, when present, is skipped and the rest read as raw deflate, so a missing Adler-32 is no error.
				int headerLength = (data.Length > 1 && (data[0] & 0x0F) == 8 && ((data[0] << 8) + data[1]) % 31 == 0) ? 2 : 0;
				// Inflater(true) expects raw deflate with no zlib header, which is why the header
				// was stripped above.
				ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream stream = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.InflaterInputStream(new System.IO.MemoryStream(data, headerLength, data.Length - headerLength), new ICSharpCode.SharpZipLib.Zip.Compression.Inflater(true));
				// Reads in 16 KB chunks until Read returns zero or less.
				int count = 16384;
				byte[] buffer = new byte[16384];
				while (true)
				{
					count = stream.Read(buffer, 0, count);
					if (count <= 0)
					{
						break;
					}
					output.Write(buffer, 0, count);
				}
				stream.Close();
			}
			catch
			{
			}
			// An exception during inflation is swallowed, so the result holds whatever was
			// inflated before the failure, possibly nothing.
			byte[] result = output.ToArray();
			output.Dispose();
			return result;
		}

		/// <summary>
		/// Hands the bytes to a FilterChain built from the stream dictionary and returns what its
		/// Decode writes; ApplyFilters passes an empty dictionary here for LZW.
		/// </summary>
		internal static byte[] ApplyDictionaryFilters(byte[] data, GARSALIX.Components.PDFEngine.PDFObjects.PdfDictionary dictionary)
		{
			if (data == null)
			{
				return null;
			}
			System.IO.MemoryStream input = new System.IO.MemoryStream(data);
			Compression.Lzw.FilterChain filterChain = new Compression.Lzw.FilterChain(dictionary);
			System.IO.MemoryStream memoryStream = filterChain.Decode(input);
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Decodes a JPEG through System.Drawing into packed rows of one gray byte or three RGB
		/// bytes per pixel, with no row padding.
		/// </summary>
		internal static byte[] JpegDecode(byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			int bytesPerPixel = 3;
			int width = 0;
			int height = 0;
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data);
			System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(memoryStream);
			System.Drawing.Rectangle rectangle = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
			width = rectangle.Width;
			height = rectangle.Height;
			// Locking as 24bpp makes each pixel three bytes, whatever the source format.
			System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(rectangle, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			int stride = bitmapData.Stride;
			// Stride may be larger than width * 3, because GDI+ pads rows to a multiple of four
			// bytes; for width 5 the stride is 16, not 15.
			byte[] pixels = new byte[stride * rectangle.Height];
			System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, pixels, 0, pixels.Length);
			bitmap.UnlockBits(bitmapData);
			bitmap.Dispose();
			memoryStream.Dispose();
			// A one-component (gray) JPEG gives one byte a pixel; any other gives R, G, B, which
			// GDI+ stores as B, G, R.
			int declared = JpegComponents(data);
			int components = declared == 1 ? 1 : 3;
			// libgdiplus (Mono) converts a CMYK JPEG to B, G, R already, the reverse of its other
			// formats.
			bool swapped = declared == 4 && System.Type.GetType("Mono.Runtime") != null;
			byte[] result = new byte[width * height * components];
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					for (int k = 0; k < components; k++)
					{
						// Without swapping, k = 0 takes pixel byte 2, so B, G, R becomes R, G, B;
						// a gray result takes pixel byte 0.
						result[(i * width + j) * components + k] = pixels[i * stride + bytesPerPixel * j + (components == 1 ? 0 : swapped ? k : 2 - k)];
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The number of components in the JPEG's start-of-frame segment, 3 when none is found.
		/// </summary>
		internal static int JpegComponents(byte[] data)
		{
			// Starts after the two-byte start-of-image marker and scans segment by segment.
			int position = 2;
			while (position + 9 < data.Length)
			{
				if (data[position] != 0xFF)
				{
					position++;
					continue;
				}
				byte marker = data[position + 1];
				// Start-of-frame markers lie from 0xC0 to 0xCF, except 0xC4, 0xC8 and 0xCC. The
				// component count sits nine bytes after the 0xFF: marker, two length bytes,
				// precision, two height bytes, two width bytes.
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					return data[position + 9];
				}
				// Fill bytes (0xFF) and the markers 0x01 and 0xD0 to 0xD9 have no length field, so
				// only they are stepped over.
				if (marker == 0xFF || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD9))
				{
					position += marker == 0xFF ? 1 : 2;
					continue;
				}
				// Any other segment is skipped by its two-byte big-endian length, which counts the
				// length field itself.
				position += 2 + (data[position + 2] << 8) + data[position + 3];
			}
			return 3;
		}

		internal static byte[] ApplyFilters(byte[] data, string filters)
		{
			if (data == null)
			{
				return null;
			}
			// Splitting on space, brackets and slash means both "/FlateDecode" and "[/AHx /Fl]"
			// work. Empty pieces match no filter and are ignored.
			string[] names = filters.Split(new char[]
			{
				' ',
				'[',
				']',
				'/'
			});
			for (int i = 0; i < names.Length; i++)
			{
				string name = names[i];
				// Names are compared in lower case and accept both the full and the abbreviated
				// PDF forms; an unknown name leaves the data unchanged.
				string filter = name.Trim().ToLower();
				if (filter != null)
				{
					if (filter == "dctdecode" || filter == "dct")
					{
						data = StreamFilters.JpegDecode(data);
					}
					else
					{
						if (filter == "asciihexdecode" || filter == "ahx")
						{
							data = StreamFilters.AsciiHexDecode(data);
						}
						else
						{
							if (filter == "ascii85decode" || filter == "a85")
							{
								data = StreamFilters.Ascii85Decode(data);
							}
							else
							{
								if (filter == "flatedecode" || filter == "fl")
								{
									data = StreamFilters.FlateDecode(data);
								}
								else
								{
									if (filter == "runlengthdecode" || filter == "rl")
									{
										data = StreamFilters.RunLengthDecode(data);
									}
									else
									{
										if (filter == "lzwdecode" || filter == "lzw")
										{
											data = StreamFilters.ApplyDictionaryFilters(data, new GARSALIX.Components.PDFEngine.PDFObjects.PdfDictionary());
										}
									}
								}
							}
						}
					}
				}
			}
			return data;
		}

		/// <summary>
		/// Undoes stream prediction. Predictor 2 is TIFF horizontal differencing; 10 or above means
		/// PNG filtering, where each row carries its own tag byte. Any other predictor value
		/// returns data itself.
		/// </summary>
		internal static byte[] ApplyPredictor(byte[] data, int predictor, int bitsPerComponent, int rows, int columns, int colors, int reserved)
		{
			byte[] result = data;
			// TIFF predictor 2 assumes 8-bit samples and rows of columns * colors bytes. Each
			// sample is the stored delta plus the same component of the previous pixel, modulo
			// 256.
			if (predictor == 2)
			{
				result = new byte[data.Length];
				for (int i = 0; i < rows; i++)
				{
					// The first pixel of each row is copied as is; components 1 and 2 are handled
					// only when colors is at least 3, and component 3 only when it is 4.
					if (colors >= 1)
					{
						result[i * columns * colors] = data[i * columns * colors];
					}
					if (colors >= 3)
					{
						result[i * columns * colors + 1] = data[i * columns * colors + 1];
						result[i * columns * colors + 2] = data[i * columns * colors + 2];
					}
					if (colors >= 4)
					{
						result[i * columns * colors + 3] = data[i * columns * colors + 3];
					}
					for (int j = 1; j < columns; j++)
					{
						if (colors >= 1)
						{
							result[i * columns * colors + colors * j] = (byte)((int)data[i * columns * colors + colors * j] + (int)result[i * columns * colors + colors * (j - 1)] & 255);
						}
						if (colors >= 3)
						{
							result[i * columns * colors + colors * j + 1] = (byte)((int)data[i * columns * colors + colors * j + 1] + (int)result[i * columns * colors + colors * (j - 1) + 1] & 255);
							result[i * columns * colors + colors * j + 2] = (byte)((int)data[i * columns * colors + colors * j + 2] + (int)result[i * columns * colors + colors * (j - 1) + 2] & 255);
						}
						if (colors >= 4)
						{
							result[i * columns * colors + colors * j + 3] = (byte)((int)data[i * columns * colors + colors * j + 3] + (int)result[i * columns * colors + colors * (j - 1) + 3] & 255);
						}
					}
				}
			}
			if (predictor >= 10)
			{
				if (bitsPerComponent == 1)
				{
					// For 1-bit samples each row holds a tag byte plus the packed bits, rounded up
					// to whole bytes. For example, 10 columns of 1 color give rowBits 18,
					// rowStride 3 and rowLength 2.
					int rowBits = columns * colors + 8;
					int rowLength = columns * colors;
					if (colors == 1)
					{
						rowLength = (columns + 7) / 8;
					}
					int rowStride = rowBits / 8;
					if (rowStride * 8 < rowBits)
					{
						rowStride++;
					}
					int outPos = 0;
					result = new byte[rows * rowLength];
					bool rowStart = false;
					int row = -1;
					int rowPos = 0;
					for (int pos = 0; pos < data.Length; pos++)
					{
						// The byte at the start of each stride is the PNG tag; it replaces
						// predictor for that row and is not copied to the output.
						if (pos % rowStride == 0)
						{
							predictor = (int)data[pos];
							rowStart = true;
							row++;
							rowPos = 0;
							continue;
						}
						rowPos++;
						switch (predictor)
						{
							case 0:
								result[outPos] = data[pos];
								outPos++;
								break;
							case 1:
							{
								int sum = 0;
								int raw = (int)data[pos];
								// Sub filter: the left neighbour is the previous output byte,
								// except for the first byte of a row, which uses zero.
								if (!rowStart && outPos - 1 < result.Length)
								{
									sum = (int)result[outPos - 1];
								}
								else
								{
									rowStart = false;
								}
								sum += raw;
								if (outPos < result.Length)
								{
									result[outPos] = (byte)(sum & 255);
								}
								outPos++;
								break;
							}
							case 2:
							{
								int sum = 0;
								int raw = (int)data[pos];
								if (row > 0)
								{
									sum = (int)result[outPos - rowLength];
								}
								sum += raw;
								if (outPos < result.Length)
								{
									result[outPos] = (byte)(sum & 255);
								}
								outPos++;
								break;
							}
							case 3:
							{
								byte left = 0;
								byte up = 0;
								// rowPos - 1 > 0 is false only for the first data byte of the row,
								// which has no left neighbour.
								if (rowPos - 1 > 0)
								{
									left = result[outPos - 1];
								}
								if (row > 0)
								{
									up = result[outPos - rowLength];
								}
								int raw = (int)data[pos];
								int sum = raw + (int)((double)(left + up) / 2.0);
								result[outPos] = (byte)(sum & 255);
								outPos++;
								break;
							}
							case 4:
							{
								byte left = 0;
								byte up = 0;
								byte upLeft = 0;
								if (rowPos - 1 > 0)
								{
									left = result[outPos - 1];
								}
								if (row > 0)
								{
									up = result[outPos - rowLength];
								}
								if (rowPos - 1 > 0 && row > 0)
								{
									upLeft = result[outPos - rowLength - 1];
								}
								int raw = (int)data[pos];
								int sum = StreamFilters.PaethPredictor((int)left, (int)up, (int)upLeft);
								sum += raw;
								result[outPos] = (byte)(sum & 255);
								outPos++;
								break;
							}
						}
					}
				}
				if (bitsPerComponent == 4)
				{
					// For 4-bit samples the row holds half a byte per sample, rounded, plus one
					// tag byte. For example, 5 columns of 1 color give 3 + 1 = 4 bytes.
					int rowStride = (int)((double)(columns * colors) / 2.0 + 0.5) + 1;
					// The row count comes from the data length, not from rows.
					int rowCount = data.Length / rowStride;
					result = new byte[rows * columns * colors];
					int outPos = 0;
					for (int row = 0; row < rowCount; row++)
					{
						predictor = (int)data[row * rowStride];
						int column = 0;
						for (int pos = 1; pos < rowStride; pos++)
						{
							switch (predictor)
							{
								case 0:
								{
									// Tag 0 unpacks each byte into two output bytes, high nibble
									// first, stopping when columns samples of the row are written.
									byte packed = data[row * rowStride + pos];
									if (column < columns)
									{
										result[outPos] = (byte)(packed >> 4 & 15);
										outPos++;
										column++;
									}
									if (column < columns)
									{
										result[outPos] = (byte)(packed & 15);
										outPos++;
										column++;
										continue;
									}
									continue;
								}
								case 1:
								{
									if (pos < colors)
									{
										result[outPos] = data[row * rowStride + pos];
									}
									else
									{
										result[outPos] = (byte)((int)data[row * rowStride + pos] + (int)result[outPos - colors + 1]);
									}
									outPos++;
									continue;
								}
								case 2:
								{
									continue;
								}
								case 3:
								{
									continue;
								}
								case 4:
								{
									continue;
								}
							}
						}
					}
				}
				if (bitsPerComponent == 8)
				{
					// For 8-bit samples a row is columns * colors bytes plus one tag byte; 5
					// columns of 3 colors give rowLength 15 and rowStride 16.
					int rowLength = (bitsPerComponent * colors * columns + 7) / 8;
					int rowStride = rowLength + 1;
					int outRowLength = rowLength;
					result = new byte[rows * outRowLength];
					for (int row = 0; row < rows; row++)
					{
						// Output stops at the end of the data, so a short stream leaves the
						// remaining rows and columns zero.
						if (row * rowStride >= data.Length)
						{
							break;
						}
						predictor = (int)data[row * rowStride];
						for (int column = 0; column < outRowLength; column++)
						{
							if (row * rowStride + column + 1 >= data.Length)
							{
								break;
							}
							switch (predictor)
							{
								case 1:
								{
									int sum = 0;
									int raw = (int)data[row * rowStride + column + 1];
									// The left neighbour is the same component of the previous
									// pixel, colors bytes back.
									if (column >= colors)
									{
										sum = (int)result[row * outRowLength + column - colors];
									}
									sum += raw;
									byte value = (byte)(sum & 255);
									result[row * outRowLength + column] = value;
									break;
								}
								case 2:
								{
									int raw = (int)data[row * rowStride + column + 1];
									int sum = 0;
									if (row > 0)
									{
										sum = (int)result[(row - 1) * outRowLength + column];
									}
									sum += raw;
									byte value = (byte)(sum & 255);
									result[row * outRowLength + column] = value;
									break;
								}
								case 3:
								{
									// Average filter: each missing neighbour counts as zero. The
									// first pixel adds half the byte above, and row 0 uses only
									// the left byte.
									if (column < colors)
									{
										if (row > 0)
										{
											result[row * outRowLength + column] = (byte)((int)data[row * rowStride + column + 1] + (int)result[(row - 1) * outRowLength + column] / 2);
										}
										else
										{
											result[row * outRowLength + column] = data[row * rowStride + column + 1];
										}
									}
									else
									{
										if (row > 0)
										{
											result[row * outRowLength + column] = (byte)((int)data[row * rowStride + column + 1] + ((int)result[row * outRowLength + column - colors] + (int)result[(row - 1) * outRowLength + column]) / 2);
										}
										else
										{
											result[row * outRowLength + column] = (byte)((int)data[row * rowStride + column + 1] + (int)result[row * outRowLength + column - colors] / 2);
										}
									}
									break;
								}
								case 4:
								{
									byte left = 0;
									byte up = 0;
									byte upLeft = 0;
									if (column >= colors)
									{
										left = result[row * outRowLength + column - colors];
									}
									if (row > 0)
									{
										up = result[(row - 1) * outRowLength + column];
									}
									// Up-left exists only when both left and up do; the index
									// check keeps it at zero otherwise.
									if (column >= colors && row > 0)
									{
										int upLeftIndex = (row - 1) * outRowLength + column - colors;
										if (upLeftIndex >= 0)
										{
											upLeft = result[upLeftIndex];
										}
									}
									int raw = (int)data[row * rowStride + column + 1];
									int sum = StreamFilters.PaethPredictor((int)left, (int)up, (int)upLeft);
									sum += raw;
									byte value = (byte)(sum & 255);
									result[row * outRowLength + column] = value;
									break;
								}
								case 0:
								default:
									result[row * outRowLength + column] = data[row * rowStride + column + 1];
									break;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// With p = left + up - upLeft, the three distances are |p - left|, |p - up| and |p -
		/// upLeft|. The nearest neighbour wins, and ties favour left, then up.
		/// </summary>
		private static int PaethPredictor(int left, int up, int upLeft)
		{
			int distanceLeft = System.Math.Abs(up - upLeft);
			int distanceUp = System.Math.Abs(left - upLeft);
			int distanceUpLeft = System.Math.Abs(left + up - upLeft * 2);
			int result;
			if (distanceLeft <= distanceUp && distanceLeft <= distanceUpLeft)
			{
				result = left;
			}
			else
			{
				if (distanceUp <= distanceUpLeft)
				{
					result = up;
				}
				else
				{
					result = upLeft;
				}
			}
			return result;
		}

		/// <summary>
		/// Deflates data with no encryption.
		/// </summary>
		internal static byte[] Compress(byte[] data)
		{
			return CompressWithHandler(data, null, 0);
		}

		internal static byte[] CompressWithHandler(byte[] data, Pdf.Security.PdfEncryptor encryptor, int objectNumber)
		{
			if (data == null)
			{
				return null;
			}
			System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
			// SharpZipLib's default Deflater writes zlib format, with header and Adler-32.
			ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream deflateStream = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(memoryStream, new ICSharpCode.SharpZipLib.Zip.Compression.Deflater());
			deflateStream.Write(data, 0, data.Length);
			deflateStream.Flush();
			// Finish writes the last deflate block; without it the data would be cut short.
			deflateStream.Finish();
			memoryStream.Seek(0L, System.IO.SeekOrigin.Begin);
			byte[] result = memoryStream.ToArray();
			memoryStream.Close();
			// The compressed bytes go to the encryptor with generation 0.
			return StreamFilters.ApplyCryptHandler(encryptor, objectNumber, 0, result);
		}

		/// <summary>
		/// Returns data unchanged when there is no encryptor or no data; otherwise returns the
		/// encryptor's output for this object and generation.
		/// </summary>
		public static byte[] ApplyCryptHandler(Pdf.Security.PdfEncryptor encryptor, int objectNumber, int generation, byte[] data)
		{
			if (encryptor != null && data != null)
			{
				return encryptor.EncryptData(data, objectNumber, generation);
			}
			return data;
		}

		/// <summary>
		/// Does the same as ApplyCryptHandler: it encrypts, not decrypts.
		/// </summary>
		public static byte[] ApplyCryptHandlerAlt(Pdf.Security.PdfEncryptor encryptor, int objectNumber, int generation, byte[] data)
		{
			if (encryptor != null && data != null)
			{
				return encryptor.EncryptData(data, objectNumber, generation);
			}
			return data;
		}

		/// <summary>
		/// The decrypting counterpart; with no encryptor or no data it returns its input unchanged.
		/// </summary>
		public static byte[] ApplyCryptHandlerReverse(Pdf.Security.PdfEncryptor encryptor, int objectNumber, int generation, byte[] data)
		{
			if (encryptor != null && data != null)
			{
				return encryptor.DecryptData(data, objectNumber, generation);
			}
			return data;
		}
	}
}
