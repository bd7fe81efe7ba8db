using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NETWORKLIST
{
    /// <summary>
    /// A network the computer has connected to (netlistmgr.h), dual interface.
    /// </summary>
    [ComImport]
    [Guid("DCB00002-570F-4A9B-8D69-199FDBA5723B")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface INetwork
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void SetName([In] [MarshalAs(UnmanagedType.BStr)] string szNetworkNewName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SetDescription([In] [MarshalAs(UnmanagedType.BStr)] string szDescription);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        Guid GetNetworkId();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        NLM_DOMAIN_TYPE GetDomainType();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumNetworkConnections GetNetworkConnections();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void GetTimeCreatedAndConnected(out uint pdwLowDateTimeCreated, out uint pdwHighDateTimeCreated,
            out uint pdwLowDateTimeConnected, out uint pdwHighDateTimeConnected);

        [DispId(9)]
        bool IsConnectedToInternet { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(9)] get; }

        [DispId(10)]
        bool IsConnected { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(10)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        NLM_CONNECTIVITY GetConnectivity();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        NLM_NETWORK_CATEGORY GetCategory();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        void SetCategory([In] NLM_NETWORK_CATEGORY NewCategory);
    }
}
