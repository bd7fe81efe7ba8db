// Interop declaration of the Windows Firewall COM API (hnetcfg.dll, netfw.h), as a type library import
// would give it; only the interfaces and members that the callers use, with the slots before them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    public enum NET_FW_SERVICE_TYPE_
    {
        NET_FW_SERVICE_FILE_AND_PRINT = 0,
        NET_FW_SERVICE_UPNP = 1,
        NET_FW_SERVICE_REMOTE_DESKTOP = 2,
        NET_FW_SERVICE_NONE = 3,
        NET_FW_SERVICE_TYPE_MAX = 4
    }
}
