/*
 * Handler type matching PdfPosSignedEvent's empty signature; ComVisible(false) keeps it out of
 * COM.
 */
namespace BJCAPdfSealLib
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public delegate void _DBJCAPdfSealEvents_PdfPosSignedEventEventHandler();
}
