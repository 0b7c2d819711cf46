/*
 * A converter built on a color transform. It keeps that transform, an integer mode given at
 * construction, and its own transfer cache.
 */
namespace Cipher
{
	internal class ProfileConverter : Primitives.ConverterBase
	{
		private int mode;
		private readonly IccProfiles.ColorTransformBase transform;
		/// <summary>
		/// The field's declared type is Functions.TransferCache, but each converter gets a fresh
		/// ColorSpaces.TransferCurveCache instance.
		/// </summary>
		private Functions.TransferCache cache = new ColorSpaces.TransferCurveCache();
		internal ProfileConverter(IccProfiles.ColorTransformBase transform, int mode) : base(transform)
		{
			this.transform = transform;
			this.mode = mode;
		}
	}
}
