/*
 * Holds decoding state for JPEG data in a byte array. It keeps four slots each for components,
 * quantization tables and DC and AC Huffman tables, together with bit-reader state, scan
 * parameters and a clipping table. The constructor resets the counters, allocates every per-slot
 * table up front, and fills the clipping table.
 */
using Functions;
using Rendering;
using Compander;

namespace Profiles
{
	internal class JpegDecoder
	{
		private bool headerRead;
		private bool frameRead;
		private int bitBuffer;
		private int bitCount;
		private int width;
		private int height;
		private readonly Rendering.ComponentInfo[] components = new Rendering.ComponentInfo[4];
		private readonly Functions.ScanState scan = new Functions.ScanState();
		private int dataLength;
		private bool adobeMarker;
		private bool jfifMarker;
		private int transform;
		private short[][] quantTables = new short[4][];
		private int componentCount;
		private readonly Compander.HuffmanTable[] dcTables = new Compander.HuffmanTable[4];
		private readonly Compander.HuffmanTable[] acTables = new Compander.HuffmanTable[4];
		private int maxHorizontal;
		private int maxVertical;
		private int[][][] blockBuffers = new int[4][][];
		private int[][] componentBuffers = new int[4][];
		private int scanStart;
		private int scanEnd;
		private int approxHigh;
		private int approxLow;
		private int restartInterval;
		private int restartCount;
		private int mcuColumns;
		private int mcuRows;
		private int precision;
		private readonly byte[] data;
		private int position;
		private int clipTableReady;
		private int eobRun;
		private int markerCount;
		private int marker;
		private int[] clipTable = new int[768];
		/// <summary>
		/// data is kept by reference; dataLength is stored separately from the array's own length.
		/// </summary>
		internal JpegDecoder(byte[] data, int dataLength)
		{
			this.data = data;
			this.dataLength = dataLength;
			this.headerRead = (this.frameRead = false);
			this.eobRun = (this.markerCount = 0);
			this.bitBuffer = (this.bitCount = 0);
			this.marker = 0;
			this.scanStart = (this.scanEnd = (this.approxHigh = (this.approxLow = 0)));
			// Each of the four components gets 32 block-buffer slots, all left null.
			this.blockBuffers[0] = new int[32][];
			this.blockBuffers[1] = new int[32][];
			this.blockBuffers[2] = new int[32][];
			this.blockBuffers[3] = new int[32][];
			this.quantTables[0] = new short[64];
			this.quantTables[1] = new short[64];
			this.quantTables[2] = new short[64];
			this.quantTables[3] = new short[64];
			this.dcTables[0] = new Compander.HuffmanTable();
			this.dcTables[1] = new Compander.HuffmanTable();
			this.dcTables[2] = new Compander.HuffmanTable();
			this.dcTables[3] = new Compander.HuffmanTable();
			this.acTables[0] = new Compander.HuffmanTable();
			this.acTables[1] = new Compander.HuffmanTable();
			this.acTables[2] = new Compander.HuffmanTable();
			this.acTables[3] = new Compander.HuffmanTable();
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					this.blockBuffers[i][j] = null;
				}
				this.componentBuffers[i] = null;
			}
			// clipTableReady is an instance field starting at 0, so every new decoder fills its
			// own table.
			if (this.clipTableReady == 0)
			{
				// The table is indexed by value + 256: values −256 to −1 map to 0, 0 to 255 map to
				// themselves, and 256 to 511 map to 255. For example, 300 is read from index 556
				// and yields 255.
				for (int j = -256; j < 0; j++)
				{
					this.clipTable[256 + j] = 0;
				}
				for (int k = 0; k < 256; k++)
				{
					this.clipTable[256 + k] = k;
				}
				for (int l = 256; l < 512; l++)
				{
					this.clipTable[256 + l] = 255;
				}
				this.clipTableReady = 1;
			}
		}
		/// <summary>
		/// Maps a coefficient's position in JPEG zigzag order to its row-major index in an 8×8
		/// block. For example, position 2 maps to 8, which is row 1, column 0.
		/// </summary>
		private static int[] ZigZag = new int[]
		{
			0,
			1,
			8,
			16,
			9,
			2,
			3,
			10,
			17,
			24,
			32,
			25,
			18,
			11,
			4,
			5,
			12,
			19,
			26,
			33,
			40,
			48,
			41,
			34,
			27,
			20,
			13,
			6,
			7,
			14,
			21,
			28,
			35,
			42,
			49,
			56,
			57,
			50,
			43,
			36,
			29,
			22,
			15,
			23,
			30,
			37,
			44,
			51,
			58,
			59,
			52,
			45,
			38,
			31,
			39,
			46,
			53,
			60,
			61,
			54,
			47,
			55,
			62,
			63
		};
	}
}
