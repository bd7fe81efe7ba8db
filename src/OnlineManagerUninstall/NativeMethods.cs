/*
 * Declares Win32 entry points for inspecting processes and windows. Most functions are imported
 * directly from kernel32 and user32. GetProcAddress is imported six times under different method
 * names, each returning its own delegate type, so a function found by name in a module from
 * LoadLibrary can be called with typed arguments. ProcessBasicInformation is the buffer that
 * NtQueryInformationProcessDelegate fills.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using NMAppAdmin;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security.Cryptography;
using Fendavel.MSystemHlp;

namespace OnlineManager.Uninstall
{
  internal class NativeMethods
  {

    /// <summary>
    /// The caller passes an allocated ProcessBasicInformation, which as a class is marshalled by
    /// reference. ProcessInformationLength is the byte size of its six pointer fields: 24 in a
    /// 32-bit process and 48 in a 64-bit one.
    /// </summary>
    internal delegate int NtQueryInformationProcessDelegate (IntPtr ProcessHandle, int ProcessInformationClass, [OutAttribute] NativeMethods.ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, [OutAttribute] out uint ReturnLength);

    /// <summary>
    /// Same native shape as the delegate above, but the information buffer is a single uint
    /// returned through out instead of a structure.
    /// </summary>
    internal delegate int NtQueryDebugPortDelegate (IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

    /// <summary>
    /// 0x400, the PROCESS_QUERY_INFORMATION access right passed to OpenProcess.
    /// </summary>
    internal const uint ProcessQueryInformation = 1024u;
    internal const uint ExtendedAccessFlag = 64u;

    internal const int NoneFlag = 0;

    private static bool initialized;

    internal delegate int NoArgsDelegate ();

    internal delegate void OutputDebugStringDelegate ([In] [MarshalAs (UnmanagedType.LPStr)] string lpOutputString);

    /// <summary>
    /// The result comes back through the ref int, so the caller must pass an initialized variable;
    /// the returned int is a native BOOL.
    /// </summary>
    internal delegate int IsDebuggerPresentDelegate (IntPtr hProcess, ref int pbDebuggerPresent);

    /// <summary>
    /// EnumWindows keeps calling this back while it returns nonzero and stops at zero; the delegate
    /// instance must stay referenced until the enumeration ends.
    /// </summary>
    internal delegate int EnumWindowsProc (IntPtr wnd, IntPtr lParam);

    internal delegate int EnumWindowsDelegate (NativeMethods.EnumWindowsProc lpEnumFunc, IntPtr lParam);

    [DllImport ("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
    internal static extern void SetLastError ([In] uint errorCode);

    [DllImport ("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
    internal static extern int CloseHandle ([In] IntPtr handle);

    [DllImport ("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
    internal static extern IntPtr OpenProcess ([In] uint desiredAccess, [In] int inheritHandle, [In] uint processId);

    [DllImport ("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
    internal static extern uint GetCurrentProcessId ();

    /// <summary>
    /// CharSet.Auto binds to LoadLibraryW on Unicode Windows, and SetLastError lets
    /// Marshal.GetLastWin32Error explain a zero handle.
    /// </summary>
    [DllImport ("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
    internal static extern IntPtr LoadLibrary ([In] string fileName);

    /// <summary>
    /// GetProcAddress exists only in an ANSI form, hence CharSet.Ansi with ExactSpelling; the
    /// marshaller wraps the returned function pointer in the declared delegate type.
    /// </summary>
    [DllImport ("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
    internal static extern NativeMethods.NtQueryInformationProcessDelegate GetProcAddressNtQuery ([In] IntPtr module, [In] string procName);

    [DllImport ("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
    internal static extern NativeMethods.NtQueryDebugPortDelegate GetProcAddressNtDebugPort ([In] IntPtr module, [In] string procName);

    [DllImport ("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
    internal static extern NativeMethods.IsDebuggerPresentDelegate GetProcAddressIsDebuggerPresent ([In] IntPtr module, [In] string procName);

    [DllImport ("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
    internal static extern NativeMethods.NoArgsDelegate GetProcAddressNoArgs ([In] IntPtr module, [In] string procName);

    [DllImport ("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
    internal static extern NativeMethods.OutputDebugStringDelegate GetProcAddressOutputDebugString ([In] IntPtr module, [In] string procName);

    [DllImport ("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
    internal static extern NativeMethods.EnumWindowsDelegate GetProcAddressEnumWindows ([In] IntPtr module, [In] string procName);

    /// <summary>
    /// maxCount must not exceed the StringBuilder capacity; the return is the number of characters
    /// copied, and zero on failure.
    /// </summary>
    [DllImport ("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
    internal static extern int GetClassName ([In] IntPtr windowHandle, [Out] StringBuilder className, [In] int maxCount);

    public NativeMethods ()
    {
    }

    /// <summary>
    /// Sequential layout keeps the field order of the native PROCESS_BASIC_INFORMATION, six
    /// pointer-sized fields; reordering or adding fields would shift PebBaseAddress and
    /// UniqueProcessId.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses"), StructLayout (LayoutKind.Sequential)]
    internal class ProcessBasicInformation
    {
      internal IntPtr Reserved1;
      internal IntPtr PebBaseAddress;
      internal IntPtr Reserved2First;
      internal IntPtr Reserved2Second;
      internal IntPtr UniqueProcessId;
      internal IntPtr InheritedFromProcessId;

      public ProcessBasicInformation ()
      {
      }
    }
  }
}
