/*
 * A color profile built from red, green and blue transfer curves and three matching profile tags,
 * all passed straight to the base.
 */
using Documents;
using Cipher;
using Crypto;

namespace Profiles
{
	internal class ProfileTransform : Cipher.ColorProfile
	{
		protected internal ProfileTransform(Documents.ColorTransferCurve red, Documents.ColorTransferCurve green, Documents.ColorTransferCurve blue, Crypto.ProfileTag redTag, Crypto.ProfileTag greenTag, Crypto.ProfileTag blueTag) : base(red, green, blue, redTag, greenTag, blueTag)
		{
		}
	}
}
