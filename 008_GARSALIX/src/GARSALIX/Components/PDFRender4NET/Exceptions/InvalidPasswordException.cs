/*
 * A serializable ApplicationException named for invalid passwords that carries only a message. Its
 * protected constructor restores it during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
	[Serializable]
	public class InvalidPasswordException : ApplicationException {
		
		public  InvalidPasswordException(string message) : base(message) {
		}
		
		protected InvalidPasswordException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) {
		}
	}

}
