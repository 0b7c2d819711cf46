using System;
using System.Security.Permissions;

namespace GARSALIX.Components.PDFRender4NET.Exceptions
{
    /// <summary>
    /// Represents internal exception of the application.
    /// </summary>
    [Serializable()]
    internal class WrappedRenderException : System.ApplicationException
    {
        /// <summary>
        /// Creates a new instance of the <see cref="WrappedRenderException"/> class.
        /// </summary>
        public WrappedRenderException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
