// Interop declaration of the Windows Firewall COM API (hnetcfg.dll, netfw.h), as a type library import
// would give it; only the interfaces and members that the callers use, with the slots before them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    [ComImport, Guid("98325047-C671-4174-8D81-DEFCD3F03186"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwPolicy2
    {
        [DispId(1)]
        int CurrentProfileTypes { get; }
        [DispId(2)]
        bool get_FirewallEnabled(NET_FW_PROFILE_TYPE2_ profileType);
        [DispId(2)]
        void set_FirewallEnabled(NET_FW_PROFILE_TYPE2_ profileType, bool enabled);
        [DispId(3)]
        object get_ExcludedInterfaces(NET_FW_PROFILE_TYPE2_ profileType);
        [DispId(3)]
        void set_ExcludedInterfaces(NET_FW_PROFILE_TYPE2_ profileType, object interfaces);
        [DispId(4)]
        bool get_BlockAllInboundTraffic(NET_FW_PROFILE_TYPE2_ profileType);
        [DispId(4)]
        void set_BlockAllInboundTraffic(NET_FW_PROFILE_TYPE2_ profileType, bool block);
        [DispId(5)]
        bool get_NotificationsDisabled(NET_FW_PROFILE_TYPE2_ profileType);
        [DispId(5)]
        void set_NotificationsDisabled(NET_FW_PROFILE_TYPE2_ profileType, bool disabled);
        [DispId(6)]
        bool get_UnicastResponsesToMulticastBroadcastDisabled(NET_FW_PROFILE_TYPE2_ profileType);
        [DispId(6)]
        void set_UnicastResponsesToMulticastBroadcastDisabled(NET_FW_PROFILE_TYPE2_ profileType, bool disabled);
        [DispId(7)]
        object Rules { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(8)]
        object ServiceRestriction { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(9)]
        void EnableRuleGroup(int profileTypesBitmask, [MarshalAs(UnmanagedType.BStr)] string group, bool enable);
        [DispId(10)]
        bool IsRuleGroupEnabled(int profileTypesBitmask, [MarshalAs(UnmanagedType.BStr)] string group);
    }
}
