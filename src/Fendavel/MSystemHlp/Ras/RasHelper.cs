using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.Ras
{
    /// <summary>
    /// The program's wrapper of the Remote Access API (rasapi32.dll, rasdlg.dll): devices, phone-book
    /// entries, active connections, and the Internet Settings values that name the entry to dial
    /// automatically. A null phone book is the default (all users) phone book.
    /// </summary>
    public static class RasHelper
    {
        private const string InternetSettingsKey = @"Software\Microsoft\Windows\CurrentVersion\Internet Settings";
        private const string RemoteAccessKey = "RemoteAccess";

        /// <summary>
        /// The devices of the types in the mask, narrowed by the filter. A device's type decides its mask
        /// bit: "modem", "isdn", "PPPoE", "vpn".
        /// </summary>
        public static RasError RasEnumDevicesEx(RasDeviceTypeMask typeMask, RasDeviceNameFilterOption filter, out RasDevInfo[] devices)
        {
            devices = new RasDevInfo[0];
            RasDevInfo[] all;
            RasError ret = EnumDevices(out all);
            if (ret != RasError.ERROR_SUCCESS)
            {
                return ret;
            }
            List<RasDevInfo> result = new List<RasDevInfo>();
            foreach (RasDevInfo dev in all)
            {
                RasDeviceTypeMask type = TypeOf(dev.szDeviceType);
                if ((type & typeMask) == 0 || !Matches(dev, type, filter))
                {
                    continue;
                }
                result.Add(dev);
            }
            devices = result.ToArray();
            return RasError.ERROR_SUCCESS;
        }

        private static bool Matches(RasDevInfo dev, RasDeviceTypeMask type, RasDeviceNameFilterOption filter)
        {
            switch (filter)
            {
                case RasDeviceNameFilterOption.FilterRASDT_PPPoEOnly:
                    return type == RasDeviceTypeMask.PPPoE;
                case RasDeviceNameFilterOption.FilterRASDT_ModemAndIsdnOnly:
                    return type == RasDeviceTypeMask.Modem || type == RasDeviceTypeMask.ISDN;
                case RasDeviceNameFilterOption.startsWithPPPoE:
                    return (dev.szDeviceName ?? string.Empty).StartsWith("PPPoE", StringComparison.OrdinalIgnoreCase);
                default:
                    // noFilter and Direct take the devices of the mask as they are; RasEnumDevices lists
                    // only devices that are installed and working (ENUM_DEVMOD_UpAndWorking).
                    return true;
            }
        }

        private static RasDeviceTypeMask TypeOf(string deviceType)
        {
            switch ((deviceType ?? string.Empty).ToLowerInvariant())
            {
                case "modem": return RasDeviceTypeMask.Modem;
                case "isdn": return RasDeviceTypeMask.ISDN;
                case "pppoe": return RasDeviceTypeMask.PPPoE;
                case "vpn": return RasDeviceTypeMask.VPN;
                default: return RasDeviceTypeMask.None;
            }
        }

        public static RasError RasGetDeviceTypeFromName(string deviceName, ref RasDeviceTypeMask deviceType)
        {
            RasDevInfo[] all;
            RasError ret = EnumDevices(out all);
            if (ret != RasError.ERROR_SUCCESS)
            {
                return ret;
            }
            foreach (RasDevInfo dev in all)
            {
                if (string.Equals(dev.szDeviceName, deviceName, StringComparison.OrdinalIgnoreCase))
                {
                    deviceType = TypeOf(dev.szDeviceType);
                    return RasError.ERROR_SUCCESS;
                }
            }
            return RasError.ERROR_DEVICE_DOES_NOT_EXIST;
        }

        public static bool RasIsPppoeType(string deviceType)
        {
            return TypeOf(deviceType) == RasDeviceTypeMask.PPPoE;
        }

        /// <summary>
        /// Reads the entry; deviceNames gets the device of the entry and of each of its sub-entries.
        /// </summary>
        public static RasError RasGetEntryProperties(string phonebook, string entryName, ref RasEntry entry, ref string[] deviceNames)
        {
            try
            {
                NativeMethods.RASENTRY native = new NativeMethods.RASENTRY();
                native.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASENTRY));
                int size = native.dwSize;
                int devSize = 0;
                uint ret = NativeMethods.RasGetEntryProperties(phonebook, entryName, ref native, ref size, IntPtr.Zero, ref devSize);
                if (ret != 0)
                {
                    return (RasError)ret;
                }
                entry.szDeviceType = native.szDeviceType;
                entry.szDeviceName = native.szDeviceName;
                entry.szLocalPhoneNumber = native.szLocalPhoneNumber;
                entry.szCustomDialDll = native.szCustomDialDll;
                entry.dwType = (RasEntryTypes)native.dwType;
                entry.dwfOptions = (RasEntryOptions)native.dwfOptions;
                entry.guidId = native.guidId;
                entry.dwCountryID = (uint)native.dwCountryID;
                entry.dwCountryCode = (uint)native.dwCountryCode;
                entry.szAreaCode = native.szAreaCode;
                entry.dwfNetProtocols = (RasEntryProtocolOptions)native.dwfNetProtocols;
                entry.dwFramingProtocol = (RasEntryFramingOptions)native.dwFramingProtocol;
                entry.dwFrameSize = (uint)native.dwFrameSize;
                entry.dwTcpWindowSize = (uint)native.dwTcpWindowSize;

                List<string> names = new List<string> { native.szDeviceName };
                for (int i = 1; i <= native.dwSubEntries; i++)
                {
                    NativeMethods.RASSUBENTRY sub = new NativeMethods.RASSUBENTRY();
                    sub.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASSUBENTRY));
                    int subSize = sub.dwSize;
                    int subDev = 0;
                    if (NativeMethods.RasGetSubEntryProperties(phonebook, entryName, i, ref sub, ref subSize, IntPtr.Zero, ref subDev) == 0)
                    {
                        names.Add(sub.szDeviceName);
                    }
                }
                deviceNames = names.ToArray();
                return RasError.ERROR_SUCCESS;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// Writes the entry's device, number, type, options and custom dial DLL; an entry that does not
        /// exist yet is created as a PPP entry over IP (a PPPoE device makes it a broadband entry).
        /// </summary>
        public static RasError RasSetEntryProperties(string phonebook, string entryName, RasEntry entry)
        {
            try
            {
                NativeMethods.RASENTRY native = new NativeMethods.RASENTRY();
                native.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASENTRY));
                int size = native.dwSize;
                int devSize = 0;
                if (NativeMethods.RasGetEntryProperties(phonebook, entryName, ref native, ref size, IntPtr.Zero, ref devSize) != 0)
                {
                    native = new NativeMethods.RASENTRY();
                    native.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASENTRY));
                    native.dwfOptions = (uint)(RasEntryOptions.RemoteDefaultGateway | RasEntryOptions.ModemLights | RasEntryOptions.SwCompression | RasEntryOptions.PreviewUserPw | RasEntryOptions.ShowDialingProgress);
                    native.dwfNetProtocols = (uint)RasEntryProtocolOptions.Ip;
                    native.dwFramingProtocol = (int)RasEntryFramingOptions.Ppp;
                    native.dwEncryptionType = 3;
                    native.dwType = (int)(RasIsPppoeType(entry.szDeviceType) ? RasEntryTypes.RASET_Broadband : RasEntryTypes.RASET_Phone);
                }
                native.szDeviceType = entry.szDeviceType;
                native.szDeviceName = entry.szDeviceName;
                native.szLocalPhoneNumber = entry.szLocalPhoneNumber ?? string.Empty;
                native.szCustomDialDll = entry.szCustomDialDll ?? string.Empty;
                if (entry.dwType != 0)
                {
                    native.dwType = (int)entry.dwType;
                }
                if (entry.dwfOptions != RasEntryOptions.None)
                {
                    native.dwfOptions = (uint)entry.dwfOptions;
                }
                return (RasError)NativeMethods.RasSetEntryProperties(phonebook, entryName, ref native, native.dwSize, IntPtr.Zero, 0);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// The stored user name and password of the entry (empty when none are stored).
        /// </summary>
        public static RasError RasGetCredentials(string phonebook, string entryName, ref RasCredentials credentials)
        {
            try
            {
                NativeMethods.RASCREDENTIALS native = new NativeMethods.RASCREDENTIALS();
                native.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASCREDENTIALS));
                native.dwMask = NativeMethods.RASCM_UserName | NativeMethods.RASCM_Password;
                uint ret = NativeMethods.RasGetCredentials(phonebook, entryName, ref native);
                if (ret == 0)
                {
                    credentials = new RasCredentials
                    {
                        szUserName = (native.dwMask & NativeMethods.RASCM_UserName) != 0 ? native.szUserName : string.Empty,
                        szPassword = (native.dwMask & NativeMethods.RASCM_Password) != 0 ? native.szPassword : string.Empty,
                    };
                }
                return (RasError)ret;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// Stores user name and password for the entry; clear removes them instead.
        /// </summary>
        public static RasError RasSetCredentials(string phonebook, string entryName, RasCredentials credentials, bool clear)
        {
            try
            {
                NativeMethods.RASCREDENTIALS native = new NativeMethods.RASCREDENTIALS();
                native.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASCREDENTIALS));
                native.dwMask = NativeMethods.RASCM_UserName | NativeMethods.RASCM_Password;
                native.szUserName = credentials?.szUserName ?? string.Empty;
                native.szPassword = credentials?.szPassword ?? string.Empty;
                return (RasError)NativeMethods.RasSetCredentials(phonebook, entryName, ref native, clear);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        public static RasError RasDeleteEntry(string phonebook, string entryName)
        {
            return Call(() => NativeMethods.RasDeleteEntry(phonebook, entryName));
        }

        public static RasError RasRenameEntry(string phonebook, string oldName, string newName)
        {
            return Call(() => NativeMethods.RasRenameEntry(phonebook, oldName, newName));
        }

        /// <summary>
        /// Shows the Windows dialog that edits the entry (or creates it when it does not exist yet);
        /// ERROR_CANCELLED when the user closes it.
        /// </summary>
        public static RasError RasEntryDlg(string phonebook, string entryName, IntPtr owner)
        {
            try
            {
                NativeMethods.RASENTRYDLG dlg = new NativeMethods.RASENTRYDLG();
                dlg.dwSize = Marshal.SizeOf(typeof(NativeMethods.RASENTRYDLG));
                dlg.hwndOwner = owner;
                if (NativeMethods.RasEntryDlg(phonebook, entryName, ref dlg))
                {
                    return RasError.ERROR_SUCCESS;
                }
                return dlg.dwError == 0 ? RasError.ERROR_CANCELLED : (RasError)dlg.dwError;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// The phone book of the current user.
        /// </summary>
        public static string RasGetUserPhonebook()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Network\Connections\Pbk\rasphone.pbk");
        }

        public static RasError RasEnumConnections(out RasConn[] connections)
        {
            connections = new RasConn[0];
            try
            {
                int itemSize = Marshal.SizeOf(typeof(NativeMethods.RASCONN));
                int count = 0;
                int size = itemSize;
                NativeMethods.RASCONN[] buffer = new NativeMethods.RASCONN[1];
                buffer[0].dwSize = itemSize;
                uint ret = NativeMethods.RasEnumConnections(buffer, ref size, ref count);
                if (ret == (uint)RasError.ERROR_BUFFER_TOO_SMALL)
                {
                    buffer = new NativeMethods.RASCONN[size / itemSize];
                    buffer[0].dwSize = itemSize;
                    ret = NativeMethods.RasEnumConnections(buffer, ref size, ref count);
                }
                if (ret != 0)
                {
                    return (RasError)ret;
                }
                connections = new RasConn[count];
                for (int i = 0; i < count; i++)
                {
                    connections[i] = new RasConn { hrasconn = buffer[i].hrasconn, szEntryname = buffer[i].szEntryName, szDeviceType = buffer[i].szDeviceType, szDeviceName = buffer[i].szDeviceName, szPhonebook = buffer[i].szPhonebook, guidEntry = buffer[i].guidEntry };
                }
                return RasError.ERROR_SUCCESS;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// The names of the entries of the phone book (null: the all-users phone book).
        /// </summary>
        public static RasError RasEnumEntries(string phonebook, out string[] entryNames)
        {
            entryNames = new string[0];
            try
            {
                int itemSize = Marshal.SizeOf(typeof(NativeMethods.RASENTRYNAME));
                int count = 0;
                int size = itemSize;
                NativeMethods.RASENTRYNAME[] buffer = new NativeMethods.RASENTRYNAME[1];
                buffer[0].dwSize = itemSize;
                uint ret = NativeMethods.RasEnumEntries(null, phonebook, buffer, ref size, ref count);
                if (ret == (uint)RasError.ERROR_BUFFER_TOO_SMALL)
                {
                    buffer = new NativeMethods.RASENTRYNAME[size / itemSize];
                    buffer[0].dwSize = itemSize;
                    ret = NativeMethods.RasEnumEntries(null, phonebook, buffer, ref size, ref count);
                }
                if (ret != 0)
                {
                    return (RasError)ret;
                }
                entryNames = new string[count];
                for (int i = 0; i < count; i++)
                {
                    entryNames[i] = buffer[i].szEntryName;
                }
                return RasError.ERROR_SUCCESS;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// The entry that Windows dials when a program needs the internet (RemoteAccess\InternetProfile),
        /// if automatic dialing is on; true when there is one.
        /// </summary>
        public static bool CheckGetAutoConnectRasEntry(out string entryName)
        {
            entryName = string.Empty;
            InetAutodialOptions autodial = InetAutodialOptions.None;
            if (InetGetCUAutodialEnabled(ref autodial) != RegistryError.NoError || autodial == InetAutodialOptions.None)
            {
                return false;
            }
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RemoteAccessKey))
            {
                entryName = key?.GetValue("InternetProfile") as string ?? string.Empty;
            }
            return entryName.Length > 0;
        }

        /// <summary>
        /// Makes the entry the one Windows dials automatically. With acceptVpnConnections the entry is
        /// dialed even while another network connection (e.g. a VPN) is up.
        /// </summary>
        public static RegistryError InetSetDefaultConnection(bool acceptVpnConnections, string entryName)
        {
            return RegistryCall(() =>
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RemoteAccessKey))
                {
                    key.SetValue("InternetProfile", entryName ?? string.Empty, RegistryValueKind.String);
                }
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InternetSettingsKey))
                {
                    key.SetValue("EnableAutodial", 1, RegistryValueKind.DWord);
                    key.SetValue("NoNetAutodial", acceptVpnConnections ? 0 : 1, RegistryValueKind.DWord);
                }
            });
        }

        public static RegistryError InetRemoveDefaultConnection(bool acceptVpnConnections)
        {
            return RegistryCall(() =>
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RemoteAccessKey, true))
                {
                    key?.DeleteValue("InternetProfile", false);
                }
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InternetSettingsKey))
                {
                    key.SetValue("EnableAutodial", 0, RegistryValueKind.DWord);
                    key.SetValue("NoNetAutodial", acceptVpnConnections ? 0 : 1, RegistryValueKind.DWord);
                }
            });
        }

        /// <summary>
        /// Where automatic dialing is on: for the current user, else for the machine, else nowhere.
        /// </summary>
        public static RegistryError InetGetCUAutodialEnabled(ref InetAutodialOptions options)
        {
            InetAutodialOptions found = InetAutodialOptions.None;
            RegistryError ret = RegistryCall(() =>
            {
                if (AutodialOn(Registry.CurrentUser))
                {
                    found = InetAutodialOptions.CurrentUser;
                }
                else if (AutodialOn(Registry.LocalMachine))
                {
                    found = InetAutodialOptions.LocalMachine;
                }
            });
            if (ret == RegistryError.NoError)
            {
                options = found;
            }
            return ret;
        }

        public static RegistryError InetSetCUAutodialEnabled(InetAutodialOptions options)
        {
            return RegistryCall(() =>
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(InternetSettingsKey))
                {
                    key.SetValue("EnableAutodial", options == InetAutodialOptions.None ? 0 : 1, RegistryValueKind.DWord);
                }
            });
        }

        private static bool AutodialOn(RegistryKey hive)
        {
            using (RegistryKey key = hive.OpenSubKey(InternetSettingsKey))
            {
                object value = key?.GetValue("EnableAutodial");
                return value is int && (int)value != 0;
            }
        }

        private static RegistryError RegistryCall(Action action)
        {
            try
            {
                action();
                return RegistryError.NoError;
            }
            catch (Exception ex) when (ex is UnauthorizedAccessException || ex is System.Security.SecurityException || ex is IOException)
            {
                return RegistryError.NotAvailable;
            }
        }

        private static RasError EnumDevices(out RasDevInfo[] devices)
        {
            devices = new RasDevInfo[0];
            try
            {
                int itemSize = Marshal.SizeOf(typeof(NativeMethods.RASDEVINFO));
                int size = 0;
                int count = 0;
                uint ret = NativeMethods.RasEnumDevices(null, ref size, ref count);
                if (ret != 0 && ret != (uint)RasError.ERROR_BUFFER_TOO_SMALL)
                {
                    return (RasError)ret;
                }
                NativeMethods.RASDEVINFO[] buffer = new NativeMethods.RASDEVINFO[Math.Max(1, size / itemSize)];
                buffer[0].dwSize = itemSize;
                size = buffer.Length * itemSize;
                ret = NativeMethods.RasEnumDevices(buffer, ref size, ref count);
                if (ret != 0)
                {
                    return (RasError)ret;
                }
                devices = new RasDevInfo[count];
                for (int i = 0; i < count; i++)
                {
                    devices[i] = new RasDevInfo { szDeviceType = buffer[i].szDeviceType, szDeviceName = buffer[i].szDeviceName };
                }
                return RasError.ERROR_SUCCESS;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        private static RasError Call(Func<uint> call)
        {
            try
            {
                return (RasError)call();
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return RasError.ERROR_NOT_SUPPORTED;
            }
        }

        private static class NativeMethods
        {
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASDEVINFO
            {
                public int dwSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string szDeviceType;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szDeviceName;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASCONN
            {
                public int dwSize;
                public IntPtr hrasconn;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szEntryName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string szDeviceType;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szDeviceName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szPhonebook;
                public int dwSubEntry;
                public Guid guidEntry;
                public int dwFlags;
                public long luid;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASENTRYNAME
            {
                public int dwSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szEntryName;
                public int dwFlags;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 261)] public string szPhonebookPath;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASSUBENTRY
            {
                public int dwSize;
                public int dwfFlags;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string szDeviceType;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szDeviceName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szLocalPhoneNumber;
                public int dwAlternateOffset;
            }

            /// <summary>RASENTRYW as of Windows XP (WINVER 0x501), which later versions accept.</summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASENTRY
            {
                public int dwSize;
                public uint dwfOptions;
                public int dwCountryID;
                public int dwCountryCode;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)] public string szAreaCode;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szLocalPhoneNumber;
                public int dwAlternateOffset;
                public uint ipaddr;
                public uint ipaddrDns;
                public uint ipaddrDnsAlt;
                public uint ipaddrWins;
                public uint ipaddrWinsAlt;
                public int dwFrameSize;
                public uint dwfNetProtocols;
                public int dwFramingProtocol;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szScript;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szAutodialDll;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szAutodialFunc;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 17)] public string szDeviceType;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)] public string szDeviceName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)] public string szX25PadType;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)] public string szX25Address;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)] public string szX25Facilities;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 201)] public string szX25UserData;
                public int dwChannels;
                public int dwReserved1;
                public int dwReserved2;
                public int dwSubEntries;
                public int dwDialMode;
                public int dwDialExtraPercent;
                public int dwDialExtraSampleSeconds;
                public int dwHangUpExtraPercent;
                public int dwHangUpExtraSampleSeconds;
                public int dwIdleDisconnectSeconds;
                public int dwType;
                public int dwEncryptionType;
                public int dwCustomAuthKey;
                public Guid guidId;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szCustomDialDll;
                public int dwVpnStrategy;
                public uint dwfOptions2;
                public uint dwfOptions3;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string szDnsSuffix;
                public int dwTcpWindowSize;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szPrerequisitePbk;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szPrerequisiteEntry;
                public int dwRedialCount;
                public int dwRedialPause;
            }

            internal const int RASCM_UserName = 0x1;
            internal const int RASCM_Password = 0x2;

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASCREDENTIALS
            {
                public int dwSize;
                public int dwMask;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szUserName;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szPassword;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)] public string szDomain;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct RASENTRYDLG
            {
                public int dwSize;
                public IntPtr hwndOwner;
                public int dwFlags;
                public int xDlg;
                public int yDlg;
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)] public string szEntry;
                public int dwError;
                public IntPtr reserved;
                public IntPtr reserved2;
            }

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasEnumDevices([In, Out] RASDEVINFO[] lpRasDevInfo, ref int lpcb, ref int lpcDevices);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasEnumConnections([In, Out] RASCONN[] lprasconn, ref int lpcb, ref int lpcConnections);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasEnumEntries(string reserved, string lpszPhonebook, [In, Out] RASENTRYNAME[] lprasentryname, ref int lpcb, ref int lpcEntries);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasGetEntryProperties(string lpszPhonebook, string lpszEntry, ref RASENTRY lpRasEntry, ref int lpdwEntryInfoSize, IntPtr lpbDeviceInfo, ref int lpdwDeviceInfoSize);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasGetSubEntryProperties(string lpszPhonebook, string lpszEntry, int dwSubEntry, ref RASSUBENTRY lpRasSubEntry, ref int lpdwcb, IntPtr lpbDeviceConfig, ref int lpcbDeviceConfig);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasSetEntryProperties(string lpszPhonebook, string lpszEntry, ref RASENTRY lpRasEntry, int dwEntryInfoSize, IntPtr lpbDeviceInfo, int dwDeviceInfoSize);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasGetCredentials(string lpszPhonebook, string lpszEntry, ref RASCREDENTIALS lpCredentials);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasSetCredentials(string lpszPhonebook, string lpszEntry, ref RASCREDENTIALS lpCredentials, bool fClearCredentials);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasDeleteEntry(string lpszPhonebook, string lpszEntry);

            [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
            internal static extern uint RasRenameEntry(string lpszPhonebook, string lpszOldEntry, string lpszNewEntry);

            [DllImport("rasdlg.dll", CharSet = CharSet.Unicode)]
            internal static extern bool RasEntryDlg(string lpszPhonebook, string lpszEntry, ref RASENTRYDLG lpInfo);
        }
    }
}
