using System;
using NMNetwAdaptAdmin.Internal;

namespace NMNetwAdaptAdmin
{
	/// <summary>
	/// Start of the elevated adapter helper: one task from the command line, its result as the exit code.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Guid deviceGuid;
			bool activate;
			IntPtr windowHandle;
			switch (CommandLineSwitches.Parse(args, out deviceGuid, out activate, out windowHandle))
			{
				case NMNetwAdaptAdminTasks.EnableNWAdapter:
					return (int)AdapterAdmin.EnableAdapter(deviceGuid, activate);
				case NMNetwAdaptAdminTasks.EnableNwAdapterDHCP:
					return (int)AdapterAdmin.EnableDhcp(deviceGuid);
				case NMNetwAdaptAdminTasks.OpenTcpIpPropertiesDlg:
					return (int)AdapterAdmin.OpenTcpIpPropertiesDialog(deviceGuid, windowHandle);
				default:
					return (int)NMNetwAdaptAdmin_ReturnValues.InvalidCmdLine;
			}
		}
	}
}
