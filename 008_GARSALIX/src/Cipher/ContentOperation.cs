/*
 * Base class for content operations: stores one PdfOperator, set by the second constructor or left
 * at its default.
 */
namespace Cipher
{
    using ak;
    using System;

    internal partial class ContentOperation : IDisposable
    {
        private PdfOperator operatorCode;

        internal ContentOperation()
        {
        }

        internal ContentOperation(PdfOperator operatorCode)
        {
            this.operatorCode = operatorCode;
        }
    }
}
