namespace PdfFonts
{
	/// <summary>
	/// How a font's codes are read when its ToUnicode map has no entry for them: the one-byte
	/// encodings through glyph names, the two-byte ones as the code itself.
	/// </summary>
	internal enum CMapEncoding
	{
		/// <summary>StandardEncoding.</summary>
		const_0 = 0,
		/// <summary>WinAnsiEncoding.</summary>
		const_1 = 1,
		/// <summary>MacRomanEncoding.</summary>
		const_2 = 2,
		/// <summary>PDFDocEncoding.</summary>
		const_3 = 3,
		/// <summary>MacExpertEncoding.</summary>
		const_4 = 4,
		/// <summary>The font's built-in encoding of a symbolic font: no glyph names.</summary>
		const_5 = 5,
		/// <summary>Identity-H.</summary>
		const_6 = 6,
		/// <summary>Another predefined CJK CMap, whose codes are not Unicode.</summary>
		const_7 = 7,
		/// <summary>Identity-V.</summary>
		const_8 = 8,
		/// <summary>A UCS-2 CMap, horizontal (UniGB-UCS2-H and the like).</summary>
		const_10 = 10,
		/// <summary>A UCS-2 CMap, vertical.</summary>
		const_11 = 11,
		/// <summary>A UTF-16 CMap (UniGB-UTF16-H and the like).</summary>
		const_14 = 14
	}
}
