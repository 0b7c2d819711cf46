/*
 * Turns a glyph name into a character code by first looking it up in glyphChars and then trying
 * the uniXXXX, uXXXX and aNN forms, returning 0 when none of these yields a code.
 */
using System;
using System.Collections.Generic;

namespace PdfFonts
{
	internal partial class GlyphNameDecoder
	{
		private static Dictionary<string, char> glyphChars;

		public static int GetCharForGlyphName(string glyphName)
		{
			// Cuts the name at the first '.' or '_', so "A.sc" becomes "A".
			int num = glyphName.IndexOfAny(new char[]
			{
				'.',
				'_'
			});
			if (num != -1)
			{
				glyphName = glyphName.Substring(0, num);
			}
			char result;
			if (GlyphNameDecoder.glyphChars.TryGetValue(glyphName, out result))
			{
				return (int)result;
			}
			int result2 = 0;
			// "uni" is tested before "u" because every uni name also starts with "u", so "uni0041"
			// parses as hex 0041, which is 65. A failed parse leaves 0.
			if (glyphName.StartsWith("uni"))
			{
				int.TryParse(glyphName.Substring(3), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out result2);
			}
			else if (glyphName.StartsWith("u"))
			{
				int.TryParse(glyphName.Substring(1), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out result2);
			}
			else if (glyphName.StartsWith("a") && glyphName.Length >= 3)
			{
				int.TryParse(glyphName.Substring(1), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result2);
			}
			return result2;
		}
	}
}
