/*
 * An empty class with a public parameterless constructor and no state.
 */
namespace Primitives
{
	internal class RenderContext
	{
		public RenderContext()
		{
		}
	}
}
