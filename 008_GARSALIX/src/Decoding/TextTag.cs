/*
 * Reads a text tag: two 32-bit words, followed by the bytes up to the first zero byte. Those bytes
 * are copied into Text without the terminator.
 */
using System;
using Encryption2;

namespace Decoding
{
	internal class TextTag : IccProfiles.IccTag
	{
		internal byte[] Text;
		internal int Count;
		internal int Reserved;
		protected internal TextTag(int tagType, byte[] data, int offset, int flags) : base(tagType, data, offset, flags)
		{
			this.Reserved = IccReader.fhp(data, offset);
			offset += 4;
			this.Count = IccReader.fhp(data, offset);
			offset += 4;
			int length = 0;
			// Length counts the bytes before the first zero. If no zero byte appears before the
			// array ends, the indexing throws IndexOutOfRangeException.
			while (data[offset + length] != 0)
			{
				length = checked(length + 1);
			}
			this.Text = new byte[length];
			Array.Copy(data, offset, this.Text, 0, length);
		}
	}
}
