/*
 * Reads three 32-bit values at offsets 8, 12 and 16 from the tag start into X, Y and Z, which are
 * stored as long.
 */
using IccProfiles;
using Encryption2;

namespace Functions
{
	internal class XyzTag : Crypto.ProfileTag
	{
		internal long Z;
		internal long Y;
		internal long X;
		protected internal XyzTag(int tagType, byte[] data, int offset, int flags) : base(tagType, data, offset, flags)
		{
			this.X = IccReader.fhp(data, offset + 8);
			this.Y = IccReader.fhp(data, offset + 12);
			this.Z = IccReader.fhp(data, offset + 16);
		}
	}
}
