using System;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using Microsoft.Win32;

namespace Fendavel.MSystemHlp.OS
{
    /// <summary>
    /// Network drives through the Windows network provider (mpr.dll): the connect and disconnect
    /// dialogs, and mapping the user's media center WebDAV storage to a drive letter (WebClient
    /// redirector, Windows Vista and later).
    /// </summary>
    public static class MapDrive
    {
        private const int RESOURCETYPE_DISK = 0x00000001;
        private const int CONNECT_UPDATE_PROFILE = 0x00000001;
        private const int CONNDLG_RO_PATH = 0x00000001;
        private const int CONNDLG_PERSIST = 0x00000010;
        private const int CONNDLG_NOT_PERSIST = 0x00000020;
        private const int DISC_UPDATE_PROFILE = 0x00000001;
        private const int DISC_NO_FORCE = 0x00000040;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct CONNECTDLGSTRUCT
        {
            public int cbStructure;
            public IntPtr hwndOwner;
            public IntPtr lpConnRes;
            public int dwFlags;
            public int dwDevNum;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DISCDLGSTRUCT
        {
            public int cbStructure;
            public IntPtr hwndOwner;
            public string lpLocalName;
            public string lpRemoteName;
            public int dwFlags;
        }

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(NETRESOURCE netResource, string password, string userName, int flags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetConnectionDialog1(ref CONNECTDLGSTRUCT lpConnDlgStruct);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetDisconnectDialog1(ref DISCDLGSTRUCT lpConnDlgStruct);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetGetUser(string lpName, StringBuilder lpUserName, ref int lpnLength);

        /// <summary>
        /// The address of the media center's WebDAV storage: the app setting
        /// "SELROLIAWebDAVLocation", else a placeholder address (the real one is not in the code).
        /// </summary>
        public static string GetDefaultSELROLIAWebDAVLocation()
        {
            string location = ConfigurationManager.AppSettings["SELROLIAWebDAVLocation"];
            return string.IsNullOrEmpty(location) ? "https://mediencenter.example/webdav/" : location;
        }

        /// <summary>The label the mapped drive gets in the Explorer.</summary>
        public static string GetDefaultShellName()
        {
            return "MedienCenter";
        }

        /// <summary>The drive letters tried for the WebDAV drive, in this order.</summary>
        public static string GetDefaultWebDAVDriveLetterChoices()
        {
            return "MNOPQRSTUVWXYZ";
        }

        /// <summary>WebDAV drives need the WebClient redirector, which Windows has since Vista.</summary>
        public static bool IsWebDAVShareMappingSupported()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT || OSInfo.IsOSWinXP())
                return false;
            try
            {
                using (ServiceController sc = new ServiceController("WebClient"))
                {
                    return sc.StartType != ServiceStartMode.Disabled;
                }
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the WebDAV storage at location with the user's credentials to the first free letter
        /// of driveLetterChoices (persistent), labelled shellName. A location that is already mapped
        /// counts as success.
        /// </summary>
        public static SystemErrorCodes MountSELROLIAWebDAVShare(string userName, string password, string location, string shellName, string driveLetterChoices, OutputHelper.DebugOut debugOut)
        {
            if (string.IsNullOrEmpty(location) || string.IsNullOrEmpty(driveLetterChoices))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            DebugOut(debugOut, "MapDrive: mounting " + location);
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.DriveType != DriveType.Network)
                    continue;
                string remote = GetRemoteName(drive.Name.Substring(0, 2));
                if (remote != null && string.Equals(remote.TrimEnd('/', '\\'), location.TrimEnd('/', '\\'), StringComparison.OrdinalIgnoreCase))
                {
                    DebugOut(debugOut, "MapDrive: already mapped to " + drive.Name);
                    return SystemErrorCodes.ERROR_SUCCESS;
                }
            }
            SystemErrorCodes rc = SystemErrorCodes.ERROR_NO_MATCH;
            foreach (char letter in driveLetterChoices.ToUpperInvariant())
            {
                string localName = letter + ":";
                if (Directory.Exists(localName + "\\") || GetRemoteName(localName) != null)
                    continue;
                NETRESOURCE resource = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpLocalName = localName, lpRemoteName = location };
                rc = (SystemErrorCodes)WNetAddConnection2(resource, password, userName, CONNECT_UPDATE_PROFILE);
                DebugOut(debugOut, "MapDrive: " + localName + " -> " + rc);
                if (rc == SystemErrorCodes.ERROR_SUCCESS)
                {
                    SetDriveLabel(location, shellName);
                    break;
                }
                if (rc != SystemErrorCodes.ERROR_ALREADY_EXISTS)
                    break;
            }
            return rc;
        }

        /// <summary>
        /// Shows the system's "map network drive" dialog for the path; userName gets the user the
        /// connection was made with. ERROR_CANCELLED_SYSTEM when the user cancels.
        /// </summary>
        public static SystemErrorCodes MapDriveDlg(string path, IntPtr hwndOwner, bool persistent, out string userName)
        {
            userName = null;
            NETRESOURCE resource = new NETRESOURCE { dwType = RESOURCETYPE_DISK, lpRemoteName = path };
            IntPtr pResource = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NETRESOURCE)));
            try
            {
                Marshal.StructureToPtr(resource, pResource, false);
                CONNECTDLGSTRUCT dlg = new CONNECTDLGSTRUCT();
                dlg.cbStructure = Marshal.SizeOf(typeof(CONNECTDLGSTRUCT));
                dlg.hwndOwner = hwndOwner;
                dlg.lpConnRes = pResource;
                dlg.dwFlags = (string.IsNullOrEmpty(path) ? 0 : CONNDLG_RO_PATH) | (persistent ? CONNDLG_PERSIST : CONNDLG_NOT_PERSIST);
                int result = WNetConnectionDialog1(ref dlg);
                if (result == -1)
                    return SystemErrorCodes.ERROR_CANCELLED_SYSTEM;
                if (result == 0 && dlg.dwDevNum > 0)
                {
                    string localName = (char)('A' + dlg.dwDevNum - 1) + ":";
                    int length = 256;
                    StringBuilder user = new StringBuilder(length);
                    if (WNetGetUser(localName, user, ref length) == 0)
                        userName = user.ToString();
                }
                return (SystemErrorCodes)result;
            }
            finally
            {
                Marshal.DestroyStructure(pResource, typeof(NETRESOURCE));
                Marshal.FreeHGlobal(pResource);
            }
        }

        /// <summary>
        /// Disconnects the network drive (e.g. "M:") through the system's disconnect dialog; without
        /// force it fails with ERROR_OPEN_FILES while files are open, removeProfile also drops the
        /// remembered connection.
        /// </summary>
        public static SystemErrorCodes UnmapDrive(string drive, IntPtr hwndOwner, bool force, bool removeProfile)
        {
            if (string.IsNullOrEmpty(drive))
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            DISCDLGSTRUCT dlg = new DISCDLGSTRUCT();
            dlg.cbStructure = Marshal.SizeOf(typeof(DISCDLGSTRUCT));
            dlg.hwndOwner = hwndOwner;
            dlg.lpLocalName = drive.Length > 2 ? drive.Substring(0, 2) : drive;
            dlg.dwFlags = (removeProfile ? DISC_UPDATE_PROFILE : 0) | (force ? 0 : DISC_NO_FORCE);
            int result = WNetDisconnectDialog1(ref dlg);
            if (result == -1)
                return SystemErrorCodes.ERROR_CANCELLED_SYSTEM;
            return (SystemErrorCodes)result;
        }

        /// <summary>The network path that the drive (e.g. "M:") is mapped to; null when it is not mapped.</summary>
        public static string GetRemoteName(string localName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Network\" + localName.Substring(0, 1)))
            {
                return key?.GetValue("RemotePath") as string;
            }
        }

        /// <summary>Explorer shows a mapped drive with the label stored under MountPoints2 (remote path with '#' for '\').</summary>
        private static void SetDriveLabel(string location, string label)
        {
            if (string.IsNullOrEmpty(label))
                return;
            Uri uri;
            string unc = Uri.TryCreate(location, UriKind.Absolute, out uri) && !uri.IsUnc
                ? "\\\\" + uri.Host + (uri.Scheme == Uri.UriSchemeHttps ? "@SSL" : string.Empty) + "\\DavWWWRoot" + uri.AbsolutePath.TrimEnd('/').Replace('/', '\\')
                : location;
            string keyName = @"Software\Microsoft\Windows\CurrentVersion\Explorer\MountPoints2\" + unc.Replace('\\', '#');
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName))
            {
                key?.SetValue("_LabelFromReg", label);
            }
        }

        private static void DebugOut(OutputHelper.DebugOut debugOut, string text)
        {
            if (debugOut != null)
                debugOut(text);
        }
    }
}
