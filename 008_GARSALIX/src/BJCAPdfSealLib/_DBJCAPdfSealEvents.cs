/*
 * Declares the dispatch-only event interface that a COM seal component calls back on. Calls arrive
 * by dispatch ID, and three of the events pass an integer result through unchanged.
 */
namespace BJCAPdfSealLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must match the type library's event interface, or connection points will not bind
    /// to it.
    /// </summary>
    [Guid("8442AAA8-310B-49CC-8860-315E094D2715"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
    public interface _DBJCAPdfSealEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        void PdfPosSignedEvent();
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PdfSignedEvent(int signResult);
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PdfRemovedEvent(int removeResult);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void PdfVerifyEvent(int verifyResult);
    }
}
