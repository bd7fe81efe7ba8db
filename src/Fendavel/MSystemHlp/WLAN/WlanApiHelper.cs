using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Xml;
using System.Xml.Linq;
using Fendavel.MSystemHlp.OS;

namespace Fendavel.MSystemHlp.WLAN
{
    /// <summary>
    /// The program's wrapper of the Native Wifi API (wlanapi.dll): a client handle with its notifications,
    /// the profiles of an adapter, connect/disconnect and the current connection. Results are the Win32
    /// codes of wlanapi as SystemErrorCodes.
    /// </summary>
    public class WlanApiHelper
    {
        public delegate void WlanConnectionNotificationEventHandler(object sender, WlanConnectionNotificationEventArgs e);
        public delegate void WlanConnectionNotificationVistaExEventHandler(object sender, WlanConnectionNotificationVistaExEventArgs e);

        /// <summary>ACM notifications of an XP client handle (client version 1).</summary>
        public event WlanConnectionNotificationEventHandler WlanConnectionNotificationEvent;
        /// <summary>ACM and MSM notifications of a Vista or later client handle, with their data.</summary>
        public event WlanConnectionNotificationVistaExEventHandler WlanConnectionNotificationVistaExEvent;

        /// <summary>SSID of the hotspot network that the hotspot login is set up for when none is chosen.</summary>
        public static string DefaultHotSpotName
        {
            get { return "talvozo"; }
        }

        private const uint WLAN_PROFILE_GET_PLAINTEXT_KEY = 4;
        private const int WlanIntfOpcodeCurrentConnection = 7;
        private const uint ERROR_SERVICE_NOT_ACTIVE = 1062;
        private const uint ERROR_REMOTE_SESSION_LIMIT_EXCEEDED = 1220;

        private readonly object _lock = new object();
        private IntPtr _handle = IntPtr.Zero;
        private uint _negotiatedVersion;
        private NativeMethods.WlanNotificationCallback _callback;

        public bool IsWlanOpen
        {
            get { lock (_lock) { return _handle != IntPtr.Zero; } }
        }

        /// <summary>
        /// Opens the client handle and registers for the ACM and MSM notifications.
        /// </summary>
        public SystemErrorCodes WlanOpen(WlanClientVersionFlags clientVersion = WlanClientVersionFlags.WLAN_CLIENT_VERSION_HIGHEST_SUPPORTED)
        {
            lock (_lock)
            {
                if (_handle != IntPtr.Zero)
                {
                    return SystemErrorCodes.ERROR_SUCCESS;
                }
                try
                {
                    IntPtr handle;
                    uint ret = NativeMethods.WlanOpenHandle((uint)clientVersion, IntPtr.Zero, out _negotiatedVersion, out handle);
                    if (ret != 0)
                    {
                        return (SystemErrorCodes)ret;
                    }
                    _handle = handle;
                    _callback = OnNotification;
                    uint prev;
                    ret = NativeMethods.WlanRegisterNotification(_handle, WLanNotificationDecoder.SourceAcm | WLanNotificationDecoder.SourceMsm, true, _callback, IntPtr.Zero, IntPtr.Zero, out prev);
                    if (ret != 0)
                    {
                        OutputHelper.WriteLine("WlanApiHelper: WlanRegisterNotification failed " + ret);
                    }
                    return SystemErrorCodes.ERROR_SUCCESS;
                }
                catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
                {
                    return SystemErrorCodes.ERROR_NOT_SUPPORTED;
                }
            }
        }

        public SystemErrorCodes WlanClose()
        {
            lock (_lock)
            {
                if (_handle == IntPtr.Zero)
                {
                    return SystemErrorCodes.ERROR_INVALID_HANDLE;
                }
                uint prev;
                NativeMethods.WlanRegisterNotification(_handle, 0, true, null, IntPtr.Zero, IntPtr.Zero, out prev);
                uint ret = NativeMethods.WlanCloseHandle(_handle, IntPtr.Zero);
                _handle = IntPtr.Zero;
                _callback = null;
                return (SystemErrorCodes)ret;
            }
        }

        /// <summary>
        /// Reads the profile with its key in plain text; profile is null when the call fails or the XML
        /// cannot be read.
        /// </summary>
        public SystemErrorCodes WlanGetProfile(Guid interfaceGuid, string profileName, out WLanProfile profile)
        {
            profile = null;
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            IntPtr xmlPtr;
            uint flags = WLAN_PROFILE_GET_PLAINTEXT_KEY;
            uint access;
            uint ret = NativeMethods.WlanGetProfile(handle, ref interfaceGuid, profileName, IntPtr.Zero, out xmlPtr, ref flags, out access);
            if (ret != 0)
            {
                return (SystemErrorCodes)ret;
            }
            string xml = Marshal.PtrToStringUni(xmlPtr);
            NativeMethods.WlanFreeMemory(xmlPtr);
            WLanProfile read = null;
            if (!WlanProfileXMLConverter.XMLToProfile(xml, ref read))
            {
                return SystemErrorCodes.ERROR_BAD_PROFILE;
            }
            read.ProfileFlags = (WlanProfileFlags)flags & (WlanProfileFlags.GroupPolicy | WlanProfileFlags.User);
            read.AccessFlags = (WlanAccessFlags)access;
            profile = read;
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        public SystemErrorCodes WlanSetProfile(Guid interfaceGuid, WLanProfile profile, bool overwrite, ref WlanReasonCode reasonCode)
        {
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            if (profile == null)
            {
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            uint reason;
            uint flags = (uint)profile.ProfileFlags & (uint)(WlanProfileFlags.GroupPolicy | WlanProfileFlags.User);
            uint ret = NativeMethods.WlanSetProfile(handle, ref interfaceGuid, flags, WlanProfileXMLConverter.ProfileToXML(profile), null, overwrite, IntPtr.Zero, out reason);
            reasonCode = (WlanReasonCode)reason;
            return (SystemErrorCodes)ret;
        }

        public SystemErrorCodes WlanDeleteProfile(Guid interfaceGuid, string profileName)
        {
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            return (SystemErrorCodes)NativeMethods.WlanDeleteProfile(handle, ref interfaceGuid, profileName, IntPtr.Zero);
        }

        /// <summary>
        /// Connects the adapter with the stored profile of that name.
        /// </summary>
        public SystemErrorCodes WlanConnect(Guid interfaceGuid, string profileName)
        {
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            NativeMethods.WLAN_CONNECTION_PARAMETERS parameters = new NativeMethods.WLAN_CONNECTION_PARAMETERS();
            parameters.wlanConnectionMode = (int)WlanConnectionMode.wlan_connection_mode_profile;
            parameters.strProfile = profileName;
            parameters.dot11BssType = (int)Dot11BssType.Any;
            return (SystemErrorCodes)NativeMethods.WlanConnect(handle, ref interfaceGuid, ref parameters, IntPtr.Zero);
        }

        public SystemErrorCodes WlanDisconnect(Guid interfaceGuid)
        {
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            return (SystemErrorCodes)NativeMethods.WlanDisconnect(handle, ref interfaceGuid, IntPtr.Zero);
        }

        public SystemErrorCodes WlanReasonCodeToString(WlanReasonCode reasonCode, out string text)
        {
            text = null;
            try
            {
                char[] buffer = new char[1024];
                uint ret = NativeMethods.WlanReasonCodeToString((uint)reasonCode, (uint)buffer.Length, buffer, IntPtr.Zero);
                if (ret == 0)
                {
                    text = new string(buffer, 0, Math.Max(0, Array.IndexOf(buffer, '\0')));
                }
                return (SystemErrorCodes)ret;
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return SystemErrorCodes.ERROR_NOT_SUPPORTED;
            }
        }

        /// <summary>
        /// State, profile and BSSID of the adapter's current connection (wlan_intf_opcode_current_connection);
        /// wlanapi answers ERROR_INVALID_STATE when the adapter is not connected.
        /// </summary>
        public SystemErrorCodes WlanQueryCurrentConnection(Guid interfaceGuid, out WlanConnectionAttributes? attributes)
        {
            attributes = null;
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            uint size;
            IntPtr data;
            int valueType;
            uint ret = NativeMethods.WlanQueryInterface(handle, ref interfaceGuid, WlanIntfOpcodeCurrentConnection, IntPtr.Zero, out size, out data, out valueType);
            if (ret != 0)
            {
                return (SystemErrorCodes)ret;
            }
            WlanConnectionAttributes a = new WlanConnectionAttributes();
            a.isState = (WlanInterfaceState)Marshal.ReadInt32(data, 0);
            a.wlanConnectionMode = (WlanConnectionMode)Marshal.ReadInt32(data, 4);
            a.strProfileName = Marshal.PtrToStringUni(data + 8);
            a.dot11Ssid = ReadSsid(data, 520);
            a.dot11Bssid = ReadBytes(data, 560, 6);
            NativeMethods.WlanFreeMemory(data);
            attributes = a;
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// Asks the adapter for a new scan; wlanapi reports its end with the ACM notification scan complete or scan fail.
        /// </summary>
        public SystemErrorCodes WlanScan(Guid interfaceGuid)
        {
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            return (SystemErrorCodes)NativeMethods.WlanScan(handle, ref interfaceGuid, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// The access points of the adapter's last scan (WLAN_BSS_LIST; Vista and later).
        /// </summary>
        public SystemErrorCodes WlanGetNetworkBssList(Guid interfaceGuid, out WlanBssEntry[] entries)
        {
            entries = null;
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            IntPtr list;
            uint ret = NativeMethods.WlanGetNetworkBssList(handle, ref interfaceGuid, IntPtr.Zero, (int)Dot11BssType.Any, false, IntPtr.Zero, out list);
            if (ret != 0)
            {
                return (SystemErrorCodes)ret;
            }
            int count = Marshal.ReadInt32(list, 4);
            entries = new WlanBssEntry[count];
            for (int i = 0; i < count; i++)
            {
                IntPtr e = list + 8 + i * 360;
                WlanBssEntry b = new WlanBssEntry();
                b.dot11Ssid = ReadSsid(e, 0);
                b.dot11Bssid = ReadBytes(e, 40, 6);
                b.dot11BssType = (Dot11BssType)Marshal.ReadInt32(e, 48);
                b.lRssi = Marshal.ReadInt32(e, 56);
                b.uLinkQuality = (uint)Marshal.ReadInt32(e, 60);
                b.usCapabilityInformation = (ushort)Marshal.ReadInt16(e, 88);
                b.ulChCenterFrequency = (uint)Marshal.ReadInt32(e, 92);
                int rates = Math.Min(126, Marshal.ReadInt32(e, 96) / 2);
                b.usRateSet = new ushort[rates];
                for (int r = 0; r < rates; r++)
                {
                    b.usRateSet[r] = (ushort)Marshal.ReadInt16(e, 100 + 2 * r);
                }
                entries[i] = b;
            }
            NativeMethods.WlanFreeMemory(list);
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// The networks the adapter sees, one entry per network and matching profile (WLAN_AVAILABLE_NETWORK_LIST).
        /// </summary>
        public SystemErrorCodes WlanGetAvailableNetworkList(Guid interfaceGuid, out WlanAvailableNetwork[] networks)
        {
            networks = null;
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            IntPtr list;
            uint ret = NativeMethods.WlanGetAvailableNetworkList(handle, ref interfaceGuid, 0, IntPtr.Zero, out list);
            if (ret != 0)
            {
                return (SystemErrorCodes)ret;
            }
            int count = Marshal.ReadInt32(list, 0);
            networks = new WlanAvailableNetwork[count];
            for (int i = 0; i < count; i++)
            {
                IntPtr e = list + 8 + i * 628;
                WlanAvailableNetwork n = new WlanAvailableNetwork();
                n.strProfileName = Marshal.PtrToStringUni(e);
                n.dot11Ssid = ReadSsid(e, 512);
                n.dot11BssType = (Dot11BssType)Marshal.ReadInt32(e, 548);
                n.bNetworkConnectable = Marshal.ReadInt32(e, 556) != 0;
                n.wlanSignalQuality = (uint)Marshal.ReadInt32(e, 604);
                n.bSecurityEnabled = Marshal.ReadInt32(e, 608) != 0;
                n.dot11DefaultAuthAlgorithm = (Dot11AuthAlgorithm)Marshal.ReadInt32(e, 612);
                n.dot11DefaultCipherAlgorithm = (Dot11CipherAlgorithm)Marshal.ReadInt32(e, 616);
                n.dwFlags = (uint)Marshal.ReadInt32(e, 620);
                networks[i] = n;
            }
            NativeMethods.WlanFreeMemory(list);
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// The names of the adapter's profiles in the order of their preference (WLAN_PROFILE_INFO_LIST).
        /// </summary>
        public SystemErrorCodes WlanGetProfileList(Guid interfaceGuid, out string[] profileNames)
        {
            profileNames = null;
            IntPtr handle = Handle();
            if (handle == IntPtr.Zero)
            {
                return SystemErrorCodes.ERROR_INVALID_HANDLE;
            }
            IntPtr list;
            uint ret = NativeMethods.WlanGetProfileList(handle, ref interfaceGuid, IntPtr.Zero, out list);
            if (ret != 0)
            {
                return (SystemErrorCodes)ret;
            }
            int count = Marshal.ReadInt32(list, 0);
            profileNames = new string[count];
            for (int i = 0; i < count; i++)
            {
                profileNames[i] = Marshal.PtrToStringUni(list + 8 + i * 516);
            }
            NativeMethods.WlanFreeMemory(list);
            return SystemErrorCodes.ERROR_SUCCESS;
        }

        /// <summary>
        /// Whether the WLAN API can be used: the library is there, the WLAN service runs, a client
        /// handle opens and at least one adapter exists.
        /// </summary>
        public static WlanApiAvailability WlanIsApiAvailable()
        {
            try
            {
                IntPtr lib = NativeMethods.LoadLibrary("wlanapi.dll");
                if (lib == IntPtr.Zero)
                {
                    return WlanApiAvailability.WlanApiMissing;
                }
                NativeMethods.FreeLibrary(lib);
            }
            catch (Exception ex) when (ex is DllNotFoundException || ex is EntryPointNotFoundException)
            {
                return WlanApiAvailability.WlanApiMissing;
            }

            bool xp = OSInfo.IsOSWinXP();
            try
            {
                using (ServiceController service = new ServiceController(xp ? "WZCSVC" : "Wlansvc"))
                {
                    switch (service.Status)
                    {
                        case ServiceControllerStatus.Running:
                            break;
                        case ServiceControllerStatus.StartPending:
                            return WlanApiAvailability.ApiInitializing;
                        default:
                            return WlanApiAvailability.ServiceNotRunning;
                    }
                }
            }
            catch (InvalidOperationException)
            {
                return WlanApiAvailability.WLAN_SVC_ERROR;
            }
            catch (Win32Exception)
            {
                return WlanApiAvailability.WLAN_SVC_ERROR;
            }

            IntPtr handle;
            uint version;
            uint ret = NativeMethods.WlanOpenHandle((uint)(xp ? WlanClientVersionFlags.WLAN_CLIENT_VERSION_XP_SP2 : WlanClientVersionFlags.WLAN_CLIENT_VERSION_HIGHEST_SUPPORTED), IntPtr.Zero, out version, out handle);
            switch (ret)
            {
                case 0:
                    break;
                case ERROR_SERVICE_NOT_ACTIVE:
                    return WlanApiAvailability.ServiceNotRunning;
                case ERROR_REMOTE_SESSION_LIMIT_EXCEEDED:
                    return WlanApiAvailability.ErrorRemoteSessionLimitExceeded;
                case (uint)SystemErrorCodes.ERROR_NOT_SUPPORTED:
                    return WlanApiAvailability.NotSupported;
                default:
                    return WlanApiAvailability.UnknownError;
            }
            try
            {
                IntPtr list;
                ret = NativeMethods.WlanEnumInterfaces(handle, IntPtr.Zero, out list);
                if (ret != 0)
                {
                    return WlanApiAvailability.UnknownError;
                }
                int count = Marshal.ReadInt32(list, 0);
                NativeMethods.WlanFreeMemory(list);
                return count > 0 ? WlanApiAvailability.Available : WlanApiAvailability.Available_NoAdapter;
            }
            finally
            {
                NativeMethods.WlanCloseHandle(handle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// Signal strength in dBm as percent: -100 dBm and below is 0, -50 dBm and above is 100.
        /// </summary>
        public static uint RssiDbmToRssiPerc(int rssiDbm)
        {
            if (rssiDbm <= -100)
            {
                return 0;
            }
            if (rssiDbm >= -50)
            {
                return 100;
            }
            return (uint)(2 * (rssiDbm + 100));
        }

        /// <summary>
        /// Reads a router WLAN profile file (WlanObleNorProfile.Save); profile stays unchanged on failure.
        /// </summary>
        public static SystemErrorCodes WlanGetObleNorProfile(string fileName, ref WlanObleNorProfile profile)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            if (!File.Exists(fileName))
            {
                return SystemErrorCodes.ERROR_FILE_NOT_FOUND;
            }
            try
            {
                WlanObleNorProfile read = WlanObleNorProfile.Load(XDocument.Load(fileName));
                if (read == null)
                {
                    return SystemErrorCodes.ERROR_BAD_PROFILE;
                }
                profile = read;
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (XmlException)
            {
                return SystemErrorCodes.ERROR_BAD_PROFILE;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
        }

        public static SystemErrorCodes WlanSetObleNorProfile(string fileName, WlanObleNorProfile profile)
        {
            if (string.IsNullOrEmpty(fileName) || profile == null)
            {
                return SystemErrorCodes.ERROR_INVALID_PARAMETER;
            }
            try
            {
                profile.Save().Save(fileName);
                return SystemErrorCodes.ERROR_SUCCESS;
            }
            catch (IOException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
            catch (UnauthorizedAccessException)
            {
                return SystemErrorCodes.ERROR_ACCESS_DENIED;
            }
        }

        private IntPtr Handle()
        {
            lock (_lock)
            {
                return _handle;
            }
        }

        /// <summary>
        /// Called by wlanapi on its own thread. XP handles raise the ACM connection notifications with
        /// their data; later versions raise every ACM and MSM notification with its data read here,
        /// since the buffer is freed when the callback returns.
        /// </summary>
        private void OnNotification(ref NativeMethods.WLAN_NOTIFICATION_DATA n, IntPtr context)
        {
            try
            {
                object data = ReadNotificationData(n);
                if (_negotiatedVersion == (uint)WlanClientVersionFlags.WLAN_CLIENT_VERSION_XP_SP2)
                {
                    if (n.NotificationSource == WLanNotificationDecoder.SourceAcm)
                    {
                        WlanConnectionNotificationEventHandler xp = WlanConnectionNotificationEvent;
                        if (xp != null)
                        {
                            xp(this, new WlanConnectionNotificationEventArgs(n.InterfaceGuid, n.NotificationCode, data as WlanConnectionNotificationData?));
                        }
                    }
                    return;
                }
                WlanConnectionNotificationVistaExEventHandler ex = WlanConnectionNotificationVistaExEvent;
                if (ex != null)
                {
                    ex(this, new WlanConnectionNotificationVistaExEventArgs(n.NotificationSource, n.NotificationCode, n.InterfaceGuid, data));
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine("WlanApiHelper: notification failed: " + ex.Message);
            }
        }

        private static object ReadNotificationData(NativeMethods.WLAN_NOTIFICATION_DATA n)
        {
            IntPtr p = n.pData;
            if (p == IntPtr.Zero || n.dwDataSize == 0)
            {
                return null;
            }
            if (n.NotificationSource == WLanNotificationDecoder.SourceAcm)
            {
                switch (n.NotificationCode)
                {
                    case 5: return new WlanAcmBssTypeNotificationData { dot11BssType = (Dot11BssType)Marshal.ReadInt32(p) };
                    case 6: return new WlanAcmPowerSettingNotificationData { wlanPowerSetting = (uint)Marshal.ReadInt32(p) };
                    case 8: return new WlanAcmScanFailNotificationData { wlanReasonCode = (WlanReasonCode)Marshal.ReadInt32(p) };
                    case 9:
                    case 10:
                    case 11:
                    case 20:
                    case 21:
                        WlanConnectionNotificationData c = new WlanConnectionNotificationData();
                        c.wlanConnectionMode = (WlanConnectionMode)Marshal.ReadInt32(p, 0);
                        c.strProfileName = Marshal.PtrToStringUni(p + 4);
                        c.dot11Ssid = ReadSsid(p, 516);
                        c.dot11BssType = (Dot11BssType)Marshal.ReadInt32(p, 552);
                        c.bSecurityEnabled = Marshal.ReadInt32(p, 556) != 0;
                        c.wlanReasonCode = (WlanReasonCode)Marshal.ReadInt32(p, 560);
                        c.dwFlags = (uint)Marshal.ReadInt32(p, 564);
                        c.strProfileXml = n.dwDataSize > 570 ? Marshal.PtrToStringUni(p + 568) : null;
                        return c;
                    case 16:
                        string oldName = Marshal.PtrToStringUni(p);
                        return new WlanAcmProfileNameNotificationData { strOldProfileName = oldName, strNewProfileName = Marshal.PtrToStringUni(p + 2 * (oldName.Length + 1)) };
                    case 22: return new WlanAcmAdhocNetworkStateNotificationData { wlanAdhocNetworkState = (uint)Marshal.ReadInt32(p) };
                    case 24: return new WlanAcmScreenPowerNotificationData { bScreenOn = Marshal.ReadInt32(p) != 0 };
                }
                return null;
            }
            if (n.NotificationSource == WLanNotificationDecoder.SourceMsm)
            {
                switch (n.NotificationCode)
                {
                    case 7:
                        return new WlanPhyRadioState { dwPhyIndex = (uint)Marshal.ReadInt32(p, 4), dot11SoftwareRadioState = (WLanDot11RadioState)Marshal.ReadInt32(p, 8), dot11HardwareRadioState = (WLanDot11RadioState)Marshal.ReadInt32(p, 12) };
                    case 8: return new WlanMsmSignalQualityNotificationData { wlanSignalQuality = (uint)Marshal.ReadInt32(p) };
                    case 14: return new WlanMsmAdapterOperationModeNotificationData { dot11OperationMode = (uint)Marshal.ReadInt32(p) };
                }
                WlanMsmNotificationData m = new WlanMsmNotificationData();
                m.wlanConnectionMode = (WlanConnectionMode)Marshal.ReadInt32(p, 0);
                m.strProfileName = Marshal.PtrToStringUni(p + 4);
                m.dot11Ssid = ReadSsid(p, 516);
                m.dot11BssType = (Dot11BssType)Marshal.ReadInt32(p, 552);
                m.dot11MacAddr = ReadBytes(p, 556, 6);
                m.bSecurityEnabled = Marshal.ReadInt32(p, 564) != 0;
                m.bFirstPeer = Marshal.ReadInt32(p, 568) != 0;
                m.bLastPeer = Marshal.ReadInt32(p, 572) != 0;
                m.wlanReasonCode = (WlanReasonCode)Marshal.ReadInt32(p, 576);
                return m;
            }
            return null;
        }

        /// <summary>DOT11_SSID at the offset: a length and up to 32 bytes.</summary>
        private static string ReadSsid(IntPtr p, int offset)
        {
            int length = Math.Min(32, Marshal.ReadInt32(p, offset));
            return System.Text.Encoding.UTF8.GetString(ReadBytes(p, offset + 4, Math.Max(0, length)));
        }

        private static byte[] ReadBytes(IntPtr p, int offset, int count)
        {
            byte[] bytes = new byte[count];
            Marshal.Copy(p + offset, bytes, 0, count);
            return bytes;
        }

        private static class NativeMethods
        {
            [StructLayout(LayoutKind.Sequential)]
            internal struct WLAN_NOTIFICATION_DATA
            {
                public uint NotificationSource;
                public uint NotificationCode;
                public Guid InterfaceGuid;
                public uint dwDataSize;
                public IntPtr pData;
            }

            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
            internal struct WLAN_CONNECTION_PARAMETERS
            {
                public int wlanConnectionMode;
                public string strProfile;
                public IntPtr pDot11Ssid;
                public IntPtr pDesiredBssidList;
                public int dot11BssType;
                public uint dwFlags;
            }

            internal delegate void WlanNotificationCallback(ref WLAN_NOTIFICATION_DATA data, IntPtr context);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanOpenHandle(uint dwClientVersion, IntPtr pReserved, out uint pdwNegotiatedVersion, out IntPtr phClientHandle);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanCloseHandle(IntPtr hClientHandle, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanRegisterNotification(IntPtr hClientHandle, uint dwNotifSource, bool bIgnoreDuplicate, WlanNotificationCallback funcCallback, IntPtr pCallbackContext, IntPtr pReserved, out uint pdwPrevNotifSource);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanEnumInterfaces(IntPtr hClientHandle, IntPtr pReserved, out IntPtr ppInterfaceList);

            [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
            internal static extern uint WlanGetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved, out IntPtr pstrProfileXml, ref uint pdwFlags, out uint pdwGrantedAccess);

            [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
            internal static extern uint WlanSetProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, string strProfileXml, string strAllUserProfileSecurity, bool bOverwrite, IntPtr pReserved, out uint pdwReasonCode);

            [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
            internal static extern uint WlanDeleteProfile(IntPtr hClientHandle, ref Guid pInterfaceGuid, string strProfileName, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanConnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, ref WLAN_CONNECTION_PARAMETERS pConnectionParameters, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanDisconnect(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanQueryInterface(IntPtr hClientHandle, ref Guid pInterfaceGuid, int OpCode, IntPtr pReserved, out uint pdwDataSize, out IntPtr ppData, out int pWlanOpcodeValueType);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanScan(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, IntPtr pIeData, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanGetNetworkBssList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pDot11Ssid, int dot11BssType, bool bSecurityEnabled, IntPtr pReserved, out IntPtr ppWlanBssList);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanGetAvailableNetworkList(IntPtr hClientHandle, ref Guid pInterfaceGuid, uint dwFlags, IntPtr pReserved, out IntPtr ppAvailableNetworkList);

            [DllImport("wlanapi.dll")]
            internal static extern uint WlanGetProfileList(IntPtr hClientHandle, ref Guid pInterfaceGuid, IntPtr pReserved, out IntPtr ppProfileList);

            [DllImport("wlanapi.dll", CharSet = CharSet.Unicode)]
            internal static extern uint WlanReasonCodeToString(uint dwReasonCode, uint dwBufferSize, [Out] char[] pStringBuffer, IntPtr pReserved);

            [DllImport("wlanapi.dll")]
            internal static extern void WlanFreeMemory(IntPtr pMemory);

            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
            internal static extern IntPtr LoadLibrary(string lpFileName);

            [DllImport("kernel32.dll")]
            internal static extern bool FreeLibrary(IntPtr hModule);
        }
    }
}
