/*
 * Declares Win32 entry points from kernel32 and user32, plus the managed delegate types that
 * GetProcAddress results are marshalled into. A caller can load a library, resolve an export by
 * name, and call it through a typed delegate. Several GetProcAddress declarations bind the same
 * export, each returning a different delegate type, so one overload exists per function shape.
 * Each delegate's parameter list must match the native function exactly, or the call corrupts the
 * stack or its arguments. The class holds only constants, static externs and nested types, so it
 * has no instance state.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Fendavel.MSystemHlp;

namespace App.Infrastructure
{
    internal sealed class NativeMethods
    {
        #region native code
        /// <summary>
        /// Value of the Windows PROCESS_QUERY_INFORMATION access right, suitable as dwDesiredAccess
        /// for OpenProcess.
        /// </summary>
        internal const uint ProcessQueryInformationAccess = 0x0400;
        internal const uint StandardAccessFlags = 0x0040;
        internal const int NoFlags = 0;

        /// <summary>
        /// Sets the calling thread's last-error code; ExactSpelling makes the runtime bind
        /// "SetLastError" without trying an A or W suffix.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
        internal static extern void SetLastError(uint dwErrCode);

        /// <summary>
        /// Returns nonzero on success and zero on failure; a handle returned by OpenProcess has to
        /// be released through this call.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
        internal static extern int CloseHandle(System.IntPtr hObject);

        /// <summary>
        /// Returns IntPtr.Zero on failure; bInheritHandle is a Win32 BOOL passed as int, so zero
        /// means not inheritable.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
        internal static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
        internal static extern uint GetCurrentProcessId();

        /// <summary>
        /// CharSet.Auto resolves to the Unicode LoadLibraryW on Windows NT. SetLastError = true
        /// keeps the error code so Marshal.GetLastWin32Error can read it after a zero return.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr LoadLibrary(string libraryName);

        /// <summary>
        /// The marshaller turns the returned function pointer into the declared delegate type.
        /// Names are marshalled as ANSI because GetProcAddress only accepts ANSI export names.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern QueryProcessInformationDelegate GetProcAddress(IntPtr hwnd, String procedureName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern QueryProcessDebugPortDelegate GetQueryDebugPortProc(IntPtr hwnd, String procedureName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern CheckRemoteDebuggerPresentDelegate GetCheckRemoteDebuggerProc(IntPtr hwnd, String procedureName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern IsDebuggerPresentDelegate GetIsDebuggerPresentProc(IntPtr hwnd, String procedureName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern OutputDebugStringDelegate GetOutputDebugStringProc(IntPtr hwnd, String procedureName);
        [DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        internal static extern EnumWindowsDelegate GetEnumWindowsProc(IntPtr hwnd, String procedureName);

        /// <summary>
        /// Copies at most nMaxCount characters into the builder, so its capacity must be at least
        /// nMaxCount; returns the number of characters copied, or zero on failure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
        internal static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder lpClassName, int nMaxCount);

        /// <summary>
        /// Six pointer-sized fields in sequential order, so the native size is 24 bytes in a 32-bit
        /// process and 48 bytes in a 64-bit one. Being a class, it is passed to native code as a
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal sealed class ProcessBasicInformation
        {
            internal IntPtr ExitStatus;
            internal IntPtr PebBaseAddress;
            internal IntPtr AffinityMask;
            internal IntPtr BasePriority;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;
        }

        /// <summary>
        /// ProcessInformationLength tells the native side how many bytes it may write; ReturnLength
        /// receives how many it actually wrote.
        /// </summary>
        internal delegate int QueryProcessInformationDelegate(IntPtr ProcessHandle, int ProcessInformationClass, ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);
        internal delegate int QueryProcessDebugPortDelegate(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);
        internal delegate int IsDebuggerPresentDelegate();
        /// <summary>
        /// LPStr marshals the string as a null-terminated ANSI buffer.
        /// </summary>
        internal delegate void OutputDebugStringDelegate([MarshalAs(UnmanagedType.LPStr)]string lpOutputString);
        /// <summary>
        /// pbDebuggerPresent is a 32-bit BOOL passed by reference; the native function writes the
        /// result into it.
        /// </summary>
        internal delegate int CheckRemoteDebuggerPresentDelegate(IntPtr hProcess, ref int pbDebuggerPresent);

        /// <summary>
        /// The callback returns nonzero to continue enumeration and zero to stop. The delegate
        /// instance must stay referenced until the enumerating call returns, or the garbage
        /// collector may collect it while native code still calls it.
        /// </summary>
        internal delegate int EnumWindowsProc(IntPtr wnd, IntPtr lParam);
        internal delegate int EnumWindowsDelegate(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        #endregion
    }
}
