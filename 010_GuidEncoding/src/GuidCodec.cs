namespace GuidEncoding
{
	/// <summary>
	/// Generate a token from a Guid
	/// </summary>
	internal class GuidCodec
	{
		private static int xorKey;

		private static int GetXorKey()
		{
			return xorKey;
		}

		private static void SetXorKey(int key)
		{
			xorKey = key;
		}

		public static byte[] EncodeGuid(System.Guid b, int e = 255)
		{
			SetXorKey(e);
			return CreateToken(b);
		}

		public static string ToBase64Guid(System.Guid b)
		{
			var guidBytes = b.ToByteArray();
			return System.Convert.ToBase64String(guidBytes);
		}

		private static byte[] CreateToken(System.Guid value)
		{
			byte[] bytes = value.ToByteArray();
			byte[] pValue = new byte[bytes.Length];
			byte[] tToken = new byte[8];

			//Operation 1: convert value byte to reversed value byte
			for (int i = 0; i < bytes.Length; i++)
			{
				// Only the key's low 8 bits count; the default 255 flips every bit.
				pValue[i] = (byte)(bytes[i] ^ GetXorKey());
			}

			//Operation 2: convert value to token
			for (int i = 0; i < tToken.Length; i++)
			{
				// Takes odd indexes 15, 13, ..., 1 of the 16 Guid bytes; even-index bytes are
				// dropped.
				tToken[i] = pValue[pValue.Length - 1 - 2 * i];
			}

			//Operation 3: this operation need to create limit for range value from 0 to 127 only, that comply with Java
			for (int i = 0; i < tToken.Length; i++)
			{
				if (tToken[i] > 127)
				{
					// Clears the top bit, e.g. 200 becomes 72, fitting Java's signed byte.
					tToken[i] = (byte)(tToken[i] - 128);
				}
			}

			return tToken;
		}
	}
}
