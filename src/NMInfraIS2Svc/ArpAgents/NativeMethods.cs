/*
 * Declares kernel32 and user32 entry points for opening and closing process handles and reading
 * the current process id, plus delegate types for functions looked up at run time. GetProcAddress
 * is imported several times under different names, and each import returns a different delegate
 * type, so the marshaller turns the found function pointer straight into a callable delegate of
 * that shape. ProcessBasicInformation gives the managed layout of the basic process record that
 * the query delegate fills.
 */
using System;
using System.Text;
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace ArpAgents {
  // debugger attach is detecter
  internal sealed class NativeMethods {
    //-------------------------------------------------
    // system api import
    [DllImport("kernel32.dll",EntryPoint = "SetLastError",ExactSpelling=true)] internal static extern void SetLastError(uint errorCode);
    /// <summary>
    /// Releases handles obtained from OpenProcess; every opened handle needs a matching close.
    /// </summary>
    [DllImport("kernel32.dll",EntryPoint = "CloseHandle",ExactSpelling=true)] internal static extern int CloseHandle(IntPtr handle);
    /// <summary>
    /// Access rights are OR-ed from the constants below, for example ProcessQueryInformation |
    /// ProcessVmRead = 0x440.
    /// </summary>
    [DllImport("kernel32.dll",EntryPoint = "OpenProcess",ExactSpelling=true)] internal static extern IntPtr OpenProcess(uint desiredAccess,int inheritHandle,uint processId);
    [DllImport("kernel32.dll",EntryPoint = "GetCurrentProcessId",ExactSpelling=true)] internal static extern uint GetCurrentProcessId();

    //-------------------------------------------------
    // unmanaged api import
    [DllImport("kernel32.dll",EntryPoint = "LoadLibrary",CharSet = CharSet.Auto,SetLastError=true)] internal static extern IntPtr LoadLibrary(string fileName);
    /// <summary>
    /// Same native GetProcAddress as the imports that follow; only the declared return delegate
    /// type differs, and it must match the real signature of the named export.
    /// </summary>
    [DllImport("kernel32.dll",EntryPoint = "GetProcAddress",CharSet = CharSet.Ansi,ExactSpelling=true)] internal static extern NativeMethods.QueryProcessInformationDelegate GetProcAddressQuery(IntPtr module,string procName);
    [DllImport("kernel32.dll",EntryPoint = "GetProcAddress",CharSet = CharSet.Ansi,ExactSpelling=true)] internal static extern NativeMethods.QueryDebugPortDelegate GetProcAddressDebugPort(IntPtr module,string procName);
    [DllImport("kernel32.dll",EntryPoint = "GetProcAddress",CharSet = CharSet.Ansi,ExactSpelling=true)] internal static extern NativeMethods.CheckRemoteDebuggerDelegate GetProcAddressDebuggerCheck(IntPtr module,string procName);
    [DllImport("kernel32.dll",EntryPoint = "GetProcAddress",CharSet = CharSet.Ansi,ExactSpelling=true)] internal static extern NativeMethods.NoArgIntDelegate GetProcAddressNoArg(IntPtr module,string procName);
    [DllImport("kernel32.dll",EntryPoint = "GetProcAddress",CharSet = CharSet.Ansi,ExactSpelling=true)] internal static extern NativeMethods.OutputDebugStringDelegate GetProcAddressOutputDebugString(IntPtr module,string procName);
    [DllImport("kernel32.dll",EntryPoint = "GetProcAddress",CharSet = CharSet.Ansi,ExactSpelling=true)] internal static extern NativeMethods.EnumWindowsDelegate GetProcAddressEnumWindows(IntPtr module,string procName);
    /// <summary>
    /// Copies a window's class name into className, up to maxCount characters, and returns the
    /// number of characters copied, or 0 on failure.
    /// </summary>
    [DllImport("user32.dll",EntryPoint = "GetClassName",CharSet = CharSet.Auto)] internal static extern int GetClassName(IntPtr hWnd,StringBuilder className,int maxCount);

    // api's constants & definitions ...
    internal const uint ProcessQueryInformation = 0x00000400;
    internal const uint ProcessVmRead = 0x00000040;
    internal const int NoFlags = 0;
    /// <summary>
    /// A sequential class is marshalled as a pointer to its fields, so the query delegate can fill
    /// it in place. Its six pointer-sized fields give a size that differs between 32-bit and 64-bit
    /// processes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal sealed class ProcessBasicInformation
    {
      internal IntPtr ExitStatus;
      internal IntPtr PebBaseAddress;
      internal IntPtr AffinityMask;
      internal IntPtr BasePriority;
      internal IntPtr UniqueProcessId;
      internal IntPtr InheritedFromProcessId;
    }
    /// <summary>
    /// The ProcessInformationClass value selects which record is written. The length argument must
    /// equal the size of the buffer passed.
    /// </summary>
    internal delegate int QueryProcessInformationDelegate(IntPtr ProcessHandle,int ProcessInformationClass,NativeMethods.ProcessBasicInformation ProcessInformation,uint ProcessInformationLength,out uint ReturnLength);
    internal delegate int QueryDebugPortDelegate(IntPtr ProcessHandle,int ProcessInformationClass,out uint debugPort,uint ProcessInformationLength,out uint ReturnLength);
    internal delegate int NoArgIntDelegate();
    internal delegate void OutputDebugStringDelegate([MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] string lpOutputString);
    internal delegate int CheckRemoteDebuggerDelegate(IntPtr hProcess,ref int pbDebuggerPresent);
    /// <summary>
    /// Callback that receives each window handle along with the caller's lParam.
    /// </summary>
    internal delegate int EnumWindowsProc(IntPtr wnd,IntPtr lParam);
    internal delegate int EnumWindowsDelegate(EnumWindowsProc lpEnumFunc,IntPtr lParam);
  }
}
