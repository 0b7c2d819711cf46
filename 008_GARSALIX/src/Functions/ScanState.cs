/*
 * Per-scan state: four-entry Done, Dc and Ac arrays, a count, and predictor, skip, shift and
 * end-of-band values.
 */
namespace Functions
{
	internal class ScanState
	{
		internal bool[] Done = new bool[4];
		internal int Count;
		internal int[] Dc = new int[4];
		internal int[] Ac = new int[4];
		internal int Predictor;
		internal int Skip;
		internal int Shift;
		internal int Eob;
		public ScanState()
		{
		}
	}
}
