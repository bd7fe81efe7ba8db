using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// The events of INetworkConnectionEvents as .NET events.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(INetworkConnectionEvents), typeof(NetworkMonitor.NetworkConnectionEventSource))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface INetworkConnectionEvents_Event
    {
        event INetworkConnectionEvents_NetworkConnectionConnectivityChangedEventHandler NetworkConnectionConnectivityChanged;

        event INetworkConnectionEvents_NetworkConnectionPropertyChangedEventHandler NetworkConnectionPropertyChanged;
    }
}
