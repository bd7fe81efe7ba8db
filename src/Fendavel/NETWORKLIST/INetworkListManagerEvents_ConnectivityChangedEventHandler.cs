using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkListManagerEvents_Event.ConnectivityChanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkListManagerEvents_ConnectivityChangedEventHandler(NLM_CONNECTIVITY newConnectivity);
}
