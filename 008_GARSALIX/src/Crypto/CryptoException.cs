/*
 * Exception type that carries only a message, passed straight to ApplicationException.
 */
using System;

namespace Crypto
{
	internal class CryptoException : System.ApplicationException
	{
		public CryptoException(string message)
			: base(message)
		{
		}
	}
}
