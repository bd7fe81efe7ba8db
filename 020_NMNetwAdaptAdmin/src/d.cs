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

		private static Hashtable switchTable;
    }
}
