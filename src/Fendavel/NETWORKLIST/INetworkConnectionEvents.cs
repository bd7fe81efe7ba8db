using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Outgoing interface for network connections: connectivity and property changes.
    /// </summary>
    [ComImport]
    [Guid("DCB00007-570F-4A9B-8D69-199FDBA5723B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INetworkConnectionEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NetworkConnectionConnectivityChanged([In] Guid connectionId, [In] NLM_CONNECTIVITY newConnectivity);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NetworkConnectionPropertyChanged([In] Guid connectionId, [In] NLM_CONNECTION_PROPERTY_CHANGE flags);
    }
}
