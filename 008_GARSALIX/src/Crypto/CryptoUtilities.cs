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

		/// <summary>
		/// Reads a number operand of a content stream ("12", "-3.5", ".5", "+4.") as a double,
		/// whatever the culture. Bytes that are not part of a number are skipped, so an operand
		/// with no digits gives 0.
		/// </summary>
		internal static double feq(byte[] data)
		{
			double value = 0.0;
			double scale = 0.0;
			bool negative = false;
			for (int i = 0; i < data.Length; i++)
			{
				byte b = data[i];
				if (b >= 48 && b <= 57)
				{
					if (scale == 0.0)
					{
						value = value * 10.0 + (b - 48);
					}
					else
					{
						value += (b - 48) * scale;
						scale /= 10.0;
					}
				}
				else if (b == 46 && scale == 0.0)
				{
					scale = 0.1;
				}
				else if (b == 45 && value == 0.0 && scale == 0.0)
				{
					negative = !negative;
				}
			}
			return negative ? -value : value;
		}
	}
}
