/*
 * Reads a viewing-conditions tag from raw profile bytes. It takes 32-bit words at fixed positions
 * from the tag start, and an XYZ value that byf reads at offset + 8.
 */
using Encryption;
using Encryption2;

namespace ColorSpaces
{
	internal class ViewingConditionsTag : IccProfiles.IccTag
	{
		internal XyzValue IlluminantXyz;
		internal int Reserved1;
		internal int Reserved2;
		internal int Reserved3;
		internal int Reserved4;
		internal int Reserved5;
		internal int Signature;
		/// <summary>
		/// The base is given offset + 8 as its flags value. The base also reads Header from offset,
		/// so Header and Signature come from the same word.
		/// </summary>
		protected internal ViewingConditionsTag(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
		{
			this.Signature = IccReader.fhp(data, offset);
			this.Reserved5 = IccReader.fhp(data, offset + 4);
			this.Reserved4 = IccReader.fhp(data, offset + 4);
			this.IlluminantXyz = IccReader.byf(data, offset + 8);
			this.Reserved2 = IccReader.fhp(data, offset + 12);
			this.Reserved1 = IccReader.fhp(data, offset + 4);
			this.Reserved3 = IccReader.fhp(data, offset + 4);
		}
	}
}
