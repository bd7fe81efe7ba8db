using System;
using System.Management;

namespace NMNetwAdaptAdmin.Internal
{
	/// <summary>
	/// The three adapter tasks: WMI Win32_NetworkAdapter / Win32_NetworkAdapterConfiguration, and the shell's
	/// Network Connections folder for the TCP/IP properties.
	/// </summary>
	internal static class AdapterAdmin
	{
		/// <summary>
		/// Shell folder "Network Connections"; its items are the adapters, named by their device GUID.
		/// </summary>
		private const string NetworkConnectionsFolder = "::{7007ACC7-3202-11D1-AAD2-00805FC1270E}";

		internal static NMNetwAdaptAdmin_ReturnValues EnableAdapter(Guid deviceGuid, bool activate)
		{
			return InvokeOnAdapter("SELECT * FROM Win32_NetworkAdapter WHERE GUID = '" + deviceGuid.ToString("B") + "'", activate ? "Enable" : "Disable");
		}

		internal static NMNetwAdaptAdmin_ReturnValues EnableDhcp(Guid deviceGuid)
		{
			return InvokeOnAdapter("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE SettingID = '" + deviceGuid.ToString("B") + "'", "EnableDHCP");
		}

		/// <summary>
		/// The device GUID in the query comes from Guid.ToString, so it cannot carry other WQL.
		/// </summary>
		private static NMNetwAdaptAdmin_ReturnValues InvokeOnAdapter(string query, string method)
		{
			try
			{
				using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
				{
					foreach (ManagementObject adapter in searcher.Get())
					{
						object result = adapter.InvokeMethod(method, null);
						return ToReturnValue(Convert.ToUInt32(result));
					}
				}
				return NMNetwAdaptAdmin_ReturnValues.ERROR_INVALID_PARAMETER;
			}
			catch (UnauthorizedAccessException)
			{
				return NMNetwAdaptAdmin_ReturnValues.Access_Denied;
			}
			catch (ManagementException mex)
			{
				return mex.ErrorCode == ManagementStatus.AccessDenied ? NMNetwAdaptAdmin_ReturnValues.Access_Denied : NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
			}
			catch (Exception)
			{
				return NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
			}
		}

		/// <summary>
		/// A WMI method result that is one of the exit codes passes through; 1 (done, restart needed) is success;
		/// any other is an unknown failure.
		/// </summary>
		internal static NMNetwAdaptAdmin_ReturnValues ToReturnValue(uint wmiResult)
		{
			if (wmiResult == 1)
				return NMNetwAdaptAdmin_ReturnValues.Success;
			if (Enum.IsDefined(typeof(NMNetwAdaptAdmin_ReturnValues), (int)wmiResult))
				return (NMNetwAdaptAdmin_ReturnValues)wmiResult;
			return NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
		}

		/// <summary>
		/// Opens the adapter's properties from the Network Connections folder, where the TCP/IP settings are,
		/// in front of the caller's window.
		/// </summary>
		internal static NMNetwAdaptAdmin_ReturnValues OpenTcpIpPropertiesDialog(Guid deviceGuid, IntPtr windowHandle)
		{
			try
			{
				Type shellType = Type.GetTypeFromProgID("Shell.Application");
				if (shellType == null)
					return NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
				dynamic shell = Activator.CreateInstance(shellType);
				dynamic folder = shell.NameSpace(NetworkConnectionsFolder);
				if (folder == null)
					return NMNetwAdaptAdmin_ReturnValues.Invalid_Path;
				string guid = deviceGuid.ToString("B");
				foreach (dynamic item in folder.Items())
				{
					string path = item.Path;
					if (path != null && path.IndexOf(guid, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						NativeWindow.SetForegroundWindow(windowHandle);
						item.InvokeVerb("properties");
						return NMNetwAdaptAdmin_ReturnValues.Success;
					}
				}
				return NMNetwAdaptAdmin_ReturnValues.Invalid_Path;
			}
			catch (UnauthorizedAccessException)
			{
				return NMNetwAdaptAdmin_ReturnValues.Access_Denied;
			}
			catch (Exception)
			{
				return NMNetwAdaptAdmin_ReturnValues.Unknown_Failure;
			}
		}

		private static class NativeWindow
		{
			[System.Runtime.InteropServices.DllImport("user32.dll")]
			internal static extern bool SetForegroundWindow(IntPtr hWnd);
		}
	}
}
