/*
 * Reads a description tag: three 32-bit words, then a payload of Length − 1 bytes copied from
 * right after them.
 */
using System;
using Encryption2;

namespace PathOperations
{
	internal class DescriptionTag : IccProfiles.IccTag
	{
		internal byte[] Payload;
		internal int Width;
		internal int Length;
		internal int Flags2;
		protected internal DescriptionTag(int tagType, byte[] data, int offset, int flags) : base(tagType, data, offset, flags)
		{
			this.Flags2 = IccReader.fhp(data, offset);
			offset += 4;
			this.Width = IccReader.fhp(data, offset);
			offset += 4;
			this.Length = IccReader.fhp(data, offset);
			offset += 4;
			// A Length below 1, an offset outside the array, or a payload that would run past the
			// end throws ArgumentException. A Length of 1 gives an empty payload.
			if (this.Length < 1 || offset < 0 || offset > data.Length || this.Length - 1 > data.Length - offset)
			{
				throw new ArgumentException();
			}
			this.Payload = new byte[this.Length - 1];
			Array.Copy(data, offset, this.Payload, 0, this.Length - 1);
		}
	}
}
