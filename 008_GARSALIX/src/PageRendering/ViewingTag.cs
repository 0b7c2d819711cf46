/*
 * Reads three consecutive 32-bit words at the tag start into Signature, Reserved and Illuminant,
 * and passes offset + 8 to the base as flags.
 */
using Encryption2;

namespace PageRendering
{
	internal class ViewingTag : IccProfiles.IccTag
	{
		internal int Illuminant;
		internal int Reserved;
		internal int Signature;
		protected internal ViewingTag(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
		{
			this.Signature = IccReader.fhp(data, offset);
			this.Reserved = IccReader.fhp(data, offset + 4);
			this.Illuminant = IccReader.fhp(data, offset + 8);
		}
	}
}
