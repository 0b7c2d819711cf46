/*
 * An empty internal class whose only member is a parameterless constructor that does nothing.
 */
namespace Crypto
{
	internal class StubContext
	{
		public StubContext()
		{
		}
	
	}
}
