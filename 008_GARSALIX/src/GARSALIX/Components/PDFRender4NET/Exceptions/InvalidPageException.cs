/*
 * A serializable ApplicationException named for invalid pages that carries only a message. Its
 * protected constructor rebuilds it from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
	[Serializable]
	public class InvalidPageException : ApplicationException {
		
		public  InvalidPageException(string message) : base(message) {
		}
		
		protected InvalidPageException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) {
		}
	}

}
