// Interop declaration of the Windows Firewall COM API (hnetcfg.dll, netfw.h), as a type library import
// would give it; only the interfaces and members that the callers use, with the slots before them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    [ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwProfile
    {
        [DispId(1)]
        int Type { get; }
        [DispId(2)]
        bool FirewallEnabled { get; set; }
        [DispId(3)]
        bool ExceptionsNotAllowed { get; set; }
        [DispId(4)]
        bool NotificationsDisabled { get; set; }
        [DispId(5)]
        bool UnicastResponsesToMulticastBroadcastDisabled { get; set; }
        [DispId(6)]
        object RemoteAdminSettings { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(7)]
        object IcmpSettings { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(8)]
        object GloballyOpenPorts { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(9)]
        INetFwServices Services { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
