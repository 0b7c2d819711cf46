/*
 * Per-component fields: an id, horizontal and vertical values, and table and quantization numbers.
 */
namespace Rendering
{
	internal class ComponentInfo
	{
		internal int Id;
		internal int Horizontal;
		internal int Vertical;
		internal int Table;
		internal int Quant;
		public ComponentInfo()
		{
		}
	}
}
