/*
 * Sets up state for decoding a CCITT fax bit stream. The k, byte-alignment, end-of-line,
 * end-of-block and black-is-1 settings are stored as given. The column count is bounded and used
 * to size both line arrays, and the first coding line is seeded. fgl is called only after every
 * field is set.
 */
using System.Drawing.Imaging;
using PageRendering;

namespace Cipher
{
	internal partial class CcittFaxDecoder
	{
		internal CcittFaxDecoder(byte[] encodedData, int kValue, bool encodedByteAlignValue, bool endOfLineValue, int columnCount, int rowCount, bool endOfBlockValue, bool blackIs1Value)
		{
			data = encodedData;
			k = kValue;
			encodedByteAlign = encodedByteAlignValue;
			endOfLine = endOfLineValue;
			this.columns = columnCount;
			if (this.columns < 1)
			{
				this.columns = 1;
			}
			// This branch is reached only when columns + 4 wraps past int.MaxValue in an unchecked
			// context. For columnCount = int.MaxValue the sum is negative, so columns becomes 4.
			if ((this.columns + 4 <= 0))
			{
				this.columns = 4;
			}
			// Capping at short.MaxValue keeps the (short) casts below from wrapping.
			if (this.columns > short.MaxValue)
			{
				this.columns = short.MaxValue;
			}
			this.rows = rowCount;
			endOfBlock = endOfBlockValue;
			blackIs1 = blackIs1Value;
			referenceLine = new short[this.columns + 3];
			codingLine = new short[this.columns + 2];
			endOfData = false;
			inputBits = 0;
			// A negative k makes the first line read as two-dimensional.
			nextLine2D = k < 0;
			row = 0;
			codingLine[0] = 0;
			codingLine[1] = referenceLine[2] = (short)this.columns;
			codingPosition = 1;
			buffer = -1;
			reader = new BitReader();
			position = 0;
			fgl();
		}

		private BitReader reader;

		private byte[] data;

		private int position;

		private int k;

		private bool encodedByteAlign;

		private bool endOfLine;

		private int columns;

		private int rows;

		private bool endOfBlock;

		private bool blackIs1;

		private bool endOfData;

		private bool nextLine2D;

		private int inputBits;

		private int inputBuffer;

		private int row;

		private short[] referenceLine;

		private int referencePosition;

		private short[] codingLine;

		private int codingPosition;

		private int outputBits;

		private int buffer;
	}
}
