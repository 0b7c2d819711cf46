/*
 * Base for integer lookup tables. It allocates size zeroed entries, records a resolution, and
 * passes no transfer curve to the base.
 */
using Pipeline;

namespace ColorSpaces
{
	internal abstract class LookupTableBase : Pipeline.ColorSpaceBase
	{
		internal int Resolution;
		internal int[] Entries;
		/// <summary>
		/// The base receives size as its component count, so ComponentCount equals Entries.Length.
		/// </summary>
		protected internal LookupTableBase(int size, int resolution) : base(null, size)
		{
			this.Entries = new int[size];
			this.Resolution = resolution;
		}
	}
}
