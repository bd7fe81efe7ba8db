using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// The events of INetworkEvents as .NET events.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(INetworkEvents), typeof(NetworkMonitor.NetworkEventSource))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface INetworkEvents_Event
    {
        event INetworkEvents_NetworkAddedEventHandler NetworkAdded;

        event INetworkEvents_NetworkDeletedEventHandler NetworkDeleted;

        event INetworkEvents_NetworkConnectivityChangedEventHandler NetworkConnectivityChanged;

        event INetworkEvents_NetworkPropertyChangedEventHandler NetworkPropertyChanged;
    }
}
