using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkEvents_Event.NetworkConnectivityChanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkEvents_NetworkConnectivityChangedEventHandler(Guid networkId, NLM_CONNECTIVITY newConnectivity);
}
