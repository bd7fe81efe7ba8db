using System;

namespace Fendavel.RtrAgent.SSDPx86Api
{
    /// <summary>
    /// The SSDP discovery calls of the native TOTR64Device3.dll, imported in the global Module (040 Module.cs).
    /// </summary>
    class Module
    {
        public static int TOTR64Device_Init(ref IntPtr iInstance, bool traceOn) { return global::Module.InitDevice3(ref iInstance, traceOn); }
        public static int TOTR64Device_FindRouterEx(string pszIPAddr, int duration, IntPtr iInstance) { return global::Module.FindRouterExDevice3(pszIPAddr, duration, iInstance); }
        public static int TOTR64Device_FindRouterExEx(string pszGatewayAddr, string pszIPAddr, int duration, IntPtr iInstance) { return global::Module.FindRouterExExDevice3(pszGatewayAddr, pszIPAddr, duration, iInstance); }
        public static int TOTR64Device_GetSSDPData(int Index, int iType, ref IntPtr lpBuf, ref int dwSize, IntPtr iInstance) { return global::Module.GetSsdpDataDevice3(Index, iType, ref lpBuf, ref dwSize, iInstance); }
        public static int TOTR64Device_GetServiceList(int Index, ref IntPtr pchServiceList, ref int dwServiceListLen, ref IntPtr pchIPwPort, ref int dwIPwPortLen, IntPtr iInstance) { return global::Module.GetServiceListDevice3(Index, ref pchServiceList, ref dwServiceListLen, ref pchIPwPort, ref dwIPwPortLen, iInstance); }
        public static int TOTR64Device_Cleanup(IntPtr iInstance) { return global::Module.CleanupDevice3(iInstance); }
        public static int TOTR64Device_Break(IntPtr iInstance) { return global::Module.BreakDevice3(iInstance); }
    }
}
