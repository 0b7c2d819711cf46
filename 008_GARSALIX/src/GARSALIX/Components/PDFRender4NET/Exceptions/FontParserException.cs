/*
 * A serializable ApplicationException named for font parser errors, which can be built from a
 * message alone or from a message with the exception that caused it.
 */
using System;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
	[Serializable]
	public class FontParserException : ApplicationException
	{
		
		public  FontParserException(string message) : base(message) 
		{
				
		}
		
		public FontParserException(string message, Exception innerException) : base(message, innerException) 
		{
				
		}
		
		/// <summary>
		/// Deserialization constructor, used when the exception is rebuilt from SerializationInfo.
		/// </summary>
		protected FontParserException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) 
		{
			
		}
	}

}
