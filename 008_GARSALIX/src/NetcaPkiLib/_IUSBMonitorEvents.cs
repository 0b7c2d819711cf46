/*
 * Declares a dispatch-only COM interface with two methods, each of which receives an integer Type
 * and a BSTR string sn. Because the interface is IDispatch-only, callers reach these methods by
 * dispatch IDs 1 and 2, not by vtable position.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetcaPkiLib
{
    [Guid("F78DBFDA-9397-4310-BA02-DC702B86EF58")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface _IUSBMonitorEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void InsertEvent([In] int Type, [In][MarshalAs(UnmanagedType.BStr)] string sn);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void PulloutEvent([In] int Type, [In][MarshalAs(UnmanagedType.BStr)] string sn);
    }
}
