using System;

namespace Fendavel.RtrAgent.SSDPx64Api
{
    /// <summary>
    /// The SSDP discovery calls of the native TOTR64Device6.dll, imported in the global Module (040 Module.cs).
    /// </summary>
    class Module
    {
        public static int TOTR64Device_Init(ref IntPtr iInstance, bool traceOn) { return global::Module.TOTR64Device_Init(ref iInstance, traceOn); }
        public static int TOTR64Device_FindRouterEx(string pszIPAddr, int duration, IntPtr iInstance) { return global::Module.TOTR64Device_FindRouterEx(pszIPAddr, duration, iInstance); }
        public static int TOTR64Device_FindRouterExEx(string pszGatewayAddr, string pszIPAddr, int duration, IntPtr iInstance) { return global::Module.TOTR64Device_FindRouterExEx(pszGatewayAddr, pszIPAddr, duration, iInstance); }
        public static int TOTR64Device_GetSSDPData(int Index, int iType, ref IntPtr lpBuf, ref int dwSize, IntPtr iInstance) { return global::Module.TOTR64Device_GetSSDPData(Index, iType, ref lpBuf, ref dwSize, iInstance); }
        public static int TOTR64Device_GetServiceList(int Index, ref IntPtr pchServiceList, ref int dwServiceListLen, ref IntPtr pchIPwPort, ref int dwIPwPortLen, IntPtr iInstance) { return global::Module.TOTR64Device_GetServiceList(Index, ref pchServiceList, ref dwServiceListLen, ref pchIPwPort, ref dwIPwPortLen, iInstance); }
        public static int TOTR64Device_Cleanup(IntPtr iInstance) { return global::Module.TOTR64Device_Cleanup(iInstance); }
        public static int TOTR64Device_Break(IntPtr iInstance) { return global::Module.TOTR64Device_Break(iInstance); }
    }
}
