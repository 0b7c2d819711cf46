/*
 * A serializable ApplicationException named for page rendering failures that carries only a
 * message. Its protected constructor restores it when it is deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
	[Serializable]
	public class PageRenderingException : ApplicationException {
		
		
		public  PageRenderingException(string message) : base(message) {
		}
		
		protected PageRenderingException(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) {
		}
	}

}
