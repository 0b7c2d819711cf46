/*
 * Builds an ICC-based color space from its parameter array. Element 1 is a stream object whose /N
 * gives the component count (3 if absent). An explicit /Alternate name is kept; otherwise the
 * count chooses one: 1 gives /DeviceGray, 4 gives /DeviceCMYK, and 3 or any other count gives
 * /DeviceRGB.
 */
using ColorSpaces;
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace Cipher
{
	internal partial class IccColorSpace : PdfColorSpaces.ColorSpace
	{
		public IccColorSpace(string spaceName, PDFObject parameters) : base(spaceName, parameters)
		{
			PDFArray array = parameters as PDFArray;
			PDFCosObject pdfcosObject = array[1] as PDFCosObject;
			int componentCount = pdfcosObject.GetDictionary().GetInt("/N", 3);
			alternateSpace = pdfcosObject.GetDictionary().GetString("/Alternate", "");
			if (alternateSpace.Length == 0)
			{
				if (componentCount == 1)
				{
					alternateSpace = "/DeviceGray";
					return;
				}
				if (componentCount == 3)
				{
					alternateSpace = "/DeviceRGB";
					return;
				}
				// A count of 4 skips this block and falls through to the CMYK assignment.
				if (componentCount != 4)
				{
					alternateSpace = "/DeviceRGB";
					return;
				}
				alternateSpace = "/DeviceCMYK";
			}
		}

		private string alternateSpace;
	}
}
