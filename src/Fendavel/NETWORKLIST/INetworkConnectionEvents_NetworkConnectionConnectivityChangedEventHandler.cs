using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkConnectionEvents_Event.NetworkConnectionConnectivityChanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkConnectionEvents_NetworkConnectionConnectivityChangedEventHandler(Guid connectionId, NLM_CONNECTIVITY newConnectivity);
}
