/*
 * Holds the result and status types that the TR64 layer exchanges with its callers, plus the
 * P/Invoke bindings to the native device library. Module declares every native entry point twice:
 * once with a _32 suffix against TOTR64I2Device3.dll and once with a _64 suffix against
 * TOTR64I2Device6.dll. Both use the same exported names and the Cdecl calling convention. Within a
 * family, the handle that Init writes through its ref argument is the value that FindRouters,
 * GetSSDPData, Break and Cleanup take. Adapter addresses go out as ANSI strings, and GetSSDPData
 * returns a pointer and a length through ref arguments instead of a managed string.
 */
using System;

namespace TRtrAgentI2 {

    /// <summary>
    /// TR64 Set Values Result
    /// </summary>
    public sealed class TR64I2SetParamValueResult
    {
        /// <summary>
        /// The constructor leaves this field and m_SetParameterStatus null; only methodResp is set
        /// up.
        /// </summary>
        public string m_SetParameterIdentifier;  
        public string m_SetParameterStatus;
        /// <summary>
        /// Holds the fault details of the method response. The constructor always allocates it, so
        /// it is non-null on a freshly built instance.
        /// </summary>
        public FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault methodResp;

        /// <summary>
        /// IRouterDetector's password check, WLAN set, PPP reset, reboot and easy-support commands
        /// all receive objects of this type by ref.
        /// </summary>
        public TR64I2SetParamValueResult()
        {
            methodResp = new FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault();
            // Gives a result that no command has written a defined state: new
            // TR64I2SetParamValueResult().methodResp.eResult equals E_METHODRESULT.UNKNOWN.
            methodResp.eResult = FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault.E_METHODRESULT.UNKNOWN;
        }
    }

    /// <summary>
    /// Connection Status of the Router
    /// </summary>
    public enum RTR_CONNECTION_STATUS
    {
        /// <summary>
        /// Values are numbered explicitly from 0 to 7, so casting an integer status to this enum
        /// keeps its meaning; for example, 3 maps to CONNECTED. UNCONFIGURED, at 0, is also the
        /// default value of the type.
        /// </summary>
        UNCONFIGURED=0,
        CONNECTING=1,
        AUTHENTICATING=2,
        CONNECTED=3,
        PENDING_DISCONNECTED=4,
        DISCONNECTING=5,
        DISCONNECTED=6,
        /// <summary>
        /// UNKNOWN is the highest value. An integer above 7 cast to this enum still succeeds but
        /// matches no named member.
        /// </summary>
        UNKNOWN=7
    }

    /// <summary>
    /// Kind of SSDP data to read
    /// </summary>
    internal enum SSDPDataType
    {
        /// <summary>
        /// Numbering starts at 1, so default(SSDPDataType), which is 0, names no member. These
        /// numbers are what GetSSDPData passes to the native library as a 32-bit integer, so
        /// renumbering changes which field is requested.
        /// </summary>
        Location=1,
        Server=2,
        ST=3,
        USN=4,
        RemoteMACAddress=5
    }

    /// <summary>
    /// Class with DLL Calls
    /// </summary>
    internal sealed class Module
    {
        //Init Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device6.dll", EntryPoint = "TOTR64I2Device_Init", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Int32 TOTR64I2Device_Init_64(ref IntPtr iInstance);
        //SSDP
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device3.dll", EntryPoint = "TOTR64I2Device_GetSSDPData", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_GetSSDPData_32(System.IntPtr iInstance, 
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] Int32 Index,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] SSDPDataType iType,
                ref System.IntPtr pchSSDPServerName, ref uint dwSSDPServerNameLen);

        //Break Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device3.dll", EntryPoint = "TOTR64I2Device_Break", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Int32 TOTR64I2Device_Break_32(System.IntPtr  iInstance);
         //Break Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device6.dll", EntryPoint = "TOTR64I2Device_Break", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern Int32 TOTR64I2Device_Break_64(System.IntPtr  iInstance);
        //-----------------------------LIBRARY COMMANDS-------------------------

        //Find Routers Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device3.dll", EntryPoint = "TOTR64I2Device_FindRouters", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_FindRouters_32(System.IntPtr iInstance,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string pszIPAddr,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int duration);
        //Init Thread Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device3.dll", EntryPoint = "TOTR64I2Device_Init_Thread", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_Init_Thread32(bool traceOn);
        //SSDP
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device6.dll", EntryPoint = "TOTR64I2Device_GetSSDPData", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_GetSSDPData_64(System.IntPtr iInstance,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int Index,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] SSDPDataType iType,
                ref System.IntPtr pchSSDPServerName, ref uint dwSSDPServerNameLen);
        //Cleanup Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device6.dll", EntryPoint = "TOTR64I2Device_Cleanup", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_Cleanup_64(System.IntPtr iInstance);
        //Init Thread Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device6.dll", EntryPoint = "TOTR64I2Device_Init_Thread", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_Init_Thread64(bool traceOn);
        //Find Routers Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device6.dll", EntryPoint = "TOTR64I2Device_FindRouters", CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_FindRouters_64(System.IntPtr iInstance,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string pszIPAddr,
                [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I4)] int duration);
        //Init Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device3.dll", EntryPoint = "TOTR64I2Device_Init", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_Init_32(ref System.IntPtr iInstance);
        //Cleanup Function
        [System.Runtime.InteropServices.DllImport(".\\TOTR64I2Device3.dll", EntryPoint = "TOTR64I2Device_Cleanup", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int TOTR64I2Device_Cleanup_32(System.IntPtr iInstance);
    }
}
