using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// Outgoing interface of the Network List Manager: overall connectivity changes.
    /// </summary>
    [ComImport]
    [Guid("DCB00001-570F-4A9B-8D69-199FDBA5723B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface INetworkListManagerEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectivityChanged([In] NLM_CONNECTIVITY newConnectivity);
    }
}
