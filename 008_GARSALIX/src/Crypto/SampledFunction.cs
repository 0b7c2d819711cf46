/*
 * Stores the parts of a sampled function as given: per-dimension sizes, bits per sample, order,
 * encode and decode arrays, and raw sample bytes. The constructor checks neither lengths nor
 * ranges.
 */
namespace Crypto
{
	internal partial class SampledFunction : Functions.GeometryBase
	{
		public SampledFunction(int[] sizes, int bitsPerSampleValue, int orderValue, double[] encodeValues, double[] decodeValues, byte[] sampleData)
		{
			size = sizes;
			bitsPerSample = bitsPerSampleValue;
			order = orderValue;
			encode = encodeValues;
			decode = decodeValues;
			samples = sampleData;
		}

		private int[] size;

		private int bitsPerSample;

		private int order;

		private double[] encode;

		private double[] decode;

		private byte[] samples;
	}
}
