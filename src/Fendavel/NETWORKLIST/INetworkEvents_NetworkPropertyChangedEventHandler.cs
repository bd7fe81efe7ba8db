using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkEvents_Event.NetworkPropertyChanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkEvents_NetworkPropertyChangedEventHandler(Guid networkId, NLM_NETWORK_PROPERTY_CHANGE flags);
}
