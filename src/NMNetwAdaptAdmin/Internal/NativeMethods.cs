using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace NMNetwAdaptAdmin.Internal
{
	internal class LookupTables
	{
		private static readonly Hashtable firstTable = new Hashtable();

		private static readonly Hashtable secondTable = new Hashtable();
	}

	internal class RuntimeModule
	{
	}

	/// <summary>
	/// Raw bytes of a manifest resource, read once by the static constructor.
	/// </summary>
	internal class EmbeddedData
	{
		internal static readonly byte[] Data;

		static EmbeddedData()
		{
			bool flag = EmbeddedData.Data != null;
			if (!flag)
			{
				EmbeddedData.Data = StreamHelper.ReadAll(EmbeddedData.GetResourceStream());
			}
		}

		private static Stream GetResourceStream()
		{
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			// The resource name is the assembly name written twice, so "Tool" gives "ToolTool".
			// GetManifestResourceStream returns null when no such resource exists.
			return executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + executingAssembly.GetName().Name);
		}
	}

	internal class SupportModule
	{
	}

	internal partial class StreamHelper
	{
	}

	internal class NativeMethods
	{
		/// <summary>
		/// These are OpenProcess access rights: 1024 (0x400) is PROCESS_QUERY_INFORMATION and 64
		/// (0x40) is PROCESS_DUP_HANDLE.
		/// </summary>
		internal const uint ProcessQueryInformation = 1024U;

		internal const uint ProcessDupHandle = 64U;

		internal const int ProcessBasicInformationClass = 0;

		private static bool flag;

		[DllImport("kernel32.dll", EntryPoint = "SetLastError", ExactSpelling = true)]
		internal static extern void SetLastError(uint errorCode);

		[DllImport("kernel32.dll", EntryPoint = "CloseHandle", ExactSpelling = true)]
		internal static extern int CloseHandle(IntPtr handle);

		[DllImport("kernel32.dll", EntryPoint = "OpenProcess", ExactSpelling = true)]
		internal static extern IntPtr OpenProcess(uint desiredAccess, int inheritHandle, uint processId);

		[DllImport("kernel32.dll", EntryPoint = "GetCurrentProcessId", ExactSpelling = true)]
		internal static extern uint GetCurrentProcessId();

		/// <summary>
		/// CharSet.Auto binds the wide LoadLibrary on Windows NT. SetLastError lets
		/// Marshal.GetLastWin32Error report why a load failed.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		internal static extern IntPtr LoadLibrary(string fileName);

		/// <summary>
		/// GetProcAddress is declared several times, each returning a different delegate type, so
		/// the marshaller wraps the export in that delegate. GetProcAddress exists only in ANSI
		/// form, hence ExactSpelling and CharSet.Ansi.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.QueryBasicInformation GetQueryBasicInformation(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.QueryDebugPort GetQueryDebugPort(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.CheckRemoteDebuggerPresent GetCheckRemoteDebuggerPresent(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.IsDebuggerPresent GetIsDebuggerPresent(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.OutputDebugString GetOutputDebugString(IntPtr module, string procName);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", ExactSpelling = true, CharSet = CharSet.Ansi)]
		internal static extern NativeMethods.EnumWindows GetEnumWindows(IntPtr module, string procName);

		/// <summary>
		/// maxCount is the StringBuilder capacity in characters, including the terminating null.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetClassName", CharSet = CharSet.Auto)]
		internal static extern int GetClassName(IntPtr wnd, StringBuilder className, int maxCount);

		/// <summary>
		/// Six IntPtr fields in sequence make the size 24 bytes in a 32-bit process and 48 in a
		/// 64-bit one. The length passed with it must match.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal class ProcessBasicInformation
		{
			internal IntPtr ExitStatus;

			internal IntPtr PebBaseAddress;

			internal IntPtr AffinityMask;

			internal IntPtr BasePriority;

			internal IntPtr UniqueProcessId;

			internal IntPtr InheritedFromUniqueProcessId;
		}

		internal delegate int QueryBasicInformation(IntPtr ProcessHandle, int ProcessInformationClass, NativeMethods.ProcessBasicInformation ProcessInformation, uint ProcessInformationLength, out uint ReturnLength);

		internal delegate int QueryDebugPort(IntPtr ProcessHandle, int ProcessInformationClass, out uint debugPort, uint ProcessInformationLength, out uint ReturnLength);

		internal delegate int IsDebuggerPresent();

		internal delegate void OutputDebugString([MarshalAs(UnmanagedType.LPStr)] string lpOutputString);

		internal delegate int CheckRemoteDebuggerPresent(IntPtr hProcess, ref int pbDebuggerPresent);

		/// <summary>
		/// Return nonzero to continue the enumeration and zero to stop it.
		/// </summary>
		internal delegate int EnumWindowsCallback(IntPtr wnd, IntPtr lParam);

		internal delegate int EnumWindows(NativeMethods.EnumWindowsCallback lpEnumFunc, IntPtr lParam);
	}
}
