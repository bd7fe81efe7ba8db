using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkEvents_Event.NetworkAdded.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkEvents_NetworkAddedEventHandler(Guid networkId);
}
