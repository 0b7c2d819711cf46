using System;
using System.Drawing;

namespace Primitives
{
	internal partial class GrayColorValue
	{
		/// <summary>
		/// Gray 0 is black and 1 white; values outside [0,1] are clamped.
		/// </summary>
		public override Color ToGdiColor(double alpha)
		{
			int level = (int)Math.Round(255 * Math.Max(0.0, Math.Min(1.0, gray)));
			return Color.FromArgb((int)Math.Round(255 * alpha), level, level, level);
		}

		internal override PdfColorSpaces.ColorValue Clone()
		{
			return new GrayColorValue(gray);
		}
	}
}
