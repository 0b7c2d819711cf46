using GARSALIX.Components.PDFEngine.PDFObjects;

namespace Functions
{
	/// <summary>
	/// A font program embedded in the PDF: the descriptor key it stands under (/FontFile for
	/// Type 1, /FontFile2 for TrueType, /FontFile3 for CFF and OpenType) and its stream. Its glyphs
	/// are not rasterised; the font is drawn with the nearest system font.
	/// </summary>
	internal class FontFile
	{
		internal FontFile(string key, PdfIndirectObject stream)
		{
			Key = key;
			Stream = stream;
		}

		internal string Key { get; private set; }

		internal PdfIndirectObject Stream { get; private set; }
	}
}
