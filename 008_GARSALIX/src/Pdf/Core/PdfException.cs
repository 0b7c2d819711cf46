/*
 * Exception that carries a message, thrown when PDF data fails validation.
 */
using System;

namespace Pdf.Core
{
    internal class PdfException : ApplicationException
	{
		public PdfException(string message) : base(message)
		{
		}
	}
}
