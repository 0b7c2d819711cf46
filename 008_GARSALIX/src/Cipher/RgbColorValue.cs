/*
 * An RGB color value held as three doubles. The default is all zero. The other constructor passes
 * red, green and blue through bne, bnf and bng rather than assigning the fields.
 */
namespace Cipher
{
	internal partial class RgbColorValue : PdfColorSpaces.ColorValue
	{
		public RgbColorValue()
		{
			red = (green = (blue = 0.0));
		}

		public RgbColorValue(double redValue, double greenValue, double blueValue)
		{
			bne(redValue);
			bnf(greenValue);
			bng(blueValue);
		}

		private double red;

		private double green;

		private double blue;
	}
}
