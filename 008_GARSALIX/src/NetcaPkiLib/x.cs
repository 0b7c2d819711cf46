/*
 * Connects a COM connection point for USB insert and pull-out notifications to .NET events. The
 * event provider wraps a connection-point container and looks up the connection point by interface
 * identifier on the first subscription. For each subscribed delegate it registers one sink helper
 * through Advise, keeping the helper and its cookie in a list. When the COM source calls
 * InsertEvent or PulloutEvent on a helper, the helper forwards the device interface and path to
 * its delegate. Removing the last subscription releases the connection point, so a later
 * subscription starts over with Init. Every add and remove locks on the provider instance.
 */
namespace NetcaPkiLib {
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IUSBMonitorEvents_SinkHelper : _IUSBMonitorEvents {
        /// <summary>
        /// The provider's add accessors fill just one of these two delegates per helper and leave
        /// the other null.
        /// </summary>
        public _IUSBMonitorEvents_InsertEventEventHandler m_InsertEventDelegate;
        public _IUSBMonitorEvents_PulloutEventEventHandler m_PulloutEventDelegate;
        /// <summary>
        /// Cookie returned by Advise; the remove accessors hand it to Unadvise to detach this
        /// helper.
        /// </summary>
        public int m_dwCookie;
        public void InsertEvent(int DevInterface, string InPath) {
            // A helper created for pull-out events has no insert delegate and returns here without
            // doing anything.
            if (this.m_InsertEventDelegate == null)
                return;
            this.m_InsertEventDelegate(DevInterface, InPath);
        }

        public void PulloutEvent(int DevInterface, string InPath) {
            if (this.m_PulloutEventDelegate == null)
                return;
            this.m_PulloutEventDelegate(DevInterface, InPath);
        }

        internal _IUSBMonitorEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_InsertEventDelegate = null;
            this.m_PulloutEventDelegate = null;
        }
    }

    internal sealed partial class _IUSBMonitorEvents_EventProvider : _IUSBMonitorEvents_Event, IDisposable {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Resolves the connection point and starts a fresh, empty helper list. The add accessors
        /// call it whenever m_ConnectionPoint is null, which includes after the last subscriber was
        /// removed.
        /// </summary>
        private void Init() {
            IConnectionPoint pCP;
            // This byte array is the interface identifier passed to FindConnectionPoint.
            Guid riid = new Guid(new byte[] { 0xda, 0xbf, 0x8d, 0xf7, 0x97, 0x93, 0x10, 0x43, 0xba, 0x2, 0xdc, 0x70, 0x2b, 0x86, 0xef, 0x58 });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out pCP);
            m_ConnectionPoint = pCP;
            m_aEventSinkHelpers = new ArrayList();
        }

        public event _IUSBMonitorEvents_InsertEventEventHandler InsertEvent {
            add {
                // Locking on this serialises add and remove for both events, since they share the
                // connection point and the helper list.
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        Init();
                    }
                    _IUSBMonitorEvents_SinkHelper _IUSBMonitorEvents_SinkHelper = new _IUSBMonitorEvents_SinkHelper();
                    int cookie;
                    // The cookie from Advise is stored on the helper so the matching remove can
                    // undo this registration.
                    m_ConnectionPoint.Advise(_IUSBMonitorEvents_SinkHelper, out cookie);
                    _IUSBMonitorEvents_SinkHelper.m_dwCookie = cookie;
                    _IUSBMonitorEvents_SinkHelper.m_InsertEventDelegate = value;
                    m_aEventSinkHelpers.Add(_IUSBMonitorEvents_SinkHelper);
                }
                finally {
                    Monitor.Exit(this);
                }
            }
            remove {
                Monitor.Enter(this);
                try {
                    // A null list means nothing is subscribed, so remove does nothing; a delegate
                    // that matches no helper also falls through without error.
                    if (m_aEventSinkHelpers != null) {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                _IUSBMonitorEvents_SinkHelper sinkHelper = (_IUSBMonitorEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Only helpers holding an insert delegate can match. The first
                                // equal one wins, so a delegate added twice needs two removals.
                                if (sinkHelper.m_InsertEventDelegate != null && sinkHelper.m_InsertEventDelegate.Equals(value)) {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // count was read before RemoveAt, so count <= 1 means the list
                                    // has just become empty. The connection point is then released
                                    // and both fields nulled, so the next add calls Init again.
                                    if (count <= 1) {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally {
                    Monitor.Exit(this);
                }
            }
        }

        public event _IUSBMonitorEvents_PulloutEventEventHandler PulloutEvent {
            add {
                Monitor.Enter(this);
                try {
                    if (m_ConnectionPoint == null) {
                        Init();
                    }
                    _IUSBMonitorEvents_SinkHelper _IUSBMonitorEvents_SinkHelper = new _IUSBMonitorEvents_SinkHelper();
                    int cookie;
                    m_ConnectionPoint.Advise(_IUSBMonitorEvents_SinkHelper, out cookie);
                    _IUSBMonitorEvents_SinkHelper.m_dwCookie = cookie;
                    _IUSBMonitorEvents_SinkHelper.m_PulloutEventDelegate = value;
                    m_aEventSinkHelpers.Add(_IUSBMonitorEvents_SinkHelper);
                }
                finally {
                    Monitor.Exit(this);
                }
            }
            remove {
                Monitor.Enter(this);
                try {
                    if (m_aEventSinkHelpers != null) {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                _IUSBMonitorEvents_SinkHelper sinkHelper = (_IUSBMonitorEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Same as the insert remove accessor, but it matches on the
                                // pull-out delegate only, so an insert subscription of an equal
                                // delegate is left in place.
                                if (sinkHelper.m_PulloutEventDelegate != null && sinkHelper.m_PulloutEventDelegate.Equals(value)) {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1) {
                                        Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            }
                            while (index < count);
                        }
                    }
                }
                finally {
                    Monitor.Exit(this);
                }
            }
        }

        public _IUSBMonitorEvents_EventProvider(object connectionPointContainer) {
            // The argument must implement IConnectionPointContainer or the cast throws
            // InvalidCastException; nothing is connected until the first add.
            m_ConnectionPointContainer = (IConnectionPointContainer)connectionPointContainer;
        }

        public void Dispose() {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
