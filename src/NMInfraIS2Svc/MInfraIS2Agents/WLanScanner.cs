using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WLAN;
using MInfraIS2Agents.Scan;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The scanner thread of the WLAN agent: opens the WLAN API for the interface, writes its
    /// access points and profiles to the object database, asks for a new scan every
    /// RefreshInterval and reads again what a WLAN notification of the interface (IWLanNotifY)
    /// says has changed. Access points and profiles no longer seen become NotDetected.
    /// </summary>
    public sealed class WLanScanner : ThreadScannerBase, IWLanNotifY
    {
        internal const int RefreshInterval = 30000;

        private const int NeedBss = 1;
        private const int NeedProfiles = 2;

        private readonly AutoResetEvent notified = new AutoResetEvent(false);
        private readonly object needLock = new object();
        private int need;
        private Guid interfaceGuid;
        private WLanScanStartParams p;

        protected override int StartScan(ThreadScannerStartParams startParams)
        {
            p = (WLanScanStartParams)startParams;
            interfaceGuid = p.InterfaceGuid;
            WlanApiHelper api = new WlanApiHelper();
            SystemErrorCodes code = api.WlanOpen(WLanScanContext.ClientVersion(p.Vista));
            if (code != SystemErrorCodes.ERROR_SUCCESS)
            {
                p.Status = "WLAN API: " + code;
                return (int)code;
            }
            api.WlanConnectionNotificationVistaExEvent += OnVistaNotification;
            api.WlanConnectionNotificationEvent += OnXpNotification;
            try
            {
                Want(NeedBss | NeedProfiles);
                while (true)
                {
                    int what;
                    lock (needLock)
                    {
                        what = need;
                        need = 0;
                    }
                    if (what != 0)
                    {
                        try
                        {
                            Refresh(api, what);
                        }
                        catch (Exception ex) when (ex is System.ServiceModel.CommunicationException || ex is TimeoutException)
                        {
                            p.Status = "object database: " + ex.Message;
                        }
                    }
                    switch ((int)WaitForMessage(RefreshInterval, new WaitHandle[] { notified }))
                    {
                        case (int)ScannerMsg.Abort:
                            p.Status = "stopped";
                            return 0;
                        case (int)ScannerMsg.ForceRefresh:
                            RefreshQueuedProfiles(api);
                            break;
                        case (int)ScannerMsg.NoMsg:
                            api.WlanScan(interfaceGuid);
                            Want(NeedBss);
                            break;
                    }
                }
            }
            finally
            {
                api.WlanConnectionNotificationVistaExEvent -= OnVistaNotification;
                api.WlanConnectionNotificationEvent -= OnXpNotification;
                api.WlanClose();
            }
        }

        private void Want(int what)
        {
            lock (needLock)
            {
                need |= what;
            }
            notified.Set();
        }

        private void OnVistaNotification(object sender, WlanConnectionNotificationVistaExEventArgs e)
        {
            if (e.InterfaceGuid == interfaceGuid)
            {
                WLanNotificationDecoder.DecodeEventArgs(e, this);
            }
        }

        private void OnXpNotification(object sender, WlanConnectionNotificationEventArgs e)
        {
            Want(NeedBss | NeedProfiles);
        }

        private void Refresh(WlanApiHelper api, int what)
        {
            WlanAvailableNetwork[] networks;
            SystemErrorCodes code = api.WlanGetAvailableNetworkList(interfaceGuid, out networks);
            if (code != SystemErrorCodes.ERROR_SUCCESS)
            {
                p.Status = "available networks: " + code;
                networks = new WlanAvailableNetwork[0];
            }
            WlanBssEntry[] bss;
            code = api.WlanGetNetworkBssList(interfaceGuid, out bss);
            if (code != SystemErrorCodes.ERROR_SUCCESS)
            {
                p.Status = "BSS list: " + code;
                bss = new WlanBssEntry[0];
            }
            if ((what & NeedBss) != 0)
            {
                WriteBssList(bss, networks);
            }
            if ((what & NeedProfiles) != 0)
            {
                string[] names;
                code = api.WlanGetProfileList(interfaceGuid, out names);
                if (code != SystemErrorCodes.ERROR_SUCCESS)
                {
                    p.Status = "profiles: " + code;
                    return;
                }
                List<WLanProfile> profiles = new List<WLanProfile>();
                foreach (string name in names)
                {
                    WLanProfile profile;
                    if (api.WlanGetProfile(interfaceGuid, name, out profile) == SystemErrorCodes.ERROR_SUCCESS)
                    {
                        profiles.Add(profile);
                    }
                }
                WriteProfiles(profiles.ToArray(), names, networks, bss, true);
            }
            p.Status = "scanned " + DateTime.Now.ToString("HH:mm:ss");
        }

        /// <summary>Reads the queued profiles (all of them for an empty name) again.</summary>
        private void RefreshQueuedProfiles(WlanApiHelper api)
        {
            List<string> queued = new List<string>();
            lock (p.ProfileRefresh)
            {
                while (p.ProfileRefresh.Count > 0)
                {
                    queued.Add(p.ProfileRefresh.Dequeue());
                }
            }
            if (queued.Contains(string.Empty))
            {
                Want(NeedProfiles);
                return;
            }
            string[] names;
            if (api.WlanGetProfileList(interfaceGuid, out names) != SystemErrorCodes.ERROR_SUCCESS)
            {
                return;
            }
            WlanAvailableNetwork[] networks;
            if (api.WlanGetAvailableNetworkList(interfaceGuid, out networks) != SystemErrorCodes.ERROR_SUCCESS)
            {
                networks = new WlanAvailableNetwork[0];
            }
            List<WLanProfile> profiles = new List<WLanProfile>();
            foreach (string name in queued.Distinct())
            {
                WLanProfile profile;
                if (api.WlanGetProfile(interfaceGuid, name, out profile) == SystemErrorCodes.ERROR_SUCCESS)
                {
                    profiles.Add(profile);
                }
            }
            WriteProfiles(profiles.ToArray(), names, networks, new WlanBssEntry[0], false);
        }

        /// <summary>
        /// Writes each access point as CMIOB_WLanBssid of the adapter (Bssid, DeviceID) and marks
        /// the adapter's ones no longer seen NotDetected.
        /// </summary>
        private void WriteBssList(WlanBssEntry[] bss, WlanAvailableNetwork[] networks)
        {
            HashSet<MACAddress> seen = new HashSet<MACAddress>();
            foreach (WlanBssEntry entry in bss)
            {
                MACAddress mac = new MACAddress(entry.dot11Bssid);
                seen.Add(mac);
                p.Database.TA_WLanBssidCreateWriteData(mac, p.DeviceID, p.Label, (ref CMIOB_WLanBssid o) =>
                {
                    FillBssid(o, entry, networks, p.InterfaceGuid, p.DeviceName);
                    return true;
                });
            }
            p.BssCount = seen.Count;
            p.Database.TA_WLanBssidIterateListWriteData(p.Label, (ref CMIOB_WLanBssid o, out bool toContinue) =>
            {
                toContinue = true;
                if (o.DeviceID != p.DeviceID || seen.Contains(o.Bssid) || o.Visibility == Visibility.NotDetected)
                {
                    return false;
                }
                o.Visibility = Visibility.NotDetected;
                return true;
            });
        }

        /// <summary>
        /// Writes each profile as CMIOB_WLanProfile of the adapter (Name, DeviceID) with its place
        /// in the profile list; on a full read the adapter's profiles no longer there become
        /// NotDetected.
        /// </summary>
        private void WriteProfiles(WLanProfile[] profiles, string[] order, WlanAvailableNetwork[] networks, WlanBssEntry[] bss, bool full)
        {
            foreach (WLanProfile profile in profiles)
            {
                int position = Array.IndexOf(order, profile.Name);
                p.Database.TA_WLanProfileCreateWriteData(profile.Name, p.DeviceID, p.Label, (ref CMIOB_WLanProfile o) =>
                {
                    FillProfile(o, profile, position, networks, bss, p.InterfaceGuid, p.DeviceName);
                    return true;
                });
            }
            if (!full)
            {
                return;
            }
            p.ProfileCount = order.Length;
            p.Database.TA_WLanProfileIterateListWriteData(p.Label, (ref CMIOB_WLanProfile o, out bool toContinue) =>
            {
                toContinue = true;
                if (o.DeviceID != p.DeviceID || order.Contains(o.Name) || o.Visibility == Visibility.NotDetected)
                {
                    return false;
                }
                o.Visibility = Visibility.NotDetected;
                return true;
            });
        }

        /// <summary>
        /// An access point as the object database keeps it: the SSID (hidden when empty), signal,
        /// channel and rates of the BSS entry; the profile, match and encryption of the network
        /// with its SSID and BSS type (the connected one first, then one with a profile).
        /// </summary>
        internal static void FillBssid(CMIOB_WLanBssid o, WlanBssEntry bss, WlanAvailableNetwork[] networks, Guid adapterGuid, string deviceName)
        {
            o.Ssid = bss.dot11Ssid;
            o.SsidUnknown = string.IsNullOrEmpty(bss.dot11Ssid);
            o.DeviceName = deviceName;
            o.AdapterGuid = adapterGuid;
            o.Rssi = bss.lRssi;
            o.Privacy = (bss.usCapabilityInformation & 0x10) != 0;
            o.InfrastructureMode = bss.dot11BssType;
            int channel = Channel(bss.ulChCenterFrequency);
            o.ChannelList = channel > 0 ? new[] { channel } : new int[0];
            o.SupportedRates = (bss.usRateSet ?? new ushort[0])
                .Select(r => new InfoWlanSupportedRate { Rate = (r & 0x7FFF) / 2, IsBasic = (r & 0x8000) != 0 })
                .ToArray();

            WlanAvailableNetwork[] same = o.SsidUnknown ? new WlanAvailableNetwork[0] : (networks ?? new WlanAvailableNetwork[0])
                .Where(n => n.dot11Ssid == bss.dot11Ssid && n.dot11BssType == bss.dot11BssType)
                .OrderByDescending(n => n.dwFlags & WlanAvailableNetwork.FlagConnected)
                .ThenByDescending(n => n.dwFlags & WlanAvailableNetwork.FlagHasProfile)
                .ToArray();
            if (same.Length == 0)
            {
                o.ProfileName = null;
                o.MatchingProfile = WlanMatchType.NoMatch;
                o.EncryptType = o.Privacy ? WL802Dot11EcryptType.Other : WL802Dot11EcryptType.None;
            }
            else
            {
                WlanAvailableNetwork network = same[0];
                bool hasProfile = (network.dwFlags & WlanAvailableNetwork.FlagHasProfile) != 0 && !string.IsNullOrEmpty(network.strProfileName);
                o.ProfileName = hasProfile ? network.strProfileName : null;
                o.MatchingProfile = hasProfile ? WlanMatchType.UseProfileName : WlanMatchType.NoProfileExists;
                o.EncryptType = EncryptType(network);
            }
            o.Visibility = Visibility.Detected;
        }

        /// <summary>
        /// A profile as the object database keeps it (without its key): its settings, its place in
        /// the profile list, whether a network of it is in reach and the best signal of its SSID.
        /// </summary>
        internal static void FillProfile(CMIOB_WLanProfile o, WLanProfile profile, int position, WlanAvailableNetwork[] networks, WlanBssEntry[] bss, Guid adapterGuid, string deviceName)
        {
            o.DeviceName = deviceName;
            o.DeviceGUID = adapterGuid;
            o.SSID = profile.SSID;
            o.ConnectionType = profile.ConnectionType;
            o.ConnectionMode = profile.ConnectionMode;
            o.Authentication = profile.Authentication;
            o.Encryption = profile.Encryption;
            o.SharedKeyType = profile.Encryption == Dot11CipherAlgorithm.None ? WLanKeyType.None
                : (IsWep(profile.Encryption) || (profile.KeyMaterial ?? string.Empty).Length == 64) ? WLanKeyType.NetworkKey : WLanKeyType.PassPhrase;
            o.SharedKeyProtected = profile.SharedKeyProtected;
            o.KeyIndex = profile.KeyIndex;
            o.ProfileFlags = profile.ProfileFlags;
            o.AccessFlags = profile.AccessFlags;
            o.NonBroadcast = profile.NonBroadcast;
            o.ProfilePosition = position;
            o.Availability = (networks ?? new WlanAvailableNetwork[0]).Any(n => n.strProfileName == profile.Name);
            int[] rssi = (bss ?? new WlanBssEntry[0]).Where(b => !string.IsNullOrEmpty(b.dot11Ssid) && b.dot11Ssid == profile.SSID).Select(b => b.lRssi).ToArray();
            if (rssi.Length > 0)
            {
                o.Rssi = rssi.Max();
            }
            else if (!o.Availability)
            {
                o.Rssi = -120;
            }
            o.Visibility = Visibility.Detected;
        }

        /// <summary>2.4 GHz channels 1-14 and the 5 GHz channels from the centre frequency in kHz.</summary>
        internal static int Channel(uint centerFrequencyKHz)
        {
            int mhz = (int)(centerFrequencyKHz / 1000);
            if (mhz == 2484)
            {
                return 14;
            }
            if (mhz >= 2412 && mhz < 2484)
            {
                return (mhz - 2407) / 5;
            }
            if (mhz >= 5000 && mhz < 6000)
            {
                return (mhz - 5000) / 5;
            }
            return 0;
        }

        private static WL802Dot11EcryptType EncryptType(WlanAvailableNetwork network)
        {
            if (!network.bSecurityEnabled)
            {
                return WL802Dot11EcryptType.None;
            }
            switch (network.dot11DefaultAuthAlgorithm)
            {
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA:
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_WPA_PSK:
                    return WL802Dot11EcryptType.WPA;
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA:
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK:
                    return WL802Dot11EcryptType.WPA2;
                case Dot11AuthAlgorithm.DOT11_AUTH_ALGO_80211_SHARED_KEY:
                    return WL802Dot11EcryptType.WEP;
            }
            return IsWep(network.dot11DefaultCipherAlgorithm) ? WL802Dot11EcryptType.WEP : WL802Dot11EcryptType.Other;
        }

        private static bool IsWep(Dot11CipherAlgorithm cipher)
        {
            return cipher == Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP || cipher == Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP40 || cipher == Dot11CipherAlgorithm.DOT11_CIPHER_ALGO_WEP104;
        }

        #region IWLanNotifY: what each notification of the interface asks to read again

        public void SignalACM_AutoconfEnabled(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_AutoconfDisabled(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_BackgroundScanEnabled(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_BackgroundScanDisabled(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_BssTypeChange(Guid InterfaceGuid, WlanAcmBssTypeNotificationData notify) { Want(NeedBss); }
        public void SignalACM_PowerSettingChange(Guid InterfaceGuid, WlanAcmPowerSettingNotificationData notify) { Want(NeedBss); }
        public void SignalACM_ScanComplete(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_ScanFail(Guid InterfaceGuid, WlanAcmScanFailNotificationData notify) { p.Status = "scan failed: " + notify.wlanReasonCode; }
        public void SignalACM_ConnectionStart(Guid InterfaceGuid, WlanConnectionNotificationData notify) { Want(NeedBss); }
        public void SignalACM_ConnectionComplete(Guid InterfaceGuid, WlanConnectionNotificationData? notify) { Want(NeedBss | NeedProfiles); }
        public void SignalACM_ConnectionAttemptFail(Guid InterfaceGuid, WlanConnectionNotificationData notify) { Want(NeedBss | NeedProfiles); }
        public void SignalACM_FilterListChange(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_InterfaceArrival(Guid InterfaceGuid) { Want(NeedBss | NeedProfiles); }
        public void SignalACM_InterfaceRemoval(Guid InterfaceGuid) { p.Status = "interface removed"; }
        public void SignalACM_ProfileChange(Guid InterfaceGuid) { Want(NeedProfiles); }
        public void SignalACM_ProfileNameChange(Guid InterfaceGuid, WlanAcmProfileNameNotificationData notify) { Want(NeedProfiles); }
        public void SignalACM_ProfilesExhausted(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalACM_NetworkNotAvailable(Guid InterfaceGuid) { Want(NeedBss | NeedProfiles); }
        public void SignalACM_NetworkAvailable(Guid InterfaceGuid) { Want(NeedBss | NeedProfiles); }
        public void SignalACM_Disconnecting(Guid InterfaceGuid, WlanConnectionNotificationData notify) { Want(NeedBss); }
        public void SignalACM_Disconnected(Guid InterfaceGuid, WlanConnectionNotificationData? notify) { Want(NeedBss | NeedProfiles); }
        public void SignalACM_AdhocNetworkStateChange(Guid InterfaceGuid, WlanAcmAdhocNetworkStateNotificationData notify) { Want(NeedBss); }
        public void SignalACM_ProfileUnblocked(Guid InterfaceGuid) { Want(NeedProfiles); }
        public void SignalACM_ScreenPowerChange(Guid InterfaceGuid, WlanAcmScreenPowerNotificationData notify) { Want(NeedBss); }
        public void SignalACM_ProfileBlocked(Guid InterfaceGuid) { Want(NeedProfiles); }
        public void SignalACM_ScanListRefresh(Guid InterfaceGuid) { Want(NeedBss); }
        public void SignalMSM_Start(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Associating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Associated(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Authenticating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Connected(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss | NeedProfiles); }
        public void SignalMSM_Roaming_start(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Roaming_end(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_RadioStateChange(Guid interfaceGuid, WlanPhyRadioState notifyData) { Want(NeedBss | NeedProfiles); }
        public void SignalMSM_SignalQualityChange(Guid interfaceGuid, WlanMsmSignalQualityNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Disassociating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_Disconnected(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss | NeedProfiles); }
        public void SignalMSM_PeerJoin(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_PeerLeave(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Want(NeedBss); }
        public void SignalMSM_AdapterRemoval(Guid interfaceGuid, WlanMsmNotificationData notifyData) { p.Status = "adapter removed"; }
        public void SignalMSM_AdapterOperationModeChange(Guid interfaceGuid, WlanMsmAdapterOperationModeNotificationData notifyData) { Want(NeedBss); }

        #endregion
    }
}
