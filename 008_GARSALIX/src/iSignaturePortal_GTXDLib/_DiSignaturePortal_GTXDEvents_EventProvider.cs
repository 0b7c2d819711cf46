/*
 * Connects managed subscribers to a COM object's outgoing event interface. The constructor keeps
 * the wrapped object as a connection point container. Init must run before the connection point or
 * the sink list is used, since only Init sets them.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace iSignaturePortal_GTXDLib
{
 
    internal sealed partial class _DiSignaturePortal_GTXDEvents_EventProvider : _DiSignaturePortal_GTXDEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            IConnectionPoint point;
            Guid gIID = new Guid(new byte[] { 0x68, 0xa7, 0xf1, 0xf4, 0x27, 90, 0x5f, 0x40, 150, 20, 0x24, 0xeb, 0xf6, 0x9b, 0x12, 0xa8 });
            // The interface ID goes in by ref, and the matching connection point comes back as an
            // out value.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref gIID, out point);
            this.m_ConnectionPoint = (IConnectionPoint) point;
            this.m_aEventSinkHelpers = new ArrayList();
        }

        public _DiSignaturePortal_GTXDEvents_EventProvider(object RCWObject)
        {
            // This cast throws InvalidCastException if the object is not a connection point
            // container.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) RCWObject;
        }

        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
