using System;
using GARSALIX.Components.PDFEngine.PDFObjects;

namespace Functions
{
	/// <summary>
	/// The PDF function kinds: each maps m inputs, clipped to the domain, to n outputs, clipped to
	/// the range when there is one.
	/// </summary>
	internal abstract partial class GeometryBase
	{
		/// <summary>
		/// Builds the function that a dictionary or stream describes (/FunctionType 0 sampled, 2
		/// exponential, 3 stitching, 4 PostScript calculator); null for anything else.
		/// </summary>
		internal static GeometryBase Create(PdfObject function)
		{
			PdfIndirectObject stream = function as PdfIndirectObject;
			// A stream's own dictionary holds the keys and a plain dictionary is used as it is.
			// Anything else gives null.
			PdfDictionary dictionary = stream != null ? stream.GetDictionary() : function as PdfDictionary;
			if (dictionary == null)
			{
				return null;
			}
			double[] domain = Numbers(dictionary, "/Domain", new double[] { 0.0, 1.0 });
			double[] range = Numbers(dictionary, "/Range", null);
			GeometryBase result = null;
			switch (dictionary.GetInt("/FunctionType", -1))
			{
				case 0:
				{
					int[] sizes = dictionary.GetArray("/Size", new PdfArray()).ToIntArray();
					// The default /Encode is [0, Size-1] for each input, e.g. Size 5 gives [0 4].
					// Only the odd slots need setting because the even ones stay 0.
					double[] encode = new double[sizes.Length * 2];
					for (int i = 0; i < sizes.Length; i++)
					{
						encode[2 * i + 1] = sizes[i] - 1;
					}
					encode = Numbers(dictionary, "/Encode", encode);
					// Without /Decode the range is used, and both may be null.
					double[] decode = Numbers(dictionary, "/Decode", range);
					result = new Crypto.SampledFunction(sizes, dictionary.GetInt("/BitsPerSample", 8), dictionary.GetInt("/Order", 1), encode, decode, stream != null ? stream.GetDecodedBytes() : new byte[0]);
					break;
				}
				case 2:
				{
					double[] c0 = Numbers(dictionary, "/C0", new double[] { 0.0 });
					double[] c1 = Numbers(dictionary, "/C1", new double[] { 1.0 });
					result = new ErrorTypes.InterpolatedFunction(c0, c1, (int)dictionary.GetNumber("/N", 1.0));
					// With no /Range each output gets an unbounded pair, so GetOutputCount gives
					// C0's length rather than 1.
					if (range == null)
					{
						range = new double[c0.Length * 2];
						for (int i = 0; i < c0.Length; i++)
						{
							range[2 * i] = double.MinValue;
							range[2 * i + 1] = double.MaxValue;
						}
					}
					break;
				}
				case 3:
				{
					PdfArray parts = dictionary.GetArray("/Functions", new PdfArray());
					GeometryBase[] functions = new GeometryBase[parts.Count()];
					for (int i = 0; i < functions.Length; i++)
					{
						functions[i] = Create(parts[i]);
					}
					result = new StitchingFunction(functions, Numbers(dictionary, "/Bounds", new double[0]), Numbers(dictionary, "/Encode", new double[functions.Length * 2]));
					// A stitching function with no /Range takes its first piece's range, which
					// sets its output count.
					if (range == null && functions.Length > 0 && functions[0] != null)
					{
						range = functions[0].range;
					}
					break;
				}
				case 4:
					result = new Encryption2.StreamFunction(stream != null ? stream.GetDecodedBytes() : new byte[0]);
					break;
			}
			if (result != null)
			{
				result.domain = domain;
				result.range = range;
			}
			return result;
		}

		internal int GetInputCount()
		{
			return this.domain.Length / 2;
		}

		internal int GetOutputCount()
		{
			return this.range == null ? 1 : this.range.Length / 2;
		}

		internal double[] Evaluate(double[] input)
		{
			double[] x = new double[this.GetInputCount()];
			for (int i = 0; i < x.Length; i++)
			{
				// A missing input counts as 0 before it is clipped.
				x[i] = Clip(i < input.Length ? input[i] : 0.0, this.domain[2 * i], this.domain[2 * i + 1]);
			}
			double[] y = this.Compute(x);
			if (this.range != null)
			{
				// Only outputs that have a full range pair are clipped.
				for (int j = 0; j < y.Length && 2 * j + 1 < this.range.Length; j++)
				{
					y[j] = Clip(y[j], this.range[2 * j], this.range[2 * j + 1]);
				}
			}
			return y;
		}

		protected abstract double[] Compute(double[] input);

		protected double DomainAt(int index)
		{
			return this.domain[index];
		}

		internal static double Clip(double value, double low, double high)
		{
			return value < low ? low : value > high ? high : value;
		}

		/// <summary>
		/// x taken from [xMin, xMax] to the same place in [yMin, yMax].
		/// </summary>
		internal static double Interpolate(double x, double xMin, double xMax, double yMin, double yMax)
		{
			// An empty source interval gives yMin instead of dividing by zero.
			if (xMax == xMin)
			{
				return yMin;
			}
			// For example, x 0.25 in [0, 1] mapped onto [10, 20] gives 12.5.
			return yMin + (x - xMin) * (yMax - yMin) / (xMax - xMin);
		}

		private static double[] Numbers(PdfDictionary dictionary, string key, double[] defaultValue)
		{
			PdfArray array = dictionary.GetArray(key, null);
			return array != null ? array.ToFloatArray() : defaultValue;
		}
	}
}
