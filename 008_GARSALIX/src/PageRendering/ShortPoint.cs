/*
 * A mutable point whose X and Y are 16-bit fields set by the internal constructor.
 */
namespace PageRendering
{
	internal class ShortPoint
	{
		internal ShortPoint(short x, short y)
		{
			X = x;
			Y = y;
		}

		public short X;

		public short Y;
	}
}
