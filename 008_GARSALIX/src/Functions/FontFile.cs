namespace Functions
{
	/// <summary>
	/// A font program embedded in the PDF. Its glyphs are not rasterised: the font is drawn with
	/// the nearest system font, so no font keeps one.
	/// </summary>
	internal class FontFile
	{
	}
}
