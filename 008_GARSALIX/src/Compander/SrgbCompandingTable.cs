/*
 * Builds a table of size + 1 integers that sample a piecewise curve over x = i / size. Up to the
 * threshold the curve is linear; above it, each entry is factor·x^exponent − offset. Both parts
 * are scaled by scale, rounded, and then shifted down by (scale + 1) / 2.
 */
using System;
using ColorSpaces;

namespace Compander
{
	internal class SrgbCompandingTable : ColorSpaces.LookupTableBase
	{
		protected internal SrgbCompandingTable(int size, int scale, double threshold, double linearSlope, double factor, double exponent, double offset) : base(size + 1, scale)
		{
			double step = 1.0 / checked((double)size);
			// With size = 255, scale = 255 and threshold 0.0031308, linearEnd is floor(0.798) = 0,
			// so only entry 0 is linear: 0 − 128 = −128. Entry 255 becomes floor(269.025 − 14.025
			// + 0.5) − 128 = 127.
			int linearEnd = (int)Math.Floor(threshold * checked((double)size));
			linearSlope *= checked((double)scale);
			int center = (scale + 1) / 2;
			for (int i = 0; i <= linearEnd; i++)
			{
				this.Entries[i] = (int)(Math.Floor(linearSlope * ((double)i * step) + 0.5) - checked((double)center));
			}
			factor *= checked((double)scale);
			offset *= checked((double)scale);
			for (int j = linearEnd + 1; j <= size; j++)
			{
				this.Entries[j] = (int)(Math.Floor(factor * Math.Pow((double)j * step, exponent) - offset + 0.5) - checked((double)center));
			}
		}
	}
}
