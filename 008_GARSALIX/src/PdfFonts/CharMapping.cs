/*
 * Holds one source code range, the character codes it maps to and the big-endian integer values of
 * its bounds. The targets are kept as a flat code list plus an offsets list that splits it into
 * groups, one per source code, which GetCodesAt reads.
 */
using System;
using System.Runtime.CompilerServices;

namespace PdfFonts
{
	internal class CharMapping
	{
		/// <summary>
		/// Lower bound of the source code, without the token's leading byte.
		/// </summary>
		private byte[] sourceStart;
		private int sourceStartValue;
		/// <summary>
		/// Holds the upper bound of the source range as filled by CMap.CreateMapping, and
		/// DecodeText compares code bytes against it.
		/// </summary>
		private byte[] targetStart;
		private int targetStartValue;
		private int[] targetCodes;
		/// <summary>
		/// Cumulative group boundaries starting at 0; group g spans targetCodes from offsets[g] up
		/// to offsets[g+1].
		/// </summary>
		private int[] targetOffsets;
		internal CharMapping()
		{
		}
		[SpecialName]
		internal byte[] GetSourceStart()
		{
			return this.sourceStart;
		}
		[SpecialName]
		internal void SetSourceStart(byte[] code)
		{
			this.sourceStart = code;
			this.sourceStartValue = 0;
			if (this.sourceStart != null)
			{
				int num = 1;
				for (int i = this.sourceStart.Length - 1; i >= 0; i--)
				{
					this.sourceStartValue += (int)this.sourceStart[i] * num;
					num *= 256;
				}
			}
		}
		[SpecialName]
		internal int GetSourceStartValue()
		{
			return this.sourceStartValue;
		}
		[SpecialName]
		internal byte[] GetTargetStart()
		{
			return this.targetStart;
		}
		[SpecialName]
		internal void SetTargetStart(byte[] code)
		{
			this.targetStart = code;
			this.targetStartValue = 0;
			if (this.targetStart != null)
			{
				int num = 1;
				for (int i = this.targetStart.Length - 1; i >= 0; i--)
				{
					this.targetStartValue += (int)this.targetStart[i] * num;
					num *= 256;
				}
			}
		}
		[SpecialName]
		internal int[] GetTargetCodes()
		{
			return this.targetCodes;
		}
		[SpecialName]
		internal void SetTargetCodes(int[] codes)
		{
			this.targetCodes = codes;
		}
		[SpecialName]
		internal void SetTargetOffsets(int[] offsets)
		{
			this.targetOffsets = offsets;
		}
		/// <summary>
		/// Returns a copy of the codes in group index, with index clamped to the valid groups. With
		/// offsets [0,2,3] and codes [a,b,c], index 0 gives [a,b], index 1 or 5 gives [c] and index
		/// -3 gives [a,b]. Fewer than two offsets give an empty array.
		/// </summary>
		internal int[] GetCodesAt(int index)
		{
			if (this.targetOffsets == null || this.targetOffsets.Length < 2)
			{
				return new int[0];
			}
			if (index < 0)
			{
				index = 0;
			}
			if (index + 1 >= this.targetOffsets.Length)
			{
				index = this.targetOffsets.Length - 2;
				if (index < 0)
				{
					index = 0;
				}
			}
			int num = this.targetOffsets[index];
			int num2 = this.targetOffsets[index + 1];
			int[] array = new int[num2 - num];
			Array.Copy(this.targetCodes, num, array, 0, array.Length);
			return array;
		}
		/// <summary>
		/// Recomputes both bound values big-endian, so bytes {0x81,0x40} give 0x81*256 + 0x40 =
		/// 33088.
		/// </summary>
		internal void ComputeValues()
		{
			this.sourceStartValue = 0;
			if (this.sourceStart != null)
			{
				int num = 1;
				for (int i = this.sourceStart.Length - 1; i >= 0; i--)
				{
					this.sourceStartValue += (int)this.sourceStart[i] * num;
					num *= 256;
				}
			}
			this.targetStartValue = 0;
			if (this.targetStart != null)
			{
				int num2 = 1;
				for (int j = this.targetStart.Length - 1; j >= 0; j--)
				{
					this.targetStartValue += (int)this.targetStart[j] * num2;
					num2 *= 256;
				}
			}
		}
		public override string ToString()
		{
			return string.Format("Start: {0}; End: {1}; Code: {2}; Char: {3}", new object[]
			{
				this.sourceStartValue,
				this.targetStartValue,
				this.targetCodes[0],
				(char)this.targetCodes[0]
			});
		}
	}
}
