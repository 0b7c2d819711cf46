/*
 * An empty class with a public parameterless constructor and no state.
 */
namespace Decoding
{
	internal class DecodeContext
	{
		public DecodeContext()
		{
		}
	}
}
