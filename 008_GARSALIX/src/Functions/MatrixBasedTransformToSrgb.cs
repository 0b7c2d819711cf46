/*
 * Prepares a matrix-based conversion to sRGB. It first checks the profile's type value, then
 * samples one curve for each of the red, green and blue channels. It then derives coefficients
 * from the profile and maxValues, and builds a companding table sized and scaled by maxValues[0].
 */
using Functions;
using System;

namespace Functions
{
	internal partial class MatrixBasedTransformToSrgb
	{
		private static readonly int BlueChannel;
		private static readonly int GreenChannel;
		private static readonly int RedChannel;
		private readonly int[] maxValues;
		private double[][] matrix;
		private readonly Compander.SrgbCompandingTable compandingTable;
		private readonly double[] coefficients;
		static MatrixBasedTransformToSrgb()
		{
			MatrixBasedTransformToSrgb.RedChannel = 0;
			MatrixBasedTransformToSrgb.GreenChannel = 1;
			MatrixBasedTransformToSrgb.BlueChannel = 2;
		}

		private readonly Profiles.CurveBase[] curves;
		internal MatrixBasedTransformToSrgb(Cipher.ColorProfile profile, int[] maxValues)
		{
			// Any profile whose type value is not 1 is rejected with an ArgumentException before
			// any field is set.
			if (profile.__n4bf5122f344554c53bde2ebb() != 1)
			{
				throw new ArgumentException("MatrixBasedTransformTosRgb: wrong Type ICCProfile supplied");
			}
			this.maxValues = maxValues;
			this.curves = new Profiles.CurveBase[3];
			for (int i = 0; i < 3; i++)
			{
				// Curve i gets maxValues[i] + 1 samples, for example 256 samples when the maximum
				// is 255.
				this.curves[i] = Profiles.CurveBase.csf(profile.cqx[i], maxValues[i] + 1);
			}
			this.coefficients = MatrixBasedTransformToSrgb.__n4bf5122f344554c53bde2ebb(profile, maxValues);
			// These are the sRGB encoding constants: a linear slope of 12.92 below 0.0031308, and
			// 1.055·x^(1/2.4) − 0.055 above it.
			this.compandingTable = new Compander.SrgbCompandingTable(maxValues[0], maxValues[0], 0.0031308, 12.92, 1.055, 0.4166666666666667, 0.055);
		}
	}
}
