using System;

namespace Crypto
{
	internal partial class SampledFunction
	{
		/// <summary>
		/// Each input is encoded into the sample grid, and the outputs are interpolated linearly
		/// between the neighbouring samples of every input dimension, then decoded.
		/// </summary>
		protected override double[] Compute(double[] input)
		{
			int m = size.Length;
			int n = decode != null ? decode.Length / 2 : 1;
			int[] low = new int[m];
			double[] fraction = new double[m];
			for (int i = 0; i < m; i++)
			{
				double e = Interpolate(input[i], DomainAt(2 * i), DomainAt(2 * i + 1), encode[2 * i], encode[2 * i + 1]);
				e = Clip(e, 0.0, size[i] - 1);
				low[i] = Math.Min((int)Math.Floor(e), Math.Max(0, size[i] - 2));
				fraction[i] = e - low[i];
			}
			double[] output = new double[n];
			double maximum = Math.Pow(2.0, bitsPerSample) - 1.0;
			for (int corner = 0; corner < (1 << m); corner++)
			{
				double weight = 1.0;
				int index = 0;
				int stride = 1;
				for (int i = 0; i < m; i++)
				{
					bool high = (corner & (1 << i)) != 0;
					weight *= high ? fraction[i] : 1.0 - fraction[i];
					index += Math.Min(low[i] + (high ? 1 : 0), size[i] - 1) * stride;
					stride *= size[i];
				}
				if (weight == 0.0)
				{
					continue;
				}
				for (int j = 0; j < n; j++)
				{
					output[j] += weight * Sample(index * n + j);
				}
			}
			for (int j = 0; j < n; j++)
			{
				output[j] = decode != null ? Interpolate(output[j], 0.0, maximum, decode[2 * j], decode[2 * j + 1]) : output[j] / maximum;
			}
			return output;
		}

		/// <summary>
		/// The sample at a position counted in samples, read big-endian from bitsPerSample bits.
		/// </summary>
		private double Sample(int position)
		{
			long bit = (long)position * bitsPerSample;
			long value = 0;
			for (int i = 0; i < bitsPerSample; i++, bit++)
			{
				int at = (int)(bit >> 3);
				int b = at < samples.Length ? (samples[at] >> (7 - (int)(bit & 7))) & 1 : 0;
				value = (value << 1) | (uint)b;
			}
			return value;
		}
	}
}
