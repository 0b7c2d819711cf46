using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using GARSALIX.Components.PDFEngine.PDFObjects;
using PdfFonts;
using PdfStreamFilters;

namespace Functions
{
	/// <summary>
	/// A PDF font as the text operators use it: how its codes are read, what Unicode text each
	/// code stands for (ToUnicode, else the encoding's glyph names), each code's width, and the
	/// system font that draws the glyphs. Type 3 glyphs are content streams of their own.
	/// </summary>
	internal partial class PageRenderState
	{
		private static readonly Dictionary<string, FontFamily> families = new Dictionary<string, FontFamily>();

		private static readonly List<PrivateFontCollection> substitutes = new List<PrivateFontCollection>();

		private static Graphics measure;

		private string subtype;

		private CMap toUnicode;

		private CMapEncoding encodingKind;

		private int codeLength;

		private Hashtable cidWidths;

		private double defaultWidth;

		private double missingWidth;

		private FontFamily family;

		private FontStyle style;

		private Font measureFont;

		private double[] fontMatrix;

		private PdfDictionary charProcs;

		internal static PageRenderState aut(PdfDictionary font)
		{
			return aut(font, false, null);
		}

		/// <summary>
		/// Reads a font dictionary. loadFontFile loads nothing: embedded font programs are not
		/// rasterised, the nearest system font draws the glyphs. substitutions maps a PDF font name
		/// (no style suffix, e.g. "Arial") to a font file that draws it instead of the nearest
		/// system font.
		/// </summary>
		internal static PageRenderState aut(PdfDictionary font, bool loadFontFile, Dictionary<string, string> substitutions)
		{
			PageRenderState state = new PageRenderState();
			state.subtype = font.GetString("/Subtype", "/Type1");
			state.baseFont = StreamFilters.DecodeNameEscapes(font.GetString("/BaseFont", "/Helvetica")).TrimStart('/');
			state.glyphCache = new Hashtable();
			state.codeLength = 1;
			PdfDictionary descriptor = font.GetDictionary("/FontDescriptor", null);
			if (state.subtype == "/Type0")
			{
				PdfArray descendants = font.GetArray("/DescendantFonts", null);
				PdfDictionary cidFont = descendants != null && descendants.Count() > 0 ? descendants.GetDictionary(0) : null;
				state.defaultWidth = 1000.0;
				if (cidFont != null)
				{
					descriptor = cidFont.GetDictionary("/FontDescriptor", null);
					state.defaultWidth = cidFont.GetNumber("/DW", 1000.0);
					state.cidWidths = CidWidths(cidFont.GetArray("/W", null));
				}
				PdfObject encoding = font["/Encoding"];
				state.encoding = encoding is PdfName ? encoding.ToString() : "";
				state.encodingKind = CidEncoding(state.encoding);
				state.codeLength = 2;
				PdfIndirectObject embeddedMap = encoding as PdfIndirectObject;
				if (embeddedMap != null)
				{
					CodeRange[] ranges = ReadMap(embeddedMap).GetCodeRanges();
					state.codeLength = ranges.Length > 0 ? ranges[0].GetCodeLength() : 2;
				}
				state.glyphNames = new string[0];
			}
			else
			{
				state.ReadSimpleEncoding(font, descriptor);
			}
			if (state.subtype == "/Type3")
			{
				PdfArray matrix = font.GetArray("/FontMatrix", null);
				state.fontMatrix = matrix != null && matrix.Count() == 6 ? matrix.ToDoubleArray() : new double[] { 0.001, 0.0, 0.0, 0.001, 0.0, 0.0 };
				state.charProcs = font.GetDictionary("/CharProcs", null);
				PdfDictionary glyphResources = font.GetDictionary("/Resources", null);
				state.resources = glyphResources != null ? new PageResources(glyphResources) : null;
			}
			state.toUnicode = ReadMap(font["/ToUnicode"] as PdfIndirectObject);
			int flags = 0;
			if (descriptor != null)
			{
				flags = descriptor.GetInt("/Flags", 0);
				state.missingWidth = descriptor.GetNumber("/MissingWidth", 0.0);
			}
			state.family = FindFamily(state.baseFont, flags, descriptor != null ? descriptor.GetNumber("/FontWeight", 400.0) : 400.0, substitutions, out state.style);
			return state;
		}

		/// <summary>
		/// A simple font's widths and its code-to-glyph-name table: the base encoding (the named
		/// one, else StandardEncoding for Type 1, WinAnsiEncoding for TrueType, none for a symbolic
		/// font) with /Differences on top.
		/// </summary>
		private void ReadSimpleEncoding(PdfDictionary font, PdfDictionary descriptor)
		{
			this.firstChar = font.GetInt("/FirstChar", 0);
			PdfArray widthArray = font.GetArray("/Widths", null);
			this.widths = widthArray != null ? widthArray.ToFloatArray() : null;
			int flags = descriptor != null ? descriptor.GetInt("/Flags", 0) : 0;
			bool symbolic = ((flags & 4) != 0 && (flags & 32) == 0) || this.baseFont == "Symbol" || this.baseFont == "ZapfDingbats";
			PdfObject encoding = font["/Encoding"];
			PdfDictionary encodingDictionary = encoding as PdfDictionary;
			if (encoding is PdfIndirectObject)
			{
				encodingDictionary = ((PdfIndirectObject)encoding).GetDictionary();
			}
			this.encoding = encodingDictionary != null ? encodingDictionary.GetString("/BaseEncoding", "") : encoding != null ? encoding.ToString() : "";
			CMapEncoding kind = symbolic ? CMapEncoding.const_5 : this.subtype == "/TrueType" ? CMapEncoding.const_1 : CMapEncoding.const_0;
			switch (this.encoding)
			{
				case "/StandardEncoding":
					kind = CMapEncoding.const_0;
					break;
				case "/WinAnsiEncoding":
					kind = CMapEncoding.const_1;
					break;
				case "/MacRomanEncoding":
					kind = CMapEncoding.const_2;
					break;
				case "/PDFDocEncoding":
					kind = CMapEncoding.const_3;
					break;
				case "/MacExpertEncoding":
					kind = CMapEncoding.const_4;
					break;
			}
			this.glyphNames = kind == CMapEncoding.const_5 ? new string[256] : GlyphNames.Names(kind);
			PdfArray differences = encodingDictionary != null ? encodingDictionary.GetArray("/Differences", null) : null;
			if (differences != null)
			{
				int code = 0;
				for (int i = 0; i < differences.Count(); i++)
				{
					PdfObject item = differences[i];
					if (item is PdfNumber)
					{
						code = (int)((PdfNumber)item).Value;
					}
					else if (item is PdfName && code >= 0 && code < 256)
					{
						this.glyphNames[code] = StreamFilters.DecodeNameEscapes(item.ToString()).TrimStart('/');
						code++;
					}
				}
				if (kind == CMapEncoding.const_5)
				{
					kind = CMapEncoding.const_0;
				}
			}
			this.encodingKind = kind;
		}

		/// <summary>
		/// A ToUnicode or encoding CMap; a missing or unreadable one gives a map with no entries.
		/// </summary>
		private static CMap ReadMap(PdfIndirectObject stream)
		{
			byte[] data = stream != null ? stream.GetDecodedBytes() : null;
			try
			{
				return CMap.Create(data ?? new byte[0]);
			}
			catch (Exception)
			{
				return CMap.Create(new byte[0]);
			}
		}

		private static CMapEncoding CidEncoding(string name)
		{
			if (name == "/Identity-H")
			{
				return CMapEncoding.const_6;
			}
			if (name == "/Identity-V")
			{
				return CMapEncoding.const_8;
			}
			if (name.EndsWith("UCS2-H", StringComparison.Ordinal))
			{
				return CMapEncoding.const_10;
			}
			if (name.EndsWith("UCS2-V", StringComparison.Ordinal))
			{
				return CMapEncoding.const_11;
			}
			if (name.IndexOf("UTF16", StringComparison.Ordinal) >= 0)
			{
				return CMapEncoding.const_14;
			}
			return CMapEncoding.const_7;
		}

		/// <summary>
		/// /W of a CIDFont: "c [w1 w2 ...]" gives consecutive CIDs from c, "first last w" one
		/// width for a range.
		/// </summary>
		private static Hashtable CidWidths(PdfArray array)
		{
			Hashtable table = new Hashtable();
			for (int i = 0; array != null && i + 1 < array.Count(); )
			{
				int first = array.GetInteger(i);
				PdfArray list = array[i + 1] as PdfArray;
				if (list != null)
				{
					for (int j = 0; j < list.Count(); j++)
					{
						table[first + j] = list.GetNumber(j);
					}
					i += 2;
				}
				else
				{
					if (i + 2 >= array.Count())
					{
						break;
					}
					int last = array.GetInteger(i + 1);
					double width = array.GetNumber(i + 2);
					for (int cid = first; cid <= last && cid - first < 65536; cid++)
					{
						table[cid] = width;
					}
					i += 3;
				}
			}
			return table;
		}

		internal int CodeLength()
		{
			return this.codeLength;
		}

		internal bool IsType3()
		{
			return this.subtype == "/Type3";
		}

		internal Matrix2 FontMatrix()
		{
			return new Matrix2(this.fontMatrix);
		}

		internal PdfDictionary GlyphResources()
		{
			return this.resources != null ? this.resources.Dictionary : null;
		}

		/// <summary>
		/// The glyph procedure that the code's glyph name selects in /CharProcs.
		/// </summary>
		internal PdfIndirectObject CharProc(int code)
		{
			string name = code < this.glyphNames.Length ? this.glyphNames[code] : null;
			if (name == null || this.charProcs == null)
			{
				return null;
			}
			return this.charProcs.GetIndirectObject("/" + name, null);
		}

		/// <summary>
		/// The text of the code at token[at] (length bytes) of a string token whose first byte is
		/// the lexer's marker. A one-byte code with no known text is drawn as the character of its
		/// glyph name, or, for a symbolic font, of the code itself.
		/// </summary>
		internal string Text(byte[] token, int at, int length)
		{
			byte[] data = new byte[length + 1];
			data[0] = token[0];
			Array.Copy(token, at, data, 1, length);
			int extra;
			string text = this.toUnicode.DecodeText(data, this.encodingKind, this.glyphNames, out extra);
			if (text.Length == 0 && length == 1)
			{
				int code = token[at];
				string name = code < this.glyphNames.Length ? this.glyphNames[code] : null;
				int value = name != null ? GlyphNameDecoder.GetCharForGlyphName(name) : 0;
				if (value > 0)
				{
					text = ((char)value).ToString();
				}
				else if (this.encodingKind == CMapEncoding.const_5)
				{
					text = ((char)code).ToString();
				}
			}
			return text;
		}

		/// <summary>
		/// The code's advance in thousandths of the font size: /W or /DW for a composite font,
		/// /Widths (through the font matrix for Type 3) for a simple one, else /MissingWidth, else
		/// the width of its text in the system font.
		/// </summary>
		internal double Width(int code, string text)
		{
			if (this.subtype == "/Type0")
			{
				object width = this.cidWidths != null ? this.cidWidths[code] : null;
				return width != null ? (double)width : this.defaultWidth;
			}
			if (this.widths != null && code >= this.firstChar && code - this.firstChar < this.widths.Length)
			{
				double width = this.widths[code - this.firstChar];
				return this.fontMatrix != null ? width * this.fontMatrix[0] * 1000.0 : width;
			}
			if (this.fontMatrix != null)
			{
				return 0.0;
			}
			if (this.widths != null && this.missingWidth > 0.0)
			{
				return this.missingWidth;
			}
			return this.MeasuredWidth(text);
		}

		private double MeasuredWidth(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return 0.0;
			}
			object cached = this.glyphCache["w:" + text];
			if (cached != null)
			{
				return (double)cached;
			}
			double width;
			lock (families)
			{
				if (measure == null)
				{
					measure = Graphics.FromImage(new Bitmap(1, 1));
					measure.PageUnit = GraphicsUnit.Pixel;
				}
				if (this.measureFont == null)
				{
					this.measureFont = new Font(this.family, 1000f, this.style, GraphicsUnit.Pixel);
				}
				StringFormat format = (StringFormat)StringFormat.GenericTypographic.Clone();
				format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				width = measure.MeasureString(text, this.measureFont, PointF.Empty, format).Width;
				format.Dispose();
			}
			this.glyphCache["w:" + text] = width;
			return width;
		}

		/// <summary>
		/// The outline of the text in the system font, 1000 units to the em, baseline on y = 0 and
		/// y upwards as in PDF text space, at most width wide for a simple font; null when there is
		/// nothing to draw. The caller owns it.
		/// </summary>
		internal GraphicsPath GlyphPath(string text, double width)
		{
			GraphicsPath path = this.GlyphPath(text);
			double natural = path != null && width > 0.0 && this.subtype != "/Type0" ? this.MeasuredWidth(text) : 0.0;
			// A system font wider than the PDF's glyph is narrowed to the PDF's width, so that its
			// glyphs do not run into each other.
			if (natural > width * 1.05)
			{
				Matrix narrow = new Matrix((float)(width / natural), 0f, 0f, 1f, 0f, 0f);
				path.Transform(narrow);
				narrow.Dispose();
			}
			return path;
		}

		private GraphicsPath GlyphPath(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
			{
				return null;
			}
			GraphicsPath cached = this.glyphCache["p:" + text] as GraphicsPath;
			if (cached == null)
			{
				cached = new GraphicsPath(FillMode.Winding);
				float ascent = 1000f * this.family.GetCellAscent(this.style) / this.family.GetEmHeight(this.style);
				cached.AddString(text, this.family, (int)this.style, 1000f, new PointF(0f, -ascent), StringFormat.GenericTypographic);
				Matrix flip = new Matrix(1f, 0f, 0f, -1f, 0f, 0f);
				cached.Transform(flip);
				flip.Dispose();
				this.glyphCache["p:" + text] = cached;
			}
			return (GraphicsPath)cached.Clone();
		}

		/// <summary>
		/// The system font for a PDF font name: a standard 14 font or its alias by the table, a
		/// substitute file, the installed family of that name, or else a sans, serif or fixed
		/// family as the descriptor's flags say. Bold and italic come from the name, the weight
		/// and the flags.
		/// </summary>
		private static FontFamily FindFamily(string baseFont, int flags, double weight, Dictionary<string, string> substitutions, out FontStyle fontStyle)
		{
			string name = baseFont;
			if (name.Length > 7 && name[6] == '+')
			{
				name = name.Substring(7);
			}
			int standard = -1;
			for (int i = 0; i < GlyphNames.string_5.Length && standard < 0; i++)
			{
				if (("*" + GlyphNames.string_5[i]).IndexOf("*" + name + "*", StringComparison.Ordinal) >= 0)
				{
					standard = i;
				}
			}
			FontFamily found = null;
			if (standard >= 0)
			{
				found = Family(GlyphNames.Families[standard < 12 ? standard / 4 : standard - 9], false);
				fontStyle = standard < 12 ? (FontStyle)(standard % 4 == 0 ? 0 : standard % 4 == 1 ? 1 : standard % 4 == 2 ? 2 : 3) : FontStyle.Regular;
			}
			else
			{
				string lower = name.ToLowerInvariant();
				bool bold = lower.Contains("bold") || lower.Contains("black") || lower.Contains("heavy") || lower.Contains("demi") || weight >= 600.0 || (flags & 0x40000) != 0;
				bool italic = lower.Contains("italic") || lower.Contains("oblique") || (flags & 64) != 0;
				fontStyle = (bold ? FontStyle.Bold : FontStyle.Regular) | (italic ? FontStyle.Italic : FontStyle.Regular);
				string familyName = name.Split(',', '-')[0];
				// "ArialMT", "TimesNewRomanPSMT", "NimbusRomanRegular": the family is what comes
				// before such endings.
				bool cut = true;
				while (cut)
				{
					cut = false;
					foreach (string suffix in new string[] { "PSMT", "PS", "MT", "Regular", "Bold", "Italic", "Oblique" })
					{
						if (familyName.Length > suffix.Length && familyName.EndsWith(suffix, StringComparison.Ordinal))
						{
							familyName = familyName.Substring(0, familyName.Length - suffix.Length);
							cut = true;
						}
					}
				}
				string file;
				if (substitutions != null && substitutions.TryGetValue(familyName, out file) && File.Exists(file))
				{
					found = Substitute(file);
				}
				if (found == null)
				{
					found = Family(familyName, true) ?? Family(Spaced(familyName), true);
				}
				if (found == null)
				{
					bool fixedPitch = (flags & 1) != 0 || lower.Contains("mono") || lower.Contains("courier");
					bool serif = (flags & 2) != 0 || lower.Contains("serif") && !lower.Contains("sans") || lower.Contains("roman") || lower.Contains("times") || lower.Contains("song") || lower.Contains("ming");
					found = Family(fixedPitch ? "Courier New" : serif ? "Times New Roman" : "Arial", false);
				}
			}
			if (!found.IsStyleAvailable(fontStyle))
			{
				fontStyle = found.IsStyleAvailable(fontStyle & FontStyle.Bold) ? fontStyle & FontStyle.Bold : FontStyle.Regular;
			}
			return found;
		}

		/// <summary>
		/// An installed family, remembered by name. exact asks for that very family: a font
		/// library that hands back a look-alike of another name counts as not found.
		/// </summary>
		private static FontFamily Family(string name, bool exact)
		{
			lock (families)
			{
				FontFamily family;
				if (!families.TryGetValue(name, out family))
				{
					try
					{
						family = new FontFamily(name);
					}
					catch (ArgumentException)
					{
						family = null;
					}
					families[name] = family;
				}
				if (family != null && exact && string.Compare(family.Name.Replace(" ", ""), name.Replace(" ", ""), StringComparison.OrdinalIgnoreCase) != 0)
				{
					return null;
				}
				return family ?? (exact ? null : FontFamily.GenericSansSerif);
			}
		}

		private static FontFamily Substitute(string file)
		{
			lock (families)
			{
				FontFamily family;
				if (!families.TryGetValue("file:" + file, out family))
				{
					PrivateFontCollection collection = new PrivateFontCollection();
					collection.AddFontFile(file);
					substitutes.Add(collection);
					family = collection.Families.Length > 0 ? collection.Families[0] : null;
					families["file:" + file] = family;
				}
				return family;
			}
		}

		/// <summary>
		/// "TimesNewRoman" as "Times New Roman".
		/// </summary>
		private static string Spaced(string name)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && char.IsUpper(name[i]) && char.IsLower(name[i - 1]))
				{
					builder.Append(' ');
				}
				builder.Append(name[i]);
			}
			return builder.ToString();
		}
	}
}
