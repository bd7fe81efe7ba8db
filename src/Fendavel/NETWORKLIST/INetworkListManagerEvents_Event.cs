using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// The events of INetworkListManagerEvents as .NET events.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(INetworkListManagerEvents), typeof(NetworkMonitor.NetworkListManagerEventSource))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface INetworkListManagerEvents_Event
    {
        event INetworkListManagerEvents_ConnectivityChangedEventHandler ConnectivityChanged;
    }
}
