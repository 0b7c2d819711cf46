namespace Crypto
{
	/// <summary>
	/// Holds no state, and the constructor does nothing.
	/// </summary>
	internal class CryptoUtilities
	{
		public CryptoUtilities()
		{
		}
	}
}
