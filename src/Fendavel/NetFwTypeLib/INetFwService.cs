// Interop declaration of the Windows Firewall COM API (hnetcfg.dll, netfw.h), as a type library import
// would give it; only the interfaces and members that the callers use, with the slots before them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    [ComImport, Guid("79FD57C8-908E-4A36-9888-D5B3F0A444CF"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwService
    {
        [DispId(1)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        NET_FW_SERVICE_TYPE_ Type { get; }
        [DispId(3)]
        bool Customized { get; }
        [DispId(4)]
        int IpVersion { get; set; }
        [DispId(5)]
        int Scope { get; set; }
        [DispId(6)]
        string RemoteAddresses { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(7)]
        bool Enabled { get; set; }
    }
}
