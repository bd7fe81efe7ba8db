/*
 * Connects Windows Network List Manager COM connection-point events to .NET event handlers, and
 * declares the COM interfaces used to enumerate networks and connections and to report property
 * errors. For each callback interface, a sink helper class implements the COM interface and
 * forwards each call to the one delegate it holds. A matching event source class wraps an
 * IConnectionPointContainer: every += creates a new helper and registers it with Advise, and every
 * -= finds the matching helper and calls Unadvise. Each source keeps one helper list and one
 * connection point, shared by all of its events. Init creates them on an add when none is held,
 * and they are released when the last helper is removed. Add and remove both lock on the source
 * instance, so registrations on one source run one at a time.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using NETWORKLIST;

namespace NETWORKLIST
{
    /// <summary>
    /// Implements the COM connectivity callback interface. ClassInterfaceType.None stops any extra
    /// class interface from being generated, so COM sees only the implemented event interface, and
    /// FHidden hides the type in type-library browsers. The event source creates one instance per
    /// handler registration, so each instance carries exactly one delegate and one cookie.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class INetworkListManagerEvents_SinkHelper : INetworkListManagerEvents
    {
        /// <summary>
        /// Internal, so only code in this assembly creates helpers. The cookie stays 0 and the
        /// delegate stays null until the add accessor fills them in after Advise succeeds.
        /// </summary>
        internal INetworkListManagerEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ConnectivityChangedDelegate = null;
        }

        /// <summary>
        /// The Network List Manager calls this through the connection point. When no delegate has
        /// been set, the call is ignored.
        /// </summary>
        public void ConnectivityChanged(NLM_CONNECTIVITY newConnectivity)
        {
                if (m_ConnectivityChangedDelegate != null)
                {
                    m_ConnectivityChangedDelegate(newConnectivity);
                }
        }

        /// <summary>
        /// The handler this helper forwards to. The remove accessor finds the helper to drop by
        /// comparing this field with the delegate being removed.
        /// </summary>
        public INetworkListManagerEvents_ConnectivityChangedEventHandler m_ConnectivityChangedDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper. Passing it unchanged to
        /// Unadvise cancels exactly this registration and no other.
        /// </summary>
        public int m_dwCookie;
    }
}

namespace NetworkMonitor
{
    internal sealed partial class NetworkListManagerEventSource : INetworkListManagerEvents_Event, IDisposable
    {
        /// <summary>
        /// The argument must implement IConnectionPointContainer. Otherwise the cast throws
        /// InvalidCastException here, at construction, rather than at the first subscription.
        /// </summary>
        public NetworkListManagerEventSource(object obj)
        {
            source = (IConnectionPointContainer)obj;
        }

        /// <summary>
        /// Each += creates its own sink and its own Advise registration. Subscribing the same
        /// delegate twice gives two helpers, so the handler runs twice per notification until it
        /// has been removed twice.
        /// </summary>
        public event INetworkListManagerEvents_ConnectivityChangedEventHandler ConnectivityChanged
        {
            add
            {
                // Locking on the instance serializes add and remove. This keeps the lazy setup of
                // the connection point and helper list from running twice, and keeps the list from
                // changing while remove walks it.
                Monitor.Enter(this);
                try
                {
                    // Init runs whenever no connection point is held, which means on the first
                    // subscription and again after the last handler was removed. The lines below
                    // depend on it leaving both m_connectionPoint and m_aHelpers non-null.
                    if (m_connectionPoint == null)
                        Init();
                    INetworkListManagerEvents_SinkHelper sinkHelper = new INetworkListManagerEvents_SinkHelper();
                    int num = 0;
                    // If Advise throws, the helper is never added to the list, and the finally
                    // block still releases the lock.
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    // The delegate is set only after Advise returns. A callback that arrives in
                    // between finds the field null and is dropped by the helper's null check.
                    sinkHelper.m_ConnectivityChangedDelegate = value;
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            // Only the first helper whose delegate equals value is unadvised. Delegate.Equals
            // compares invocation lists, so a separate delegate instance wrapping the same method
            // and target still matches. Removing a delegate that was never added changes nothing.
            remove
            {
                Monitor.Enter(this);
                try
                {
                    // A null list means nothing is subscribed, either because no add has happened
                    // or because the last removal released everything.
                    if (m_aHelpers != null)
                    {
                        // count is the list size taken before any removal, and RemoveAt does not
                        // update it. The loop therefore breaks right after its single removal.
                        int count = m_aHelpers.Count;
                        int num = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkListManagerEvents_SinkHelper sinkHelper =
                                    (INetworkListManagerEvents_SinkHelper)m_aHelpers[num];
                                // Helpers whose field is null fail this test and are skipped.
                                if (sinkHelper.m_ConnectivityChangedDelegate != null &&
                                    sinkHelper.m_ConnectivityChangedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num);
                                    // The helper leaves the list first and its COM registration is
                                    // cancelled second, both still under the lock.
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // Because count was read before RemoveAt, count <= 1 means the
                                    // list is now empty. Example: with helpers h1 and h2, removing
                                    // h2 gives count 2, a match at index 1, and an Unadvise of
                                    // h2's cookie, and the point is kept. Removing h1 next gives
                                    // count 1, so the connection point is released, both fields
                                    // are reset, and the next add calls Init again.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num;
                            } while (num < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        private IConnectionPointContainer source;

        /// <summary>
        /// Helpers currently advised, in subscription order. It is null until the first add and
        /// null again after the last removal.
        /// </summary>
        private ArrayList m_aHelpers;

        /// <summary>
        /// The single connection point that every helper of this source is advised on. Null means
        /// no registration is active.
        /// </summary>
        private IConnectionPoint m_connectionPoint;

        /// <summary>
        /// Calls Finalize and then GC.SuppressFinalize, so the runtime does not run this object's
        /// finalizer again after Dispose.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}

namespace NETWORKLIST
{
    /// <summary>
    /// Sink for four per-network notifications. The event source sets exactly one of the four
    /// delegate fields on each instance. A registration therefore delivers only the event it was
    /// created for, and the other three callbacks find null delegates and do nothing.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class INetworkEvents_SinkHelper : INetworkEvents
    {
        /// <summary>
        /// All four delegates start null, so a callback that arrives before the add accessor sets
        /// one is ignored.
        /// </summary>
        internal INetworkEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_NetworkAddedDelegate = null;
            m_NetworkDeletedDelegate = null;
            m_NetworkConnectivityChangedDelegate = null;
            m_NetworkPropertyChangedDelegate = null;
        }

        /// <summary>
        /// Forwarded only by a helper created through the NetworkAdded event.
        /// </summary>
        public void NetworkAdded(Guid networkId)
        {
                if (m_NetworkAddedDelegate != null)
                {
                    m_NetworkAddedDelegate(networkId);
                }
        }

        /// <summary>
        /// Forwarded only by a helper created through NetworkDeleted. networkId is passed on as
        /// received.
        /// </summary>
        public void NetworkDeleted(Guid networkId)
        {
                if (m_NetworkDeletedDelegate != null)
                {
                    m_NetworkDeletedDelegate(networkId);
                }
        }

        /// <summary>
        /// Passes both the network id and its new connectivity value to the handler unchanged.
        /// </summary>
        public void NetworkConnectivityChanged(Guid networkId, NLM_CONNECTIVITY newConnectivity)
        {
                if (m_NetworkConnectivityChangedDelegate != null)
                {
                    m_NetworkConnectivityChangedDelegate(networkId, newConnectivity);
                }
        }

        /// <summary>
        /// flags is handed to the handler as received. The handler has to test it to learn which
        /// properties changed.
        /// </summary>
        public void NetworkPropertyChanged(Guid networkId, NLM_NETWORK_PROPERTY_CHANGE flags)
        {
                if (m_NetworkPropertyChangedDelegate != null)
                {
                    m_NetworkPropertyChangedDelegate(networkId, flags);
                    return;
                }
        }

        /// <summary>
        /// Only the field for the event this helper was added through is non-null. Each remove
        /// accessor tests only its own field, so a helper created for another event never matches
        /// it.
        /// </summary>
        public INetworkEvents_NetworkAddedEventHandler m_NetworkAddedDelegate;

        public INetworkEvents_NetworkDeletedEventHandler m_NetworkDeletedDelegate;

        public INetworkEvents_NetworkConnectivityChangedEventHandler m_NetworkConnectivityChangedDelegate;

        public INetworkEvents_NetworkPropertyChangedEventHandler m_NetworkPropertyChangedDelegate;

        /// <summary>
        /// Cookie from Advise. All four events share one connection point, so cookies from
        /// different events sit side by side in the same helper list.
        /// </summary>
        public int m_dwCookie;
    }
}

namespace NetworkMonitor
{
    internal sealed partial class NetworkEventSource : INetworkEvents_Event, IDisposable
    {
        /// <summary>
        /// As with the other sources, the cast fails immediately when the object is not a
        /// connection point container.
        /// </summary>
        public NetworkEventSource(object obj)
        {
            source = (IConnectionPointContainer)obj;
        }

        /// <summary>
        /// Every handler of all four events goes through the same connection point and list, so the
        /// point stays alive while any of the events has a subscriber.
        /// </summary>
        public event INetworkEvents_NetworkAddedEventHandler NetworkAdded
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    // Init is needed only when no handler of any of the four events is registered.
                    if (m_connectionPoint == null)
                        Init();
                    INetworkEvents_SinkHelper sinkHelper = new INetworkEvents_SinkHelper();
                    int num = 0;
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_NetworkAddedDelegate = value;
                    // The list holds helpers of all four kinds together, in the order they were
                    // added.
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            // Looks only at m_NetworkAddedDelegate, so a helper registered for another event is
            // passed over even if it wraps the same method.
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (m_aHelpers != null)
                    {
                        int count = m_aHelpers.Count;
                        int num1 = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkEvents_SinkHelper sinkHelper = (INetworkEvents_SinkHelper)m_aHelpers[num1];
                                if (sinkHelper.m_NetworkAddedDelegate != null &&
                                    sinkHelper.m_NetworkAddedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num1);
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // count covers helpers of all four events. The connection
                                    // point is released only when this was the last helper of any
                                    // kind; removing the last NetworkAdded handler while a
                                    // NetworkDeleted handler remains keeps it.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num1;
                            } while (num1 < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern as NetworkAdded, with matching keyed on the deleted-network delegate field.
        /// </summary>
        public event INetworkEvents_NetworkDeletedEventHandler NetworkDeleted
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (m_connectionPoint == null)
                        Init();
                    INetworkEvents_SinkHelper sinkHelper = new INetworkEvents_SinkHelper();
                    int num = 0;
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_NetworkDeletedDelegate = value;
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            // The release below applies only when this helper was the last one across all four
            // events.
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (m_aHelpers != null)
                    {
                        int count = m_aHelpers.Count;
                        int num1 = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkEvents_SinkHelper sinkHelper = (INetworkEvents_SinkHelper)m_aHelpers[num1];
                                if (sinkHelper.m_NetworkDeletedDelegate != null &&
                                    sinkHelper.m_NetworkDeletedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num1);
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num1;
                            } while (num1 < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern again, storing the handler in the connectivity field so only connectivity
        /// callbacks reach it.
        /// </summary>
        public event INetworkEvents_NetworkConnectivityChangedEventHandler NetworkConnectivityChanged
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (m_connectionPoint == null)
                        Init();
                    INetworkEvents_SinkHelper sinkHelper = new INetworkEvents_SinkHelper();
                    int num = 0;
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_NetworkConnectivityChangedDelegate = value;
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            // Matching uses only the connectivity field, and helpers of other events are skipped.
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (m_aHelpers != null)
                    {
                        int count = m_aHelpers.Count;
                        int num1 = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkEvents_SinkHelper sinkHelper = (INetworkEvents_SinkHelper)m_aHelpers[num1];
                                if (sinkHelper.m_NetworkConnectivityChangedDelegate != null &&
                                    sinkHelper.m_NetworkConnectivityChangedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num1);
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num1;
                            } while (num1 < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The last of the four events. Its helpers forward only property-change callbacks.
        /// </summary>
        public event INetworkEvents_NetworkPropertyChangedEventHandler NetworkPropertyChanged
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (m_connectionPoint == null)
                        Init();
                    INetworkEvents_SinkHelper sinkHelper = new INetworkEvents_SinkHelper();
                    int num = 0;
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_NetworkPropertyChangedDelegate = value;
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            // Removal follows the shared rule: first match only, and release only once the list
            // held a single helper.
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (m_aHelpers != null)
                    {
                        int count = m_aHelpers.Count;
                        int num1 = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkEvents_SinkHelper sinkHelper = (INetworkEvents_SinkHelper)m_aHelpers[num1];
                                if (sinkHelper.m_NetworkPropertyChangedDelegate != null &&
                                    sinkHelper.m_NetworkPropertyChangedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num1);
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num1;
                            } while (num1 < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        private IConnectionPointContainer source;

        /// <summary>
        /// Mixed list of helpers for all four events. Each remove accessor skips entries whose own
        /// delegate field is null.
        /// </summary>
        private ArrayList m_aHelpers;

        /// <summary>
        /// Shared by all four events. It becomes null again only when the combined helper count
        /// drops to zero.
        /// </summary>
        private IConnectionPoint m_connectionPoint;

        /// <summary>
        /// Same disposal sequence as the other sources: Finalize, then suppression of the runtime
        /// finalizer.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}

namespace NETWORKLIST
{
    /// <summary>
    /// Sink for per-connection notifications. Like the other helpers, each instance carries one
    /// delegate and one cookie.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class INetworkConnectionEvents_SinkHelper : INetworkConnectionEvents
    {
        /// <summary>
        /// Both delegates start null, and the event source later sets exactly one of them.
        /// </summary>
        internal INetworkConnectionEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_NetworkConnectionConnectivityChangedDelegate = null;
            m_NetworkConnectionPropertyChangedDelegate = null;
        }

        /// <summary>
        /// connectionId identifies a connection rather than a network. The new connectivity value
        /// is passed through unchanged.
        /// </summary>
        public void NetworkConnectionConnectivityChanged(Guid connectionId, NLM_CONNECTIVITY newConnectivity)
        {
                if (m_NetworkConnectionConnectivityChangedDelegate != null)
                {
                    m_NetworkConnectionConnectivityChangedDelegate(connectionId, newConnectivity);
                }
        }

        /// <summary>
        /// flags is forwarded as received, and the call is ignored when this helper was created for
        /// the connectivity event.
        /// </summary>
        public void NetworkConnectionPropertyChanged(Guid connectionId, NLM_CONNECTION_PROPERTY_CHANGE flags)
        {
                if (m_NetworkConnectionPropertyChangedDelegate != null)
                {
                    m_NetworkConnectionPropertyChangedDelegate(connectionId, flags);
                    return;
                }
        }

        /// <summary>
        /// Set only on helpers added through NetworkConnectionConnectivityChanged.
        /// </summary>
        public INetworkConnectionEvents_NetworkConnectionConnectivityChangedEventHandler
            m_NetworkConnectionConnectivityChangedDelegate;

        /// <summary>
        /// Set only on helpers added through NetworkConnectionPropertyChanged.
        /// </summary>
        public INetworkConnectionEvents_NetworkConnectionPropertyChangedEventHandler
            m_NetworkConnectionPropertyChangedDelegate;

        /// <summary>
        /// Advise cookie used by the remove accessors to cancel this registration.
        /// </summary>
        public int m_dwCookie;
    }
}

namespace NetworkMonitor
{
    internal sealed partial class NetworkConnectionEventSource : INetworkConnectionEvents_Event, IDisposable
    {
        /// <summary>
        /// The cast fails at construction when the object is not a connection point container.
        /// </summary>
        public NetworkConnectionEventSource(object obj)
        {
            source = (IConnectionPointContainer)obj;
        }

        /// <summary>
        /// Shares the helper list and connection point with NetworkConnectionPropertyChanged, so
        /// the point outlives the last handler of this event while the other event still has
        /// subscribers.
        /// </summary>
        public event INetworkConnectionEvents_NetworkConnectionConnectivityChangedEventHandler
            NetworkConnectionConnectivityChanged
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (m_connectionPoint == null)
                        Init();
                    INetworkConnectionEvents_SinkHelper sinkHelper = new INetworkConnectionEvents_SinkHelper();
                    int num = 0;
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_NetworkConnectionConnectivityChangedDelegate = value;
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (m_aHelpers != null)
                    {
                        int count = m_aHelpers.Count;
                        int num1 = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkConnectionEvents_SinkHelper sinkHelper =
                                    (INetworkConnectionEvents_SinkHelper)m_aHelpers[num1];
                                // Only helpers created for this event have this field set, so
                                // property-change helpers never match here.
                                if (sinkHelper.m_NetworkConnectionConnectivityChangedDelegate != null &&
                                    sinkHelper.m_NetworkConnectionConnectivityChangedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num1);
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // count spans helpers of both connection events, so release
                                    // happens only when no handler of either event remains.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num1;
                            } while (num1 < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Registers through the same connection point, keyed on the property-change delegate
        /// field.
        /// </summary>
        public event INetworkConnectionEvents_NetworkConnectionPropertyChangedEventHandler
            NetworkConnectionPropertyChanged
        {
            add
            {
                Monitor.Enter(this);
                try
                {
                    if (m_connectionPoint == null)
                        Init();
                    INetworkConnectionEvents_SinkHelper sinkHelper = new INetworkConnectionEvents_SinkHelper();
                    int num = 0;
                    m_connectionPoint.Advise(sinkHelper, out num);
                    sinkHelper.m_dwCookie = num;
                    sinkHelper.m_NetworkConnectionPropertyChangedDelegate = value;
                    m_aHelpers.Add(sinkHelper);
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
            remove
            {
                Monitor.Enter(this);
                try
                {
                    if (m_aHelpers != null)
                    {
                        int count = m_aHelpers.Count;
                        int num1 = 0;
                        if (0 < count)
                        {
                            do
                            {
                                INetworkConnectionEvents_SinkHelper sinkHelper =
                                    (INetworkConnectionEvents_SinkHelper)m_aHelpers[num1];
                                if (sinkHelper.m_NetworkConnectionPropertyChangedDelegate != null &&
                                    sinkHelper.m_NetworkConnectionPropertyChangedDelegate.Equals(value))
                                {
                                    m_aHelpers.RemoveAt(num1);
                                    m_connectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                    // As above, the connection point is kept while any
                                    // connectivity handler remains in the shared list.
                                    if (count <= 1)
                                    {
                                        Marshal.ReleaseComObject(m_connectionPoint);
                                        m_connectionPoint = null;
                                        m_aHelpers = null;
                                    }

                                    break;
                                }

                                ++num1;
                            } while (num1 < count);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this);
                }
            }
        }

        private IConnectionPointContainer source;

        /// <summary>
        /// Holds helpers of both connection events; it is null whenever neither event has a
        /// subscriber.
        /// </summary>
        private ArrayList m_aHelpers;

        private IConnectionPoint m_connectionPoint;

        /// <summary>
        /// Runs Finalize and then stops the runtime from finalizing this object later.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}

namespace NETWORKLIST
{
    /// <summary>
    /// Dual COM interface, callable through IDispatch or the vtable, that enumerates network
    /// connections. Because it derives from IEnumerable, foreach can walk the connections through
    /// GetEnumerator.
    /// </summary>
    [ComImport]
    [Guid("DCB00006-570F-4A9B-8D69-199FDBA5723B")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IEnumNetworkConnections : IEnumerable
    {
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM, the standard automation id for a collection's enumerator.
        /// The new modifier hides IEnumerable.GetEnumerator, so the call goes to the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Asks for up to celt items, but rgelt is a single interface out parameter, so only one
        /// item fits per call. pceltFetched receives how many were returned, which is fewer than
        /// celt once the sequence ends.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Next([In] uint celt, [MarshalAs(UnmanagedType.Interface)] out INetworkConnection rgelt,
            [In] [Out] ref uint pceltFetched);

        /// <summary>
        /// Advances past celt items without returning them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Skip([In] uint celt);

        /// <summary>
        /// Moves the enumerator back to the start of the sequence.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Reset();

        /// <summary>
        /// Returns a separate enumerator whose position can advance independently of this one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumNetworkConnections Clone();
    }
}

namespace NETWORKLIST
{
    /// <summary>
    /// Same enumeration shape as IEnumNetworkConnections, yielding networks instead of connections.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("DCB00003-570F-4A9B-8D69-199FDBA5723B")]
    public interface IEnumNetworks : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        new IEnumerator GetEnumerator();

        /// <summary>
        /// Like the connection enumerator, it returns one INetwork per call through rgelt and
        /// reports the fetched count in pceltFetched.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Next([In] uint celt, [MarshalAs(UnmanagedType.Interface)] out INetwork rgelt,
            [In] [Out] ref uint pceltFetched);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Skip([In] uint celt);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Reset();

        /// <summary>
        /// Returns a separate enumerator over the same networks.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumNetworks Clone();
    }
}

namespace NETWORKLIST
{
    /// <summary>
    /// IUnknown-only interface with no IDispatch support, through which an object reports an error
    /// tied to a named property.
    /// </summary>
    [ComImport]
    [Guid("3127CA40-446E-11CE-8135-00AA004BB851")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorLog
    {
        /// <summary>
        /// pszPropName is marshalled as a null-terminated UTF-16 string. EXCEPINFO is passed by
        /// reference and carries the error description.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddError([In] [MarshalAs(UnmanagedType.LPWStr)] string pszPropName, [In] ref stdole.EXCEPINFO pExcepInfo);
    }
}
