/*
 * Exception type that carries only a message, passed straight to ApplicationException.
 */
namespace ErrorTypes
{
	internal class ValidationException : System.ApplicationException
	{
		public ValidationException(string message)
			: base(message)
		{
		}
	}
}
