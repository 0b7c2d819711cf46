/*
 * Declares two delegates whose signatures match InsertEvent and PulloutEvent of
 * _IUSBMonitorEvents, and ComVisible(false) keeps them hidden from COM.
 */
using System;
using System.Runtime.InteropServices;

namespace NetcaPkiLib
{
    [ComVisible(false)]
    public delegate void _IUSBMonitorEvents_InsertEventEventHandler([In] int Type, [In][MarshalAs(UnmanagedType.BStr)] string sn);

    [ComVisible(false)]
    public delegate void _IUSBMonitorEvents_PulloutEventEventHandler([In] int Type, [In][MarshalAs(UnmanagedType.BStr)] string sn);
}
