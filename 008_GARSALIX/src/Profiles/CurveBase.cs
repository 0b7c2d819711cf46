/*
 * Base for sampled curves: it allocates count zeroed Values and passes the curve and count to the
 * base.
 */
using Documents;

namespace Profiles
{
	internal abstract class CurveBase : Pipeline.ColorSpaceBase
	{
		internal double[] Values;
		protected internal CurveBase(Documents.ColorTransferCurve curve, int count) : base(curve, count)
		{
			this.Values = new double[count];
		}
	}
}
