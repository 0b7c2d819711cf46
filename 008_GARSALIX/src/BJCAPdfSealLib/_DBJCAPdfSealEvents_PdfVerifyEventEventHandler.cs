/*
 * Handler type matching PdfVerifyEvent, which receives its integer result unchanged; it is hidden
 * from COM.
 */
namespace BJCAPdfSealLib
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DBJCAPdfSealEvents_PdfVerifyEventEventHandler(int verifyResult);
}
