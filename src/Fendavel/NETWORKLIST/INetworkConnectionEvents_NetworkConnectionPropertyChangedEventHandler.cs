using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkConnectionEvents_Event.NetworkConnectionPropertyChanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkConnectionEvents_NetworkConnectionPropertyChangedEventHandler(Guid connectionId, NLM_CONNECTION_PROPERTY_CHANGE flags);
}
