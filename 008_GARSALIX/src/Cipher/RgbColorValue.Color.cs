/*
 * Holds red, green and blue doubles with read-only properties and private setters. ToGdiColor
 * clamps each channel and alpha to [0,1] and scales them to 0–255 bytes, and Clone copies the
 * three values.
 */
using System;
using System.Drawing;

namespace Cipher
{
	internal partial class RgbColorValue
	{
		public double R
		{
			get
			{
				return red;
			}
		}

		public double G
		{
			get
			{
				return green;
			}
		}

		public double B
		{
			get
			{
				return blue;
			}
		}

		private void bne(double value)
		{
			red = value;
		}

		private void bnf(double value)
		{
			green = value;
		}

		private void bng(double value)
		{
			blue = value;
		}

		/// <summary>
		/// Components in [0,1] become bytes; values outside are clamped.
		/// </summary>
		public override Color ToGdiColor(double alpha)
		{
			return Color.FromArgb(ToByte(alpha), ToByte(red), ToByte(green), ToByte(blue));
		}

		internal override PdfColorSpaces.ColorValue Clone()
		{
			return new RgbColorValue(red, green, blue);
		}

		private static int ToByte(double value)
		{
			// For example, 0.5 gives 127.5, which Math.Round rounds to even as 128. A value of 1.2
			// gives 255, and -0.3 gives 0.
			return (int)Math.Round(255 * Math.Max(0.0, Math.Min(1.0, value)));
		}
	}
}
