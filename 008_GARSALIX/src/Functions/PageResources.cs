using GARSALIX.Components.PDFEngine.PDFObjects;

namespace Functions
{
	/// <summary>
	/// The resources a Type 3 font's glyph procedures use: the font's own /Resources.
	/// </summary>
	internal class PageResources
	{
		internal PageResources(PdfDictionary dictionary)
		{
			Dictionary = dictionary;
		}

		internal PdfDictionary Dictionary { get; private set; }
	}
}
