/*
 * Describes one codespace range: its byte length, its per-byte lower and upper bounds, their
 * numeric values and the mappings CMap files under it.
 */
using System.Collections;
using System.Runtime.CompilerServices;

namespace PdfFonts
{
	internal class CodeRange
	{
		/// <summary>
		/// Defaults to 1; CMap sets it to the number of code bytes.
		/// </summary>
		private int codeLength;
		private byte[] startCode;
		/// <summary>
		/// startValue and endValue change only in ComputeValues, not in the setters. ComputeValues
		/// must therefore follow any change to the bounds, or the numeric check in CMap.FindRange
		/// uses stale values.
		/// </summary>
		private int startValue;
		private byte[] endCode;
		private int endValue;
		/// <summary>
		/// A mutable list of CharMapping objects that CMap adds to directly through GetMappings.
		/// </summary>
		private ArrayList mappings;
		internal CodeRange()
		{
			this.codeLength = 1;
			this.mappings = new ArrayList();
		}
		[SpecialName]
		internal int GetCodeLength()
		{
			return this.codeLength;
		}
		[SpecialName]
		internal void SetCodeLength(int length)
		{
			this.codeLength = length;
		}
		[SpecialName]
		internal byte[] GetStartCode()
		{
			return this.startCode;
		}
		[SpecialName]
		internal void SetStartCode(byte[] code)
		{
			this.startCode = code;
		}
		[SpecialName]
		internal int GetStartValue()
		{
			return this.startValue;
		}
		[SpecialName]
		internal byte[] GetEndCode()
		{
			return this.endCode;
		}
		[SpecialName]
		internal void SetEndCode(byte[] code)
		{
			this.endCode = code;
		}
		[SpecialName]
		internal int GetEndValue()
		{
			return this.endValue;
		}
		[SpecialName]
		internal ArrayList GetMappings()
		{
			return this.mappings;
		}
		/// <summary>
		/// Reads each bound as a big-endian number, so {0xFF,0xFF} gives 65535 and a null bound
		/// gives 0.
		/// </summary>
		internal void ComputeValues()
		{
			this.startValue = 0;
			if (this.startCode != null)
			{
				int num = 1;
				for (int i = this.startCode.Length - 1; i >= 0; i--)
				{
					this.startValue += (int)this.startCode[i] * num;
					num *= 256;
				}
			}
			this.endValue = 0;
			if (this.endCode != null)
			{
				int num2 = 1;
				for (int j = this.endCode.Length - 1; j >= 0; j--)
				{
					this.endValue += (int)this.endCode[j] * num2;
					num2 *= 256;
				}
			}
		}
		public override string ToString()
		{
			return string.Format("Start: {0}; End: {1}; Code length: {2}; Entries: {3}", new object[]
			{
				this.startValue,
				this.endValue,
				this.codeLength,
				this.mappings.Count
			});
		}
	}
}
