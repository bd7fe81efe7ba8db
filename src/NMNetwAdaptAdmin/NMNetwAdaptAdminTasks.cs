using System;
using System.Collections;

namespace NMNetwAdaptAdmin
{
	/// <summary>
	/// InvalidCmdLine is 0, so an unset value reads as an invalid command line.
	/// </summary>
	public enum NMNetwAdaptAdminTasks : uint
	{
		InvalidCmdLine,
		EnableNwAdapterDHCP,
		EnableNWAdapter,
		OpenTcpIpPropertiesDlg
	}

	/// <summary>
	/// These are process exit codes. The values have gaps, so compare them by value.
	/// </summary>
	public enum NMNetwAdaptAdmin_ReturnValues
	{
        Success = 0,
        Access_Denied = 2,
        Unknown_Failure = 8,
        InvalidCmdLine = 26,
        UserBreak = 27,
        Invalid_Path = 28,
        ExeNotFound = 29,
        ERROR_OPEN_FILES = 30,
        ERROR_INVALID_PARAMETER = 31
	}
}

namespace NMNetwAdaptAdmin.Internal
{
	internal static class CommandLineSwitches
	{
		private const string EnableDhcpSwitch = "/EnableDHCP";

		private const string EnableNwAdapterSwitch = "/EnableNwAdapter";

		private const string OpenTcpIpPropertiesDlgSwitch = "/OpenTcpIpPropertiesDlg";

		private const string DeviceGuidSwitch = "/DeviceGuid:";

		private const string ActivateSwitch = "/Activate:";

		private const string WindowHandleSwitch = "/WindowHandle:";

		private static Hashtable switchTable;

		static CommandLineSwitches()
		{
			switchTable = new Hashtable(StringComparer.OrdinalIgnoreCase);
			switchTable[EnableDhcpSwitch] = NMNetwAdaptAdminTasks.EnableNwAdapterDHCP;
			switchTable[EnableNwAdapterSwitch] = NMNetwAdaptAdminTasks.EnableNWAdapter;
			switchTable[OpenTcpIpPropertiesDlgSwitch] = NMNetwAdaptAdminTasks.OpenTcpIpPropertiesDlg;
		}

		/// <summary>
		/// One task switch and the value switches that task needs; anything else, a second task, a
		/// value that does not parse or a missing value gives InvalidCmdLine.
		/// </summary>
		internal static NMNetwAdaptAdminTasks Parse(string[] args, out Guid deviceGuid, out bool activate, out IntPtr windowHandle)
		{
			NMNetwAdaptAdminTasks task = NMNetwAdaptAdminTasks.InvalidCmdLine;
			deviceGuid = Guid.Empty;
			activate = false;
			windowHandle = IntPtr.Zero;
			bool hasGuid = false, hasActivate = false, hasHandle = false;
			foreach (string arg in args ?? new string[0])
			{
				long handle;
				if (switchTable.ContainsKey(arg) && task == NMNetwAdaptAdminTasks.InvalidCmdLine)
					task = (NMNetwAdaptAdminTasks)switchTable[arg];
				else if (StartsWith(arg, DeviceGuidSwitch) && !hasGuid && Guid.TryParse(arg.Substring(DeviceGuidSwitch.Length), out deviceGuid))
					hasGuid = true;
				else if (StartsWith(arg, ActivateSwitch) && !hasActivate && bool.TryParse(arg.Substring(ActivateSwitch.Length), out activate))
					hasActivate = true;
				else if (StartsWith(arg, WindowHandleSwitch) && !hasHandle && long.TryParse(arg.Substring(WindowHandleSwitch.Length), out handle))
				{
					windowHandle = new IntPtr(handle);
					hasHandle = true;
				}
				else
					return NMNetwAdaptAdminTasks.InvalidCmdLine;
			}
			bool complete = hasGuid && hasActivate == (task == NMNetwAdaptAdminTasks.EnableNWAdapter)
				&& hasHandle == (task == NMNetwAdaptAdminTasks.OpenTcpIpPropertiesDlg);
			return complete ? task : NMNetwAdaptAdminTasks.InvalidCmdLine;
		}

		private static bool StartsWith(string arg, string valueSwitch)
		{
			return arg.StartsWith(valueSwitch, StringComparison.OrdinalIgnoreCase);
		}
    }
}
