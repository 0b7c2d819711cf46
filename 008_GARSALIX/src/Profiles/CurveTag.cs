/*
 * Reads a curve tag: a signature, a reserved word and an entry count, followed by that many 16-bit
 * values starting at offset + 12. Each value is masked to 0–65535.
 */
using System;
using Encryption2;

namespace Profiles
{
	internal class CurveTag : IccProfiles.IccTag
	{
		internal int[] Curve;
		internal int EntryCount;
		internal int Reserved;
		internal int Signature;
		protected internal CurveTag(int tagType, byte[] data, int offset) : base(tagType, data, offset, offset + 8)
		{
			this.Signature = IccReader.fhp(data, offset);
			this.Reserved = IccReader.fhp(data, offset + 4);
			this.EntryCount = IccReader.fhp(data, offset + 8);
			// The size check is done in long so that a large count cannot overflow. For example,
			// with 100 bytes and offset 0, at most 44 entries fit in the 88 bytes after the
			// header.
			if (this.EntryCount < 0 || offset < 0 || (long)this.EntryCount * 2 > (long)data.Length - offset - 12)
			{
				throw new ArgumentException();
			}
			this.Curve = new int[this.EntryCount];
			for (int i = 0; i < this.EntryCount; i++)
			{
				this.Curve[i] = IccReader.fho(data, checked(offset + 12 + i * 2)) & 65535;
			}
		}
	}
}
