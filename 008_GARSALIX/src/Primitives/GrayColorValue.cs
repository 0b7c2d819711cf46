/*
 * A gray color value holding one double. The parameterless constructor chains to the other with
 * 0.0.
 */
namespace Primitives
{
	internal partial class GrayColorValue : PdfColorSpaces.ColorValue
	{
		public GrayColorValue() : this(0.0)
		{
		}

		public GrayColorValue(double grayValue)
		{
			gray = grayValue;
		}

		private double gray;
	}
}
