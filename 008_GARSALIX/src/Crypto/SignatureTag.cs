/*
 * Reads a signature-type tag. It takes a 32-bit signature at the tag start and reserved words read
 * from offset + 4, and passes offset + 8 to the base as flags.
 */
using IccProfiles;
using Encryption2;

namespace Crypto
{
	internal class SignatureTag : IccProfiles.IccTag
	{
		internal int Reserved1;
		internal int Reserved2;
		internal int Signature;
		protected internal SignatureTag(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
		{
			this.Signature = IccReader.fhp(data, offset);
			this.Reserved1 = IccReader.fhp(data, offset + 4);
			this.Reserved2 = IccReader.fhp(data, offset + 4);
		}
	}
}
