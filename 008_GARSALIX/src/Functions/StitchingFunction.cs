namespace Functions
{
	/// <summary>
	/// A type 3 function: the domain is cut at the bounds into pieces, and each piece is handed,
	/// through its encode pair, to its own function.
	/// </summary>
	internal class StitchingFunction : GeometryBase
	{
		private GeometryBase[] functions;

		private double[] bounds;

		private double[] encode;

		public StitchingFunction(GeometryBase[] functionList, double[] boundValues, double[] encodeValues)
		{
			functions = functionList;
			bounds = boundValues;
			encode = encodeValues;
		}

		protected override double[] Compute(double[] input)
		{
			double x = input[0];
			int piece = 0;
			while (piece < bounds.Length && x >= bounds[piece])
			{
				piece++;
			}
			double low = piece == 0 ? DomainAt(0) : bounds[piece - 1];
			double high = piece == bounds.Length ? DomainAt(1) : bounds[piece];
			GeometryBase function = piece < functions.Length ? functions[piece] : null;
			if (function == null || 2 * piece + 1 >= encode.Length)
			{
				return new double[] { 0.0 };
			}
			return function.Evaluate(new double[] { Interpolate(x, low, high, encode[2 * piece], encode[2 * piece + 1]) });
		}
	}
}
