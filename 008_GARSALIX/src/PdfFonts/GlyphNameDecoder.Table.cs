using System.Collections.Generic;

namespace PdfFonts
{
	internal partial class GlyphNameDecoder
	{
		/// <summary>
		/// The known glyph names are those of GlyphNames.
		/// </summary>
		static GlyphNameDecoder()
		{
			glyphChars = new Dictionary<string, char>();
			for (int i = 0; i < GlyphNames.string_1.Length; i++)
			{
				glyphChars[GlyphNames.string_1[i]] = (char)GlyphNames.ushort_0[i];
			}
		}
	}
}
