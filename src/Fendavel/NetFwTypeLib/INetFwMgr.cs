// Interop declaration of the Windows Firewall COM API (hnetcfg.dll, netfw.h), as a type library import
// would give it; only the interfaces and members that the callers use, with the slots before them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    [ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwMgr
    {
        [DispId(1)]
        INetFwPolicy LocalPolicy { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
