/*
 * Declares P/Invoke bindings to two native libraries that export the same set of cdecl functions,
 * each returning an int status code. Init writes an instance handle through its ref parameter.
 * That handle is then passed as the last argument to every other call of the same library, through
 * Cleanup. The find calls take address strings and a duration. The two query calls hand back data
 * through ref pointer and length pairs that the caller must read from native memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

internal sealed class Module
{
    //**********************************************************
    // imported functions
    //**********************************************************

    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int TOTR64Device_Cleanup(IntPtr iInstance);

    /// <summary>
    /// A managed bool without MarshalAs is marshalled as a four-byte Win32 BOOL, so traceOn arrives
    /// as 0 or 1 in a 32-bit value.
    /// </summary>
    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl)]
    public static extern int TOTR64Device_Init(ref IntPtr iInstance, bool traceOn);

    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
    public static extern int TOTR64Device_Break(IntPtr iInstance);

    /// <summary>
    /// Both strings go out as null-terminated ANSI buffers. Duration is marshalled as an unsigned
    /// 32-bit value, so a negative int such as -1 arrives as 4294967295.
    /// </summary>
    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int TOTR64Device_FindRouterExEx(
        [MarshalAs(UnmanagedType.LPStr)] string pszGatewayAddr, [MarshalAs(UnmanagedType.LPStr)] string pszIPAddr
        , [MarshalAs(UnmanagedType.U4)] int duration
        , IntPtr iInstance);

    /// <summary>
    /// The native side writes a buffer pointer into lpBuf and its length into dwSize, and the
    /// managed caller copies the bytes from that pointer, for example with Marshal.Copy, before
    /// using them.
    /// </summary>
    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int TOTR64Device_GetSSDPData(
        [MarshalAs(UnmanagedType.U4)] int Index, [MarshalAs(UnmanagedType.U4)] int iType
        , ref IntPtr lpBuf, ref int dwSize
        , IntPtr iInstance);

    /// <summary>
    /// Fills two separate native buffers in one call, each paired with its own length
    /// out-parameter, and takes Index as an unsigned 32-bit value.
    /// </summary>
    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int TOTR64Device_GetServiceList([MarshalAs(UnmanagedType.U4)] int Index, ref IntPtr pchServiceList, ref int dwServiceListLen, ref IntPtr pchIPwPort, ref int dwIPwPortLen, IntPtr iInstance);

    [DllImport(".\\TOTR64Device6.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int TOTR64Device_FindRouterEx([MarshalAs(UnmanagedType.LPStr)] string pszIPAddr, [MarshalAs(UnmanagedType.U4)] int duration, IntPtr iInstance);

    /// <summary>
    /// These bind to the second library's exports of identical names. EntryPoint lets them carry
    /// distinct C# names, since two externs with the same name and signature cannot share one
    /// class.
    /// </summary>
    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_Cleanup", CallingConvention = CallingConvention.Cdecl)]
    public static extern int CleanupDevice3(IntPtr iInstance);

    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_Init", CallingConvention = CallingConvention.Cdecl)]
    public static extern int InitDevice3(ref IntPtr iInstance, bool traceOn);

    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_Break", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
    public static extern int BreakDevice3(IntPtr iInstance);

    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_FindRouterExEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int FindRouterExExDevice3(
        [MarshalAs(UnmanagedType.LPStr)] string pszGatewayAddr, [MarshalAs(UnmanagedType.LPStr)] string pszIPAddr
        , [MarshalAs(UnmanagedType.U4)] int duration
        , IntPtr iInstance);

    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_GetSSDPData", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int GetSsdpDataDevice3(
        [MarshalAs(UnmanagedType.U4)] int Index, [MarshalAs(UnmanagedType.U4)] int iType
        , ref IntPtr lpBuf, ref int dwSize
        , IntPtr iInstance);

    /// <summary>
    /// Same buffer contract as GetServiceList above: two pointer and length pairs written by the
    /// native side.
    /// </summary>
    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_GetServiceList", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int GetServiceListDevice3([MarshalAs(UnmanagedType.U4)] int Index, ref IntPtr pchServiceList, ref int dwServiceListLen, ref IntPtr pchIPwPort, ref int dwIPwPortLen, IntPtr iInstance);

    [DllImport(".\\TOTR64Device3.dll", EntryPoint = "TOTR64Device_FindRouterEx", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
    public static extern int FindRouterExDevice3([MarshalAs(UnmanagedType.LPStr)] string pszIPAddr, [MarshalAs(UnmanagedType.U4)] int duration, IntPtr iInstance);
}
