/*
 * Exception type that carries only a message, passed straight to ApplicationException.
 */
namespace ColorSpaces
{
	internal class PdfException : System.ApplicationException
	{
		public PdfException(string message)
			: base(message)
		{
		}
	}
}
