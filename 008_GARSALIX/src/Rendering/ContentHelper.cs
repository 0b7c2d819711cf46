/*
 * An empty class with a public parameterless constructor and no state.
 */
namespace Rendering
{
	internal class ContentHelper
	{
		public ContentHelper()
		{
		}
	}
}
