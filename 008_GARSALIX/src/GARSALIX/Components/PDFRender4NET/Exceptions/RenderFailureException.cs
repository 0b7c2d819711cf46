using System;
using System.Security.Permissions;

namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
   /// <summary>
   /// Carries only a message; WrappedRenderException is the variant that keeps an inner exception.
   /// </summary>
   [Serializable()]
	internal class RenderFailureException : System.ApplicationException
	{
      /// <summary>
      /// Creates a new instance of the <see cref="RenderFailureException"/> class.
      /// </summary>
        public RenderFailureException(String message)
            : base(message)
        {
        }
	}
}
