using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Outgoing interface for networks: added, deleted, connectivity and property changes.
    /// </summary>
    [ComImport]
    [Guid("DCB00004-570F-4A9B-8D69-199FDBA5723B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INetworkEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NetworkAdded([In] Guid networkId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NetworkDeleted([In] Guid networkId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NetworkConnectivityChanged([In] Guid networkId, [In] NLM_CONNECTIVITY newConnectivity);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void NetworkPropertyChanged([In] Guid networkId, [In] NLM_NETWORK_PROPERTY_CHANGE flags);
    }
}
