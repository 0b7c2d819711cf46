/*
 * Resamples a tabulated curve of cqz entries to count values. Each entry is decoded by crd, and
 * output points between entries are linearly interpolated.
 */
using System;
using Documents;

namespace IccProfiles
{
	internal class SampledCurve : Profiles.CurveBase
	{
		internal SampledCurve(Documents.ColorTransferCurve curve, int count) : base(curve, count)
		{
			// step maps an output index to a table position. With cqz = 4 and count = 3, step is
			// 1.5, so output 1 blends entries 1 and 2 equally.
			double step = checked((float)(curve.cqz - 1) / ((float)count - 1f));
			for (int i = 0; i < count; i++)
			{
				// Math.Min keeps float rounding from pushing the last position past the final
				// entry.
				double position = Math.Min((double)i * step, (double)(curve.cqz - 1));
				double lower = Math.Floor(position);
				int lowerIndex = (int)lower;
				double upper = Math.Ceiling(position);
				int upperIndex = (int)upper;
				// A position that lands exactly on an entry uses that entry without interpolating.
				if (lowerIndex == upperIndex)
				{
					this.Values[i] = (float)ColorTransferCurve.crd(curve.fim(lowerIndex));
				}
				else
				{
					double lowerValue = ColorTransferCurve.crd(curve.fim(lowerIndex));
					double upperValue = ColorTransferCurve.crd(curve.fim(upperIndex));
					this.Values[i] = (float)(lowerValue + (upperValue - lowerValue) * (position - lower));
				}
			}
		}
	}
}
