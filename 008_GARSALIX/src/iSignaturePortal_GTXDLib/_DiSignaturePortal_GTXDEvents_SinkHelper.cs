/*
 * Declares a hidden sink class that implements the event interface and carries a public cookie
 * field, which starts at zero when the sink is created.
 */
namespace iSignaturePortal_GTXDLib
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DiSignaturePortal_GTXDEvents_SinkHelper : _DiSignaturePortal_GTXDEvents
    {
        public int m_dwCookie;

        internal _DiSignaturePortal_GTXDEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }
}
