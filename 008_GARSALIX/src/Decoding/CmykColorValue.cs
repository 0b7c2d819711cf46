/*
 * A CMYK color value. The default constructor gives cyan, magenta and yellow 0 with black 1. The
 * other constructor stores its four values unchanged, with no clamping.
 */
namespace Decoding
{
	internal class CmykColorValue : DeviceSpaces.ColorValueBase
	{
		public CmykColorValue()
		{
			cyan = (magenta = (yellow = 0.0));
			black = 1.0;
		}

		public CmykColorValue(double cyanValue, double magentaValue, double yellowValue, double blackValue)
		{
			cyan = cyanValue;
			magenta = magentaValue;
			yellow = yellowValue;
			black = blackValue;
		}

		private double cyan;

		private double magenta;

		private double yellow;

		private double black;
	}
}
