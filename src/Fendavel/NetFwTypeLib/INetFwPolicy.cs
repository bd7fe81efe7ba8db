// Interop declaration of the Windows Firewall COM API (hnetcfg.dll, netfw.h), as a type library import
// would give it; only the interfaces and members that the callers use, with the slots before them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    [ComImport, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwPolicy
    {
        [DispId(1)]
        INetFwProfile CurrentProfile { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
