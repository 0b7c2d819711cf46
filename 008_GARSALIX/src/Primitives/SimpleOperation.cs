/*
 * An operation carrying only its operator, which the constructor passes to the base's dfg.
 */
namespace Primitives
{
    using Encryption;
    using Cipher;
    using ak;

    internal class SimpleOperation : ContentOperation
    {
        internal SimpleOperation(PdfOperator operatorCode)
        {
            base.dfg(operatorCode);
        }
    }
}
