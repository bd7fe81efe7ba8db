using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>Opens the system dialogs of the control panel and the shell.</summary>
    public static class SystemControlPanel
    {
        /// <summary>Tabs of the Internet Options (inetcpl.cpl), by index.</summary>
        public enum IESettingsProperty
        {
            General = 0,
            Security = 1,
            Privacy = 2,
            Content = 3,
            Connections = 4,
            Programs = 5,
            Advanced = 6,
        }

        /// <summary>Tabs of the Phone and Modem options (telephon.cpl), by index.</summary>
        public enum TelephoneAndModemProperty
        {
            TAM_DialingRules = 0,
            TAM_Modems = 1,
            TAM_Advanced = 2,
        }

        /// <summary>The Network Connections folder.</summary>
        private const string NetworkConnectionsFolder = "::{7007ACC7-3202-11D1-AAD2-00805FC1270E}";

        private const uint SEE_MASK_INVOKEIDLIST = 0x0000000C;
        private const uint SEE_MASK_NOCLOSEPROCESS = 0x00000040;
        private const int SW_SHOWNORMAL = 1;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHELLEXECUTEINFO
        {
            public int cbSize;
            public uint fMask;
            public IntPtr hwnd;
            public string lpVerb;
            public string lpFile;
            public string lpParameters;
            public string lpDirectory;
            public int nShow;
            public IntPtr hInstApp;
            public IntPtr lpIDList;
            public string lpClass;
            public IntPtr hkeyClass;
            public uint dwHotKey;
            public IntPtr hIcon;
            public IntPtr hProcess;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ShellExecuteEx(ref SHELLEXECUTEINFO lpExecInfo);

        /// <summary>
        /// Opens the properties of the network connection of the adapter with this GUID
        /// ("{...}" or without braces) through the Network Connections folder.
        /// </summary>
        public static SystemErrorCodes OpenDevicePropertiesDlg(string adapterGuid)
        {
            Guid guid;
            if (!Guid.TryParse(adapterGuid, out guid))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            SHELLEXECUTEINFO info = new SHELLEXECUTEINFO();
            info.cbSize = Marshal.SizeOf(typeof(SHELLEXECUTEINFO));
            info.fMask = SEE_MASK_INVOKEIDLIST;
            info.lpVerb = "properties";
            info.lpFile = "shell:" + NetworkConnectionsFolder + "\\::" + guid.ToString("B").ToUpperInvariant();
            info.nShow = SW_SHOWNORMAL;
            if (!ShellExecuteEx(ref info))
                return (SystemErrorCodes)Marshal.GetLastWin32Error();
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>Opens Windows Update (the settings page on Windows 10, else its control panel).</summary>
        public static bool OpenWindowsUpdateDlg()
        {
            if (OSInfo.IsOsWin10())
                return Start("ms-settings:windowsupdate", null, true);
            if (OSInfo.IsOSWinXP())
                return Start("wupdmgr.exe", null, true);
            return Start("control.exe", "/name Microsoft.WindowsUpdate", false);
        }

        public static bool OpenNetworkConnectionsDlg()
        {
            return Start("control.exe", "ncpa.cpl", false);
        }

        /// <summary>Opens the Internet Options on the given tab.</summary>
        public static bool OpenInternetSettingsDlg(IESettingsProperty tab)
        {
            return Start("rundll32.exe", "shell32.dll,Control_RunDLL inetcpl.cpl,," + (int)tab, false);
        }

        /// <summary>Opens the Phone and Modem options on the given tab.</summary>
        public static void OpenTelephoneAndModemOptionsDlg(TelephoneAndModemProperty tab)
        {
            Start("rundll32.exe", "shell32.dll,Control_RunDLL telephon.cpl,," + (int)tab, false);
        }

        /// <summary>Opens the device manager's properties of the device with this name (a modem, an ISDN card, ...).</summary>
        public static void OpenDeviceSettingsDlg(string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName))
                return;
            string deviceId = null;
            try
            {
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    "SELECT PNPDeviceID FROM Win32_PnPEntity WHERE Name = '" + deviceName.Replace("\\", "\\\\").Replace("'", "\\'") + "'"))
                using (ManagementObjectCollection devices = searcher.Get())
                {
                    foreach (ManagementBaseObject device in devices)
                    {
                        deviceId = device["PNPDeviceID"] as string;
                        if (!string.IsNullOrEmpty(deviceId))
                            break;
                    }
                }
            }
            catch (ManagementException ex)
            {
                OutputHelper.WriteLine("SystemControlPanel.OpenDeviceSettingsDlg: " + ex.Message);
            }
            if (string.IsNullOrEmpty(deviceId))
                Start("devmgmt.msc", null, true);
            else
                Start("rundll32.exe", "devmgr.dll,DeviceProperties_RunDLL /DeviceID " + deviceId, false);
        }

        private static bool Start(string file, string arguments, bool shellExecute)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo(file) { UseShellExecute = shellExecute };
                if (arguments != null)
                    info.Arguments = arguments;
                using (Process.Start(info))
                {
                }
                return true;
            }
            catch (Win32Exception ex)
            {
                OutputHelper.WriteLine("SystemControlPanel: " + file + ": " + ex.Message);
                return false;
            }
        }
    }
}
