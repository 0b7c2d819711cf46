using System;

namespace ErrorTypes
{
	internal partial class InterpolatedFunction
	{
		/// <summary>
		/// y = C0 + x^N * (C1 - C0) for each output.
		/// </summary>
		protected override double[] Compute(double[] input)
		{
			double t = Math.Pow(input[0], exponent);
			double[] output = new double[c0.Length];
			for (int j = 0; j < output.Length; j++)
			{
				double end = j < c1.Length ? c1[j] : c0[j];
				output[j] = c0[j] + t * (end - c0[j]);
			}
			return output;
		}
	}
}
