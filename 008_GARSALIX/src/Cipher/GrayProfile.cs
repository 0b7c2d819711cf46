/*
 * A color profile built from a single transfer curve, which is passed unchanged to the base
 * constructor.
 */
using Documents;

namespace Cipher
{
	internal class GrayProfile : ColorProfile
	{
		private GrayProfile(Documents.ColorTransferCurve curve) : base(curve)
		{
		}
	}
}
