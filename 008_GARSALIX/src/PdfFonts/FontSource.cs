namespace PdfFonts
{
	/// <summary>
	/// Where the program that draws a font comes from.
	/// </summary>
	internal enum FontSource
	{
		Standard,
		Embedded,
		System
	}
}
