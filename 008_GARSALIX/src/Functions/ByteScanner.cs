/*
 * Scanner state: data starts null, start and end at -1, text empty.
 */
namespace Functions
{
	internal class ByteScanner
	{
		private byte[] data;
		private int[] offsets;
		private int start = -1;
		private int end = -1;
		private string text = "";
		public ByteScanner()
		{
			data = null;
		}
	}
}
