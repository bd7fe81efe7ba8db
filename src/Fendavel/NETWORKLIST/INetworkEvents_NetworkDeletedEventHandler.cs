using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Handler of INetworkEvents_Event.NetworkDeleted.
    /// </summary>
    [ComVisible(false)]
    public delegate void INetworkEvents_NetworkDeletedEventHandler(Guid networkId);
}
