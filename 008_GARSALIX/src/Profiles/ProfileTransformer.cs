/*
 * Sets up a converter from a color transform, profile info and per-channel maximum values. It
 * takes the colorant table and rendering intent from the info and keeps the transform and the
 * maxima. It also allocates a three-slot table array whose entries start null.
 */
using Functions;
using ColorSpaces;
using Encryption2;
using Cipher;
using Primitives;
using IccProfiles;

namespace Profiles
{
	internal class ProfileTransformer : Primitives.ConverterBase
	{
		private Functions.TransferCache redCache;
		private Functions.TransferCache greenCache;
		private Functions.TransferCache blueCache;
		private readonly Cipher.ColorantTable colorants;
		private readonly bool compensate;
		private readonly IccProfiles.ColorTransformBase transform;
		private int state;
		private readonly int[] maxValues;
		private readonly PathOperations.RenderingIntent intent;
		private readonly ColorSpaces.TransferCurveCache curveCache = new ColorSpaces.TransferCurveCache();
		private readonly int[][] tables;
		internal ProfileTransformer(IccProfiles.ColorTransformBase transform, Encryption2.ProfileInfo info, int[] maxValues, Cipher.RenderOptions options) : base(transform)
		{
			this.tables = new int[3][];
			this.colorants = info.cdf;
			this.intent = info.cdv;
			this.transform = transform;
			this.maxValues = maxValues;
			// compensate is the negation of the options' answer for the key "comp_transf".
			this.compensate = !options.__nca06a7e124afdbc18720842e("comp_transf");
		}
	}
}
