/*
 * Declares an internal helper whose static constructor, Initialize method and instance constructor
 * all have empty bodies.
 */
namespace Runtime.Support
{
	internal class StartupHelper
	{
		static StartupHelper()
		{
		}

		internal static void Initialize()
		{
		}

		public StartupHelper()
		{
		}

		private static bool initialized;
	}
}
