/*
 * A function that holds endpoint arrays c0 and c1 and an integer exponent. They are stored as
 * given, with no length check.
 */
namespace ErrorTypes
{
	internal partial class InterpolatedFunction : Functions.GeometryBase
	{
		public InterpolatedFunction(double[] startValues, double[] endValues, int exponentValue)
		{
			c0 = startValues;
			c1 = endValues;
			exponent = exponentValue;
		}

		private double[] c0;

		private double[] c1;

		private int exponent;
	}
}
