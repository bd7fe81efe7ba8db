/*
 * Declares two static P/Invoke classes over a native connector library: SoftPlugNative32 binds to
 * the DLL under .\driver and SoftPlugNative64 to the one under .\driver64. Both expose the same
 * thirteen methods with the same export names, signatures and Cdecl convention, so a caller picks
 * one class and makes identical calls on it. Strings go in as ANSI text, pointer-sized and 64-bit
 * values are passed by reference for the native side to fill, and each call returns the library's
 * raw int unchanged. The DLL is loaded on the first call, and a load failure throws
 * DllNotFoundException there.
 */
using System;
using System.Runtime.InteropServices;
using MInfraIS2Agents.Helper;

namespace Native
{
    #region Unmanaged DLL
    static class SoftPlugNative32
    {
        /// <summary>
        /// EntryPoint, not the C# method name, selects the native export, so a method can be
        /// renamed freely but each EntryPoint string must match the export exactly. Cdecl must
        /// match how the export was built; on x86 a mismatch corrupts the stack.
        /// </summary>
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "erge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetDriverVersion();

        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "erga", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Release();

        /// <summary>
        /// ref IntPtr passes the address of the caller's variable, so the native code can read its
        /// current value and write a new pointer-sized value back.
        /// </summary>
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "erre", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenHandle(ref IntPtr p0);

        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "errge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetLastError();

        /// <summary>
        /// IntPtr is 4 or 8 bytes depending on process bitness, but ulong is always 8 bytes, so the
        /// native parameter behind p1 must be a 64-bit unsigned type in both libraries.
        /// </summary>
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "effe", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetHandleInfo(ref IntPtr p0, ref ulong p1);

        /// <summary>
        /// UnmanagedType.Bool sends p1 as a 4-byte Win32 BOOL, 1 for true and 0 for false; a null
        /// string arrives at the native side as a null pointer.
        /// </summary>
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "efge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenNamedDevice(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.Bool)] bool p1,
            ref IntPtr p2,
            ref ulong p3
        );

        /// <summary>
        /// Strings are input only: the native side gets a temporary null-terminated ANSI copy, so
        /// changes it makes are not seen by the caller, and characters outside the system code page
        /// may not survive.
        /// </summary>
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "dffe", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenChannel(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            ref IntPtr p2
        );
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "dfgf", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int CreateChannel(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            ref IntPtr p2
        );
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "dfgg", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenChannelWithSize(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            ref IntPtr p2,
            ref ulong p3
        );
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "abcd", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenByPath(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            ref IntPtr p1
        );
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "dcba", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ApplyConfig(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1
        );
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "abab", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetParameter(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1
        );
        /// <summary>
        /// p4 travels as a pointer to a 32-bit int because UpgradeResult uses the default int type;
        /// Success is 0 and UnknownError is 8, so reordering or inserting members changes the
        /// meaning of native codes, and a native value above 8 arrives as an undeclared enum value
        /// rather than throwing.
        /// </summary>
        [DllImport(@".\driver\SoftPlugLibConnector3.dll", EntryPoint = "cfge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int UpgradeFirmware(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            [MarshalAs(UnmanagedType.LPStr)] string p2,
            [MarshalAs(UnmanagedType.LPStr)] string p3,
            ref UpgradeResult p4
        );
    }
    #endregion

    #region Unmanaged DLL(x64)
    /// <summary>
    /// Each declaration here must stay identical to its SoftPlugNative32 counterpart apart from the
    /// DLL path, or calls through the two classes diverge.
    /// </summary>
    static class SoftPlugNative64
    {
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "erge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetDriverVersion();
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "erga", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int Release();
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "erre", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenHandle(ref IntPtr p0);
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "errge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetLastError();
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "effe", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int GetHandleInfo(ref IntPtr p0, ref ulong p1);

        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "efge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenNamedDevice(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.Bool)] bool p1,
            ref IntPtr p2,
            ref ulong p3
        );

        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "dffe", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenChannel(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            ref IntPtr p2
        );
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "dfgf", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int CreateChannel(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            ref IntPtr p2
        );
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "dfgg", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenChannelWithSize(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            ref IntPtr p2,
            ref ulong p3
        );
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "abcd", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int OpenByPath(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            ref IntPtr p1
        );
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "dcba", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int ApplyConfig(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1
        );
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "abab", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int SetParameter(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1
        );
        /// <summary>
        /// Same int-sized enum-by-reference contract as the 32-bit UpgradeFirmware.
        /// </summary>
        [DllImport(@".\driver64\SoftPlugLibConnector6.dll", EntryPoint = "cfge", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int UpgradeFirmware(
            [MarshalAs(UnmanagedType.LPStr)] string p0,
            [MarshalAs(UnmanagedType.LPStr)] string p1,
            [MarshalAs(UnmanagedType.LPStr)] string p2,
            [MarshalAs(UnmanagedType.LPStr)] string p3,
            ref UpgradeResult p4
        );
    }
    #endregion
}
