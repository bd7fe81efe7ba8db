using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// A connection of a network adapter to a network (netlistmgr.h), dual interface.
    /// </summary>
    [ComImport]
    [Guid("DCB00005-570F-4A9B-8D69-199FDBA5723B")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface INetworkConnection
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        INetwork GetNetwork();

        [DispId(2)]
        bool IsConnectedToInternet { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(2)] get; }

        [DispId(3)]
        bool IsConnected { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(3)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        NLM_CONNECTIVITY GetConnectivity();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        Guid GetConnectionId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        Guid GetAdapterId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        NLM_DOMAIN_TYPE GetDomainType();
    }
}
