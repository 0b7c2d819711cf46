/*
 * Application exception that carries only a message, with no inner exception.
 */
using System;
using System.Security.Cryptography;
using System.Security;

namespace Pdf.Core
{
	internal class PdfException2 : System.ApplicationException
	{
		public PdfException2(String message) : base(message)
		{
		}
	}
}
