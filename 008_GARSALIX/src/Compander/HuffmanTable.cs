/*
 * Storage for one Huffman table: 17-entry code, length and value arrays, plus a 256-entry lookup
 * array.
 */
namespace Compander
{
	internal class HuffmanTable
	{
		internal int[] Codes = new int[17];
		internal short[] Lengths = new short[17];
		internal short[] Values = new short[17];
		internal int[] Lookup = new int[256];
		public HuffmanTable()
		{
		}
	}
}
