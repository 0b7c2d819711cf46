/*
 * Samples a power curve into count values. Value i is (i / (count − 1)) raised to the gamma that
 * cre decodes from the curve's first entry. For example, count = 3 with gamma 2 gives 0, 0.25 and
 * 1.
 */
using System;
using Documents;

namespace DeviceSpaces
{
	internal class GammaCurve : Profiles.CurveBase
	{
		internal double Gamma;
		internal GammaCurve(Documents.ColorTransferCurve curve, int count) : base(curve, count)
		{
			this.Gamma = -1.0;
			this.Gamma = ColorTransferCurve.cre(curve.fim(0));
			for (int i = 0; i < count; i++)
			{
				this.Values[i] = (float)Math.Pow((float)i / checked((float)(count - 1)), this.Gamma);
			}
		}
	}
}
