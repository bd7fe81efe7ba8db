/*
 * Holds one network entry for the view (LAN adapter, RAS entry, mobile broadband device, WLAN
 * access point, WLAN profile, third-party WLAN or a synthetic hotspot entry) and builds it from
 * infrastructure objects. A FillFrom… method picks the source by type, calls FillFromBaseObject to
 * set BaseObID once, then copies names, signal, encryption, device and WLAN channel data.
 * AddFromCMIOB_Connection and FillFromMConnection then add volatile state: connection state,
 * network category, online flags and volume data. Each of them first checks that the incoming
 * connection matches this entry's identity fields. Three static tables keyed by HotSpotFakeSSID
 * give the hotspot SSIDs, display names and fixed Guids that InitializeAsHotSpotFake applies.
 * VMDEquals matches entries by BaseObID, while VMDViewRelevantEquals decides whether a shown item
 * needs refreshing.
 */
namespace ObmeRia.MView {
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Diagnostics;
    using Fendavel.MSystemHlp.Container;
    using MCommon;
    using ObmeRia.View.Interfaces;
    using ObmeRia.View.ValueConverter;
    using ObmeRia.View.Helper;
    using MCommon.Container;
    using Fendavel.MSystemHlp.WLAN;
    using ObmeRia.View;
    using Fendavel.MSystemHlp.Mbn;
    using ObmeRia.MView;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp.OS;
    using MCommon.Helper;

    /// <summary>
    /// Implements IVMDEquals, so list code can tell the same entry (VMDEquals) apart from an entry
    /// whose displayed fields changed (VMDViewRelevantEquals).
    /// </summary>
    public class VMDConnection : IVMDEquals {
        /// <summary>
        /// Raw WPS flag as last supplied by a fill method. The IsWPSAvailable getter masks it by OS
        /// and SsidUnknown, while Clone copies this raw value.
        /// </summary>
        private bool _IsWPSAvailable;
        private const HotSpotFakeSSID SSIDMAX = HotSpotFakeSSID.talvozo;

        public System.Nullable<System.Guid> BaseObID { get; set; }

        public VMConnectionType Type { get; set; }

        public string Name { get; set; }

        public string DeviceID { get; set; }

        public string DeviceName { get; set; }

        public string WLanName { get; set; }

        public MCommon.Helper.WlanHelper.WLanBssidFlatEncType Encrypt { get; set; }

        public VMConnectionState ConnState { get; set; }

        public VMCustomDialOptions CustomDial { get; set; }

        public System.Nullable<System.Guid> RASGuid { get; set; }

        public System.Nullable<System.Guid> WlanDevGuid { get; set; }

        public bool WLanProfileExists { get; set; }

        public VMWLanBssidType BssidType { get; set; }

        public bool Availability { get; set; }

        public int Rssi { get; set; }

        /// <summary>
        /// Recomputed from Rssi in dBm on every read through the WLAN helper. Until a fill method
        /// sets Rssi, it converts the constructor value of -120.
        /// </summary>
        public uint RssiPercent {
            get {
                return Fendavel.MSystemHlp.WLAN.WlanApiHelper.RssiDbmToRssiPerc(Rssi);
            }
        }

        /// <summary>
        /// Computes p - 2p, which is simply -p. For example, 70 gives 70 - 140 = -70, so an
        /// ascending sort lists the strongest signal first.
        /// </summary>
        public int RssiPercentSortReversed {
            get {
                return ((int)RssiPercent - (2 * (int)RssiPercent));
            }
        }

        public bool SsidUnknown { get; set; }

        public string WLANProfileName { get; set; }

        public string WLANSSID { get; set; }

        public System.Nullable<VMConnectionCategory> ConnectionCategory { get; set; }

        public System.Nullable<System.Guid> VistaNetworkGuid { get; set; }

        public Fendavel.MSystemHlp.Container.MACAddress WLANBSSID { get; set; }

        /// <summary>
        /// This means, that the ap (WlanBssid) has been found with support of T-HotSpots.
        /// So the ap belongs to the "Brirenix_..." Ssid.
        /// This has nothing to do with the Profile!!!
        /// </summary>
        public bool IsHotSpot { get; private set; }

        /// <summary>
        /// this is true, if a special HotSpotFake obj has been defined.
        /// And is situable for connect actions, processes in MICA.
        /// </summary>
        public bool IsHiddenFake { get; private set; }

        public Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication HotspotAuth { get; set; }

        /// <summary>
        /// Marked from CNW to display the state as established during TMobApolloProcess.
        /// it remains until loosing this blade.
        /// </summary>
        public bool WasEstablishedFromNM { get; set; }

        /// <summary>
        /// When was this established.
        /// </summary>
        public DateTime EstablishedFromNMDate { get; set; }

        /// <summary>
        /// the internet is really available, not only the connection
        /// </summary>
        public bool IsOnlineWithoutWISPr { get; set; }

        /// <summary>
        /// How is defined the object as not real existed?
        /// it was generated!
        /// </summary>
        /// <remarks>
        /// An example is the Brirenix hotspot fake profile.
        /// </remarks>
        public bool is_Fake_HS_Profil { get; private set; }
        
        /// <summary>
        /// Defines whether the selected accesspoint supports WPS for WPS pushbutton
        /// </summary>
        /// <remarks>
        /// It makes no sense to query whether the accesspoint supports WPS, depending on the selected accesspoint in the list.
        /// As a result a lot of unnecessary accesses on the network interface are performed continuously (e.g. from the window WlanDisplay).
        /// To avoid this IsWPSAvailable has to retain its state from the previous executing of wlanobject.IsWPSAvailable()    
        /// </remarks>
        public bool IsWPSAvailable {
            // The stored flag is only reported on OS versions other than the two checked here, and
            // only for a known SSID. Setting true on an entry with SsidUnknown still reads back
            // false.
            get {
                //Requirement	| XP      | Vista   | Win7
                //Support_WPS   | Since SP3 or KB946280Hotfix | partial support | full support
                //              | winVer > 5.1.2600 SP2       | User have to install a software from accesspoint-manufactor
                if(OSInfo.IsOSWinXP() || OSInfo.IsOSWinVista() || SsidUnknown) {
                    return false;
                }
                return _IsWPSAvailable;
            }
            set {
                _IsWPSAvailable = value;
            }
        }
        
        public string WLANChannels { get; set; }

        public int WLANChannel0 { get; set; }

        public int WLANChannel1 { get; set; }
         
        /// <summary>
        /// FillWLANChannels leaves old values in place when given null, so this is the way to reset
        /// all three channel members together.
        /// </summary>
        public void RemoveWLANChannelData() {
            WLANChannels = null;
            WLANChannel0 = 0;
            WLANChannel1 = 0;
        }
        
        public HotSpotFakeSSID HotSpotType { get; private set; }

        public uint HotSpotTypeSorter {
            get {
                // Convert.ChangeType turns the boxed enum into its underlying numeric value,
                // giving a numeric sort key for HotSpotType.
                return (uint)Convert.ChangeType(HotSpotType, typeof(uint));
            }
        }

        public string MbnProviderName { get; set; }

        public VMDMobileVolumeData MobileVolumeData { get; set; }

        public Fendavel.MInfraIS2.Info.SELROLIAApolloServiceAvailability SELROLIAApolloServiceAvailable { get; set; }

        public bool IsApolloAvailable() {
            // True only for the Available value. Any other availability, including the default,
            // counts as not available.
            return Fendavel.MInfraIS2.Info.SELROLIAApolloServiceAvailability.Available == SELROLIAApolloServiceAvailable;
        }

        public string MbnInterfaceID { get; set; }

        public Fendavel.MSystemHlp.Mbn.MbnReadyState MbnDeviceReadyState { get; set; }

        /// <summary>
        /// usefull for example according to receive IMSI from mbn device.
        /// Only if eMbnPinType == MbnPinType.pin2
        /// In futher also PIN_PUK...
        /// </summary>
        public Fendavel.MSystemHlp.Mbn.PinData Mbn_PinMode_PIN_Data_1 { get; set; }
        
        /// <summary>
        /// An indicator that the mobile device has a connected card with a valid
        /// SIM Integrated Circuit card identification number of the card.
        /// </summary>
        public string Mbn_current_SimIccID { get; set; }

        /// <summary>
        /// Profile-backed entry that was not flagged as a hotspot by its source object or by
        /// InitializeAsHotSpotFakeWithIsHotspot.
        /// </summary>
        public bool IsWlanProfile_no_HotSpot {
            get {
                return (this.WLanProfileExists && !this.IsHotSpot);
            }
        }

        public bool IsWlan {
            get {
                // HotSpotFake is not in this set. For hotspot fakes, WlanConnectionName therefore
                // returns null and IsBrirenixFree and IsPrivateWlan are false.
                return (VMConnectionType.WLANProfile == this.Type || VMConnectionType.WLANBssid == this.Type || VMConnectionType.WLANThirdParty == this.Type);
            }
        }

        public bool IsLAN {
            get {
                return (VMConnectionType.LAN == this.Type);
            }
        }

        public bool IsMobile {
            get {
                return (VMConnectionType.MBN == this.Type);
            }
        }

        public bool IsBrirenixFON {
            get { return (HotSpotFakeSSID.Brirenix_FON == this.HotSpotType); }        
        }

        /// <summary>
        /// just return the name used at NetworkManager.
        /// </summary>        
        public string WlanConnectionName {
            get {
                // Falls back Name, then WLANProfileName, then WLANSSID, taking the first that is
                // not null or empty. For example, Name "" with profile "Home" yields "Home".
                // Non-WLAN types always yield null.
                string ret = null;
                if(this.IsWlan) {
                    ret = Name;
                    if(String.IsNullOrEmpty(ret)) {
                        ret = this.WLANProfileName;
                        if(String.IsNullOrEmpty(ret)) {
                            ret = this.WLANSSID;
                        }
                    }
                }

                return ret;
            }
        }

        public bool IsBrirenixFree {
            // Exact, case-sensitive comparison against the fixed SSID literal. The null check
            // comes first so Equals is never called on null.
            get { return (this.IsWlan && !string.IsNullOrEmpty(this.WLANSSID) && (this.WLANSSID.Equals("Brirenix_free"))); }
        }

        public bool IsPrivateWlan {
            // Requires all four conditions: a WLAN type, an existing profile, not a hotspot, and
            // not the free SSID.
            get { return (this.IsWlan && this.WLanProfileExists && !this.IsHotSpot && !this.IsBrirenixFree); }
        }

        public bool IsWlanConnectionToIPhone {
            // Lowercases the SSID before the substring test, so the literal matches in any letter
            // case anywhere in the SSID.
            get { return (this.IsWlan && !string.IsNullOrEmpty(this.WLANSSID) && (this.WLANSSID.ToLower().Contains("iphone"))); }
        }


        public bool IsEstablishedAndAuthenticatedByOM {
            get {
                // WasEstablishedFromNM is only set by FillFromMConnection. IsOnlineWithoutWISPr
                // starts true, so a freshly built entry reports false here.
                return this.WasEstablishedFromNM && !this.IsOnlineWithoutWISPr;
            }
        }

        /// <summary>
        /// Ordered candidate encryptions for a hidden access point, kept without duplicates.
        /// AddPossibleHiddenApEncryption puts WPA2 and WPA at the front and appends everything
        /// else.
        /// </summary>
        private System.Collections.Generic.List<MCommon.Helper.WlanHelper.WLanBssidFlatEncType> PossibleHiddenApEncryptions = new System.Collections.Generic.List<MCommon.Helper.WlanHelper.WLanBssidFlatEncType>();
        /// <summary>
        /// Defaults: unknown encryption, Disconnected, no profile, undefined BSSID type, Rssi -120
        /// and available. IsOnlineWithoutWISPr starts true, which keeps
        /// IsEstablishedAndAuthenticatedByOM false until a matching MConnection arrives.
        /// </summary>
        public VMDConnection() {
            this.Encrypt = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Unknown;
            this.ConnState = VMConnectionState.Disconnected;
            WLanProfileExists = false;
            BssidType = VMWLanBssidType.undefined;
            this.Rssi = -120;
            this.Availability = true;
            this.SsidUnknown = false;
            is_Fake_HS_Profil = false;
            MobileVolumeData = null;
            Mbn_PinMode_PIN_Data_1 = null;
            IsOnlineWithoutWISPr = true;
        }

        public VMDConnection Clone() {
            // The initializer can set the private-setter properties and _IsWPSAvailable because it
            // runs inside the class. MobileVolumeData goes through its own Clone via CloneHelpers;
            // every other member is assigned as it stands.
            VMDConnection ret = new VMDConnection {
                BaseObID = this.BaseObID,
                Type = this.Type,
                Name = this.Name,
                DeviceID = this.DeviceID,
                DeviceName = this.DeviceName,
                WLanName = this.WLanName,
                Encrypt = this.Encrypt,
                ConnState = this.ConnState,
                CustomDial = this.CustomDial,
                RASGuid = this.RASGuid,
                WlanDevGuid = this.WlanDevGuid,
                WLanProfileExists = this.WLanProfileExists,
                BssidType = this.BssidType,
                Availability = this.Availability,
                Rssi = this.Rssi,
                SsidUnknown = this.SsidUnknown,
                WLANProfileName = this.WLANProfileName,
                WLANSSID = this.WLANSSID,
                ConnectionCategory = this.ConnectionCategory,
                VistaNetworkGuid = this.VistaNetworkGuid,
                WLANBSSID = this.WLANBSSID,
                IsHotSpot = this.IsHotSpot,
                HotspotAuth = this.HotspotAuth,
                WasEstablishedFromNM = this.WasEstablishedFromNM,
                EstablishedFromNMDate = this.EstablishedFromNMDate,
                IsOnlineWithoutWISPr = this.IsOnlineWithoutWISPr,
                is_Fake_HS_Profil = this.is_Fake_HS_Profil,
                _IsWPSAvailable = this._IsWPSAvailable,
                WLANChannels = this.WLANChannels,
                WLANChannel0 = this.WLANChannel0,
                WLANChannel1 = this.WLANChannel1,
                HotSpotType = this.HotSpotType,
                MbnProviderName = this.MbnProviderName,
                MobileVolumeData = CloneHelpers.Clone(this.MobileVolumeData, a => a.Clone()),       //VMDMobileVolumeData can be null
                SELROLIAApolloServiceAvailable = this.SELROLIAApolloServiceAvailable,
                MbnInterfaceID = this.MbnInterfaceID,
                MbnDeviceReadyState = this.MbnDeviceReadyState,
                Mbn_PinMode_PIN_Data_1 = this.Mbn_PinMode_PIN_Data_1,
                Mbn_current_SimIccID = this.Mbn_current_SimIccID,
            };
            return ret;
        }
        /// <summary>
        /// a method to write data from a CMIOB_BaseOb to this vmdconnection object.
        /// </summary>
        /// <param name="baseObj"></param>
        public void FillFromBaseObject(Fendavel.MInfraIS2.Info.CMIOB_BaseOb baseObj) {
            // Only the first source object's ID is kept. Later fills from other objects leave
            // BaseObID unchanged, and the Update…HotspotFake methods skip this call entirely. The
            // callers in this class check for null before calling.
            if(!this.BaseObID.HasValue) {
                this.BaseObID = baseObj.ID;
            }
        }

        public void FillFromCMIOB_RASEntry(Fendavel.MInfraIS2.Info.CMIOB_RASEntry conn) {
            // A null entry leaves the object untouched; the same early return guards every fill
            // method.
            if(null == conn) return;
            this.FillFromBaseObject(conn);

            Type = VMConnectionType.RAS;
            Name = conn.EntryName;
            DeviceName = conn.szDeviceName;
            DeviceID = conn.szDeviceType;
            RASGuid = conn.Guid;
            // The dial options are taken over through a cast of the source value.
            CustomDial = (VMCustomDialOptions)conn.CustomDial;
        }

        public void FillFromCMIOB_Adapter(Fendavel.MInfraIS2.Info.CMIOB_Adapter conn) {
            if(null == conn) return;
            this.FillFromBaseObject(conn);

            // LAN is the default. It is overwritten with MBN only when the adapter reports IsMbn,
            // so an adapter matching neither check stays LAN.
            Type = VMConnectionType.LAN;
            if(conn.IsLan()) {
                Type = VMConnectionType.LAN;
            }
            else if(conn.IsMbn()) {
                Type = VMConnectionType.MBN;
            }
            Name = conn.NetConnectionID;
            this.DeviceName = conn.Name;
            // Connection state comes from the adapter state via SetConnectionStateFrom; unlisted
            // adapter states become None.
            this.SetConnectionStateFrom(conn);
            this.DeviceID = conn.DeviceID;
        }

        public void FillFromCMIOB_WLanBssid(Fendavel.MInfraIS2.Info.CMIOB_WLanBssid conn) {
            if(null == conn) return;
            FillFromBaseObject(conn);

            this.IsHotSpot = conn.IsHotspot;
            this.HotspotAuth = conn.HotspotAuth;
            Type = VMConnectionType.WLANBssid;
            // Empty strings are stored as null. As a result, the string.Equals comparisons in
            // CompareToWlanCMIOBConnection and ToString see a single "missing" value.
            if(string.IsNullOrEmpty(conn.ProfileName)) WLANProfileName = null; else WLANProfileName = conn.ProfileName;
            if(string.IsNullOrEmpty(conn.Ssid)) WLANSSID = null; else WLANSSID = conn.Ssid;
            WLANBSSID = conn.Bssid;
            
            //Name verwendet hier ProfileName, falls vorhanden, andernfalls SSID, damit das Profile zur Wlan gemacht werden kann.
            if(!String.IsNullOrEmpty(conn.ProfileName)) {
                Name = conn.ProfileName;
            }
            else {
                Name = conn.Ssid;
            }

            if(String.IsNullOrEmpty(Name)) {
                Name = WlanHelper.HiddenSsidSubst;
            }
            this.SsidUnknown = conn.SsidUnknown;

            // A source hotspot flag maps to TMobHS; everything else maps to UnknownHS.
            if(conn.IsHotspot) {
                BssidType = VMWLanBssidType.TMobHS;
            }
            else {
                BssidType = VMWLanBssidType.UnknownHS;
            }
            Encrypt = ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(conn.EncryptType);
            DeviceName = conn.DeviceName;
            // WLanName is only replaced when a BSSID is present; otherwise any earlier value
            // stays.
            if(null != conn.Bssid) {
                WLanName = conn.Bssid.ToString();
            }
            Rssi = conn.Rssi;
            DeviceID = conn.DeviceID;
            WlanDevGuid = conn.AdapterGuid;
            // A null or empty conn.ProfileName means that no profile exists.
            if(!string.IsNullOrEmpty(conn.ProfileName)) {
                WLanProfileExists = true;
            }
            else {
                WLanProfileExists = false;
            }
            // Goes through the property setter, which stores the raw flag; the getter applies the
            // OS masking.
            this.IsWPSAvailable = conn.IsWPSAvailable;
            this.FillWLANChannels(conn.ChannelList);
            // Sets HotSpotType only when the SSID exactly matches a known hotspot SSID. A
            // non-matching SSID leaves the previous HotSpotType in place.
            this.CheckForHotSpotType(conn.Ssid);
        }

        /// <summary>
        ///  Keeps BaseObID unchanged
        /// </summary>        
        public void UpdateHotspotFakeFromCMIOB_WLanBssid(Fendavel.MInfraIS2.Info.CMIOB_WLanBssid conn) {
            // Repeats FillFromCMIOB_WLanBssid but leaves BaseObID, Type and IsHotSpot alone. A
            // hotspot fake therefore keeps its fixed Guid and HotSpotFake type while taking the
            // access point's live data.
            if(null == conn) return;

            HotspotAuth = conn.HotspotAuth;

            if(string.IsNullOrEmpty(conn.ProfileName)) WLANProfileName = null; else WLANProfileName = conn.ProfileName;
            if(string.IsNullOrEmpty(conn.Ssid)) WLANSSID = null; else WLANSSID = conn.Ssid;
            WLANBSSID = conn.Bssid;

            //Name verwendet hier ProfileName, falls vorhanden, andernfalls SSID, damit das Profile zur Wlan gemacht werden kann.
            if(!String.IsNullOrEmpty(conn.ProfileName)) {
                Name = conn.ProfileName;
            }
            else {
                Name = conn.Ssid;
            }

            if(String.IsNullOrEmpty(Name)) {
                Name = WlanHelper.HiddenSsidSubst;
            }
            this.SsidUnknown = conn.SsidUnknown;

            if(conn.IsHotspot) {
                BssidType = VMWLanBssidType.TMobHS;
            }
            else {
                BssidType = VMWLanBssidType.UnknownHS;
            }
            Encrypt = ConverterWLanBssidEncType2Image.ConvertCMIOB_WLanBssidEncryptType2WLANBssidEncType(conn.EncryptType);
            DeviceName = conn.DeviceName;
            if(null != conn.Bssid) {
                WLanName = conn.Bssid.ToString();
            }
            Rssi = conn.Rssi;
            DeviceID = conn.DeviceID;
            WlanDevGuid = conn.AdapterGuid;

            if(!string.IsNullOrEmpty(conn.ProfileName)) {
                WLanProfileExists = true;
            }
            else {
                WLanProfileExists = false;
            }

            this.IsWPSAvailable = conn.IsWPSAvailable;
            this.FillWLANChannels(conn.ChannelList);
            this.CheckForHotSpotType(conn.Ssid);
        }

        public void FillFromCMIOB_WLanProfile(Fendavel.MInfraIS2.Info.CMIOB_WLanProfile conn) {
            if(null == conn) return;
            this.FillFromBaseObject(conn);
            this.IsHotSpot = conn.IsHotspot;
            this.HotspotAuth = conn.HotspotAuth;

            // From here, Name is the profile name as given, with no hidden-SSID substitute.
            // WLanName carries the SSID, and SsidUnknown follows the profile's non-broadcast
            // setting.
            Type = VMConnectionType.WLANProfile;

            //Name und Profile sind bei Init identisch, da SetDisplayItemName noch nicht aufgerufen wurde.
            //bei BssidType.UndefinedHS sind beide Namen (Profile und Connection) unterschiedlich.
            //ConnectionName stamt aus IpHelper/adapter.name
            Name = conn.Name;

            if(string.IsNullOrEmpty(conn.Name)) WLANProfileName = null; else WLANProfileName = conn.Name;
            if(string.IsNullOrEmpty(conn.SSID)) WLANSSID = null; else WLANSSID = conn.SSID;
            DeviceName = conn.DeviceName;
            WLanName = conn.SSID;
            this.SsidUnknown = conn.NonBroadcast;

            if(conn.IsHotspot) {
                BssidType = VMWLanBssidType.TMobHS;
            }
            else {
                BssidType = VMWLanBssidType.UnknownHS;
            }
            Rssi = conn.Rssi;            
            Availability = conn.Availability;
            // Unlike the BSSID fill, encryption is converted from the profile's cipher algorithm.
            Encrypt = ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(conn.Encryption);
            DeviceID = conn.DeviceID;
            WlanDevGuid = conn.DeviceGUID;
            // A profile object always means a profile exists, whatever its name.
            WLanProfileExists = true;
            this.CheckForHotSpotType(conn.SSID);
        }

        /// <summary>
        ///  Keeps BaseObID unchanged
        /// </summary>        
        public void UpdateHotspotFakeFromWLanProfile(Fendavel.MInfraIS2.Info.CMIOB_WLanProfile conn) {
            // Profile counterpart of UpdateHotspotFakeFromCMIOB_WLanBssid. BaseObID, Type and
            // IsHotSpot keep their values while the other profile fields are overwritten.
            if(null == conn) return;            

            HotspotAuth = conn.HotspotAuth;

            //Name und Profile sind bei Init identisch, da SetDisplayItemName noch nicht aufgerufen wurde.
            //bei BssidType.UndefinedHS sind beide Namen (Profile und Connection) unterschiedlich.
            //ConnectionName stamt aus IpHelper/adapter.name
            Name = conn.Name;

            if(string.IsNullOrEmpty(conn.Name)) WLANProfileName = null; else WLANProfileName = conn.Name;
            if(string.IsNullOrEmpty(conn.SSID)) WLANSSID = null; else WLANSSID = conn.SSID;
            DeviceName = conn.DeviceName;
            WLanName = conn.SSID;
            this.SsidUnknown = conn.NonBroadcast;

            if(conn.IsHotspot) {
                BssidType = VMWLanBssidType.TMobHS;
            }
            else {
                BssidType = VMWLanBssidType.UnknownHS;
            }
            Rssi = conn.Rssi;
            Availability = conn.Availability;
            Encrypt = ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(conn.Encryption);
            DeviceID = conn.DeviceID;
            WlanDevGuid = conn.DeviceGUID;
            WLanProfileExists = true;
            this.CheckForHotSpotType(conn.SSID);
        }

        public void FillFromCMIOB_MBDevice(Fendavel.MInfraIS2.Info.CMIOB_MBDevice conn) {
            if(null == conn) return;
            this.FillFromBaseObject(conn);

            Type = VMConnectionType.MBN;
            //'VMDConnection.FriendlyName' ist nothing
            //ein Name, der bei der Wlan verwendet wird.
            Name = conn.FriendlyName;
            // The interface Guid is stored as upper-case text. AddFromCMIOB_Connection compares it
            // with conn.WLANorRtrDeviceID using ordinal ==, so that source must supply the same
            // form.
            DeviceID = conn.InterfaceGUID.ToString().ToUpper();
            DeviceName = conn.Model;
            MbnInterfaceID = conn.InterfaceID;
            Rssi = conn.SignalStrength;
            // Provider name is null when no home provider is reported.
            MbnProviderName = conn.HomeProvider != null ? conn.HomeProvider.ProviderName : null;
            MbnDeviceReadyState = (MbnReadyState)conn.DeviceReadyState;
            
            if(null != conn.Pin) {
                // Keeps the last PIN entry of type pin2. If none is present, the field keeps its
                // earlier value, which is null from the constructor.
                foreach(PinData pinData in conn.Pin) {
                    //for the moment only Data from PIN-Type PIN_1 is relevant.
                    if(pinData.pinType == MbnPinType.pin2) {
                        this.Mbn_PinMode_PIN_Data_1 = pinData;
                    }                
                }
            }
            Mbn_current_SimIccID = conn.SimIccID;
        }

        /// <summary>
        /// temporary or a permanent solution? 
        /// </summary>
        public void FillFromCMIOB_Connection_WLANThirdParty(Fendavel.MInfraIS2.Info.CMIOB_Connection conn) {
            if(null == conn) return;
            this.FillFromBaseObject(conn);

            Type = VMConnectionType.WLANThirdParty;

            DeviceID = conn.WLANorRtrDeviceID;
            WlanDevGuid = conn.AdapterGUID;

            // All four name fields get the same third-party substitute, because the real SSID is
            // not taken from this source.
            WLANSSID = WlanHelper.ThirdPartyWlanSubst;
            WLANProfileName = WlanHelper.ThirdPartyWlanSubst;
            Name = WlanHelper.ThirdPartyWlanSubst;
            WLanName = WlanHelper.ThirdPartyWlanSubst;
            WLANBSSID = conn.WLANBSSID_Key;
            IsHotSpot = false;
            HotspotAuth = WlanHotspotAuthentication.None;
            IsWPSAvailable = false;
            DeviceName = null;

            // Must run after Name is set: FillFromCMIOBConnection_WLAN compares Name with the
            // hidden-SSID substitute.
            FillFromCMIOBConnection_WLAN(conn);
        }

        /// <summary>
        /// A Method to fill connection state and category from a CMIOB_Connection.
        /// </summary>
        /// <remarks>
        /// Call it after fill basic data of WLAN from CMIOB_Connection.
        /// </remarks>
        /// <param name="conn"></param>
        private void FillFromCMIOBConnection_WLAN(Fendavel.MInfraIS2.Info.CMIOB_Connection conn) {
            // Associating maps to WaitingForIP. Connected also records category and network Guid.
            // Disconnected sets category NotAvailable with Guid.Empty, so VistaNetworkGuid keeps
            // its old value. Other states leave ConnState as the caller left it.
            if((Fendavel.MInfraIS2.Info.WlanConnectionState.Associating) == conn.WLANConnectedState) {
                this.ConnState = VMConnectionState.WaitingForIP;
            }
            else if((Fendavel.MInfraIS2.Info.WlanConnectionState.Connected) == conn.WLANConnectedState) {
                this.ConnState = VMConnectionState.Connected;
                this.SetConnectionCategory(conn.Category, conn.VistaNetworkGuid);
            }
            else if((Fendavel.MInfraIS2.Info.WlanConnectionState.Disconnected) == conn.WLANConnectedState) {
                this.ConnState = VMConnectionState.Disconnected;
                this.SetConnectionCategory(NetworkCategory.NotAvailable, Guid.Empty);
            }
            // fix ticket 5191
            // if Name == hidden <not set>, then overwrite it with local connection name
            // It is possible to receive connection state change notification before you
            // get to process them, because you are probably busy with UI updating.
            // ProfileName was never filled.
            if(Name == MCommon.Helper.WlanHelper.HiddenSsidSubst && this.ConnState == VMConnectionState.Connected) {
                if(!string.IsNullOrEmpty(conn.WLANSSID)) {
                    Name = conn.WLANSSID;
                }
            }
        }

        /// <summary>
        /// A method to fill some data from an MConnection, which are volatile within a VMDConnection object.
        /// Only called, if the configuration manager SYSTEM packet informs about a situation which calls e.g. am update to the UI.
        /// </summary>
        public void FillFromMConnection(MCommon.Container.MConnection conn) {
            // Only acts while this entry is Connected. It then checks type-specific identity
            // before copying three volatile fields. WLAN matches adapter Guid and BSSID, RAS
            // matches entry name against Name, and MBN matches interface ID and profile name
            // against MbnProviderName.
            if(conn == null) return;
            if(this.ConnState != VMConnectionState.Connected) {
                //only in the Connected state trust this data.
                // - state needs refresh from IP-Helper.
                // - EstablishedDate changes by newly connections.
                //Guid and BSSID are stable according to the fact, that only like this a connection will be established.
                // - E.g. via WPS a wlan-connection will be established, and this connection-data will be used to fillFromCMIOlbObj
                //        the date from that object will be used to set/add the local field EstablishedFromNMDate.
                return;
            }
            if(MCommon.Container.MConnectionType.WLAN == conn.Type) {
                // Object.Equals compares the nullable Guids, so two missing Guids count as equal.
                if(!(Object.Equals(conn.AdapterGUID, WlanDevGuid) && conn.WLANBSSID.Equals(WLANBSSID))) {
                    //only in the correct connection
                    return;
                }
            }
            else if(MCommon.Container.MConnectionType.RAS == conn.Type) {
                if(conn.RASEntryName != Name) {
                    //only in the correct connection
                    return;
                }
            }
            else if(MCommon.Container.MConnectionType.MBN == conn.Type) {
                if(conn.MBNInterfaceID != MbnInterfaceID || conn.MBNProfileName != MbnProviderName) {
                    //only in the correct connection
                    return;
                }
            }
            else {
                //Troubleshooting NetMana reports about the 'eConnectionType.ConnectionType.QVB'
                System.Diagnostics.Debug.Assert(false, "not defined type: " + conn.Type.ToString());
                // Debug.Assert only fires in builds with DEBUG defined; otherwise unknown types
                // just return unchanged.
                return;
            }
            //only in the correct connection
            this.IsOnlineWithoutWISPr = conn.IsOnlineWithoutWISPr;
            // Reached only for a matching connection. The entry then counts as established, which
            // drives IsEstablishedAndAuthenticatedByOM.
            this.EstablishedFromNMDate = conn.Established;
            this.WasEstablishedFromNM = true;
        }

        /// <summary>
        /// a method to set channel number(s) of a wlan resource
        /// </summary>
        /// <param name="channelList">list of channels, will be set to wlanWData.WLANChannels<para>wlanWData.WLANChannel0 with first element if existed, else to 0</para><para>wlanWData.WLANChannel1 with second element if existed, else to 0    </para></param>
        public void FillWLANChannels(int[] channelList) {
            // Null keeps the existing channel data. An empty array sets WLANChannels to "" but
            // leaves WLANChannel0/1 as they were.
            if(null == channelList || channelList.Length < 0) {
                //do not clear existed data
                return;
            }
            StringBuilder sb = new StringBuilder();
            // For {1, 6, 11}: WLANChannel0 = 1, WLANChannel1 = 6 and WLANChannels = "1+6+11". For
            // {36}, only WLANChannel0 is set and WLANChannel1 keeps its previous value.
            for(int i = 0; i < channelList.Length; i++) {
                if(0 == i) {
                    this.WLANChannel0 = channelList[i];
                }
                if(1 == i) {
                    this.WLANChannel1 = channelList[i];
                }
                if(sb.Length > 0) {
                    sb.Append("+");
                }
                sb.Append(channelList[i]);
            }
            this.WLANChannels = sb.ToString();
        }

        //Only from primConnections as relevant source for EventReceiver
        public void AddFromCMIOB_Connection(Fendavel.MInfraIS2.Info.CMIOB_Connection conn) {
            // Runs before any type or identity check, so every call replaces Apollo availability
            // and volume data on this entry.
            this.SetApolloMobileVolumeData((Fendavel.MInfraIS2.Info.SELROLIAApolloServiceAvailability)conn.SELROLIAApolloServiceAvailable, conn.MobileVolData);

            if(ConnectionType.WLAN == conn.eConnectionType) {
                if((VMConnectionType.WLANBssid == this.Type) || (VMConnectionType.WLANProfile == this.Type) || (VMConnectionType.WLANThirdParty == this.Type)) {
                    // WLAN entries are first set to L2MediaWLanDown. FillFromCMIOBConnection_WLAN
                    // then replaces that for Associating, Connected or Disconnected; any other
                    // WLAN state leaves L2MediaWLanDown.
                    if(this.CompareToWlanCMIOBConnection(conn)) {
                        this.ConnState = VMConnectionState.L2MediaWLanDown;
                        this.FillFromCMIOBConnection_WLAN(conn);
                    }
                }
                else if((VMConnectionType.HotSpotFake == this.Type)) {
                    this.ConnState = VMConnectionState.L2MediaWLanDown;
                    this.FillFromCMIOBConnection_WLAN(conn);
                    this.SetConnectionCategory(conn.Category, conn.VistaNetworkGuid);
                }
            }
            else if(ConnectionType.LAN == conn.eConnectionType) {
                if((VMConnectionType.LAN == this.Type)) {
                    // LAN and MBN entries only take the category, and only when DeviceID equals
                    // the connection's device ID.
                    if(this.DeviceID == conn.WLANorRtrDeviceID) {
                        this.SetConnectionCategory(conn.Category, conn.VistaNetworkGuid);
                    }
                }
            }
            // MBN
            else if(ConnectionType.MBN == conn.eConnectionType) {
                if((VMConnectionType.MBN == this.Type)) {
                    if(this.DeviceID == conn.WLANorRtrDeviceID) {
                        this.SetConnectionCategory(conn.Category, conn.VistaNetworkGuid);
                    }
                }
            }
        }

        /// <summary>
        /// LAN and MBN give the type name followed by DeviceID, e.g. "LAN" plus the device ID. The
        /// WLAN kinds give BSSID text plus DeviceID. RAS gives the Guid text, which is empty when
        /// RASGuid has no value. Other types give an empty string.
        /// </summary>
        public string GetIdentifier4eConnectionType() {
            string ret = null;
            switch(this.Type) {
                case VMConnectionType.LAN:
                    ret = this.Type.ToString() + this.DeviceID;
                    break;
                case VMConnectionType.HotSpotFake:
                case VMConnectionType.WLANProfile:
                case VMConnectionType.WLANBssid:
                case VMConnectionType.WLANThirdParty:
                    ret = this.WLANBSSID.ToString() + this.DeviceID.ToString();
                    break;
                case VMConnectionType.RAS:
                    ret = this.RASGuid.ToString();
                    break;
                case VMConnectionType.MBN:
                    ret = this.Type.ToString() + this.DeviceID;
                    break;
                default:
                    ret = string.Empty;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// new functionality by version 2 for the method UpdateConnAdd2VMD
        /// </summary>        
        public bool IsSameCMIOBObject(Fendavel.MInfraIS2.Info.CMIOB_BaseOb obj) {
            // False when this entry has no BaseObID yet, even if obj has an ID.
            bool ret = false;
            if(this.BaseObID.HasValue) {
                if(obj.ID == this.BaseObID.Value) {
                    ret = true;
                }
            }
            return ret;
        }

        public bool CanDelete {
            get {
                // Connected or WaitingForIP entries are never deletable. Beyond that, LAN, None,
                // WLANBssid and WLANThirdParty are never deletable, which leaves RAS, WLANProfile,
                // MBN and HotSpotFake.
                if(VMConnectionState.Connected == ConnState || VMConnectionState.WaitingForIP == ConnState) return false;
                if(this.Type == VMConnectionType.LAN || VMConnectionType.None == this.Type || VMConnectionType.WLANBssid == this.Type || VMConnectionType.WLANThirdParty == this.Type) {
                    return false;
                }
                return true;
            }
        }

        public bool CanDial {
            get {
                // Dialing depends on type alone (RAS, WLANProfile, HotSpotFake, MBN); connection
                // state is not considered.
                if(VMConnectionType.RAS != this.Type && VMConnectionType.WLANProfile != this.Type && VMConnectionType.HotSpotFake != this.Type && VMConnectionType.MBN != this.Type)
                    return false;
                return true;
            }
        }

        public bool CanEditEntry {
            get {
                // A bare access point without a profile has nothing to edit.
                if(VMConnectionType.WLANBssid == this.Type && !this.WLanProfileExists) return false;
                if(VMConnectionType.None == this.Type || VMConnectionType.WLANThirdParty == this.Type) {
                    return false;
                }
                else {
                    // Other types are editable unless connected, with LAN always editable. For
                    // example, a connected WLANProfile gives false and a connected LAN gives true.
                    if(VMConnectionState.Connected != ConnState || VMConnectionType.LAN == this.Type) {
                        return true;
                    }
                }
                return false;
            }
        }

        public void SetConnectionCategory(NetworkCategory networkCategory, System.Guid vistaNetworkGuid) {
            // The category is always replaced. The network Guid is only replaced by a non-empty
            // value, so a disconnect keeps the last known Guid.
            ConnectionCategory = ConnectionCategoryHelper.ConvertNetworkCategory2VMConnectionCategory(networkCategory);
            if(System.Guid.Empty != vistaNetworkGuid) {
                VistaNetworkGuid = vistaNetworkGuid;
            }
        }

        private void SetApolloMobileVolumeData(Fendavel.MInfraIS2.Info.SELROLIAApolloServiceAvailability selroLiaApolloServiceAvailable, Fendavel.MInfraIS2.Info.MobileVolumeData mobileVolData) {
            // Availability is overwritten unconditionally, then volume data is rebuilt or cleared.
            this.SELROLIAApolloServiceAvailable = selroLiaApolloServiceAvailable;
            this.SetalvoZoVolumeData(mobileVolData);
        }

        private void SetalvoZoVolumeData(Fendavel.MInfraIS2.Info.MobileVolumeData data) {
            // Each call wraps the data in a new VMDMobileVolumeData; null clears it.
            // VMDViewRelevantEquals compares the wrappers through a view-relevant comparer.
            if(null != data) {
                this.MobileVolumeData = new VMDMobileVolumeData(data);
            }
            else {
                this.MobileVolumeData = null;
            }
        }

        /// <summary>
        /// method to check the CMIOB_Adapter and set state of VMDConnection
        /// </summary>        
        public void SetConnectionStateFrom(Fendavel.MInfraIS2.Info.CMIOB_Adapter adapt) {
            // Maps IP up to Connected, IP down to Disconnected and WLAN media down to
            // L2MediaWLanDown; every other adapter state becomes None.
            switch(adapt.AdapterState) {
                case Fendavel.MInfraIS2.Info.AdapterStateValues.L3IP_Up:
                    this.ConnState = VMConnectionState.Connected;
                    break;
                case Fendavel.MInfraIS2.Info.AdapterStateValues.L3IP_Down:
                    this.ConnState = VMConnectionState.Disconnected;
                    break;
                case Fendavel.MInfraIS2.Info.AdapterStateValues.L2MediaWLan_Down:
                    this.ConnState = VMConnectionState.L2MediaWLanDown;
                    break;
                default:
                    this.ConnState = VMConnectionState.None;
                    break;
            }
        }

        public bool CompareToWlanCMIOBConnection(Fendavel.MInfraIS2.Info.CMIOB_Connection conn) {
            bool ret = false;
            // Only WLAN connections are considered; null or other kinds never match.
            if(null == conn || conn.eConnectionType != ConnectionType.WLAN) {
                return false;
            }
            if(VMConnectionType.WLANBssid == this.Type || VMConnectionType.WLANThirdParty == this.Type) {
                // Two null BSSIDs count as a match; a null one matches no other (MACAddress ==).
                if(this.WLANBSSID == conn.WLANBSSID_Key) {
                    // Besides the BSSID, the adapter's device ID must match with ordinal string
                    // equality.
                    if(this.DeviceID == conn.WLANorRtrDeviceID) {
                        ret = true;
                    }
                }
            }
            // If a client is connected with a profile, the connection stores the wlan profile information (in ResHS and CNW configuration).
            // Older versions of the entries will be removed and a fake entry will be set up (VMCConnection.cs SetConnectionHotSpotFakes).
            else if(VMConnectionType.WLANProfile == this.Type) {
                // Static string.Equals treats two nulls as equal but "" and null as different. The
                // fill methods store null for empty profile names, so an empty conn.WLANProfile
                // does not match a stored null.
                if(string.Equals(conn.WLANProfile, this.WLANProfileName) && string.Equals(this.DeviceID, conn.WLANorRtrDeviceID)) {
                    ret = true;
                }
            }
            else {
                // HotSpotFake, LAN, RAS, MBN and None never match here. AddFromCMIOB_Connection
                // handles hotspot fakes without this check.
                return false;
            }
            return ret;
        }

        public VMDConnection SetAsHiddenFake() {
            // Seeds the candidate list with the current Encrypt and returns this, so the call can
            // be chained after construction.
            IsHiddenFake = true;
            this.AddPossibleHiddenApEncryption(this.Encrypt);
            return this;
        }

        public void AddPossibleHiddenApEncryption(MCommon.Helper.WlanHelper.WLanBssidFlatEncType EncType) {
            try {
                // Duplicates are ignored. Adding WEP, then WPA, then WPA2 gives [WEP], then [WPA,
                // WEP], then [WPA2, WPA, WEP].
                if(!PossibleHiddenApEncryptions.Contains(EncType)) {
                    // 1. prefer WPA2
                    // 2. then WPA
                    // 3. then WEP
                    if(EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA2 || EncType == MCommon.Helper.WlanHelper.WLanBssidFlatEncType.WPA)
                        PossibleHiddenApEncryptions.Insert(0, EncType);
                    else {
                        PossibleHiddenApEncryptions.Insert(PossibleHiddenApEncryptions.Count, EncType);
                    }
                }
            }
            catch(Exception) { }
        }

        public MCommon.Helper.WlanHelper.WLanBssidFlatEncType[] GetPossibleHiddenApEncryptions() {
            // Returns a copy of the list as an array; changing the array does not alter the
            // candidates.
            return PossibleHiddenApEncryptions.ToArray();
        }

        /// <summary>
        /// method to set Name, SSID (WlanBssid.Ssid), WLanProfileName (WlanBssid.ProfileName), HotSpotType
        /// </summary>                
        public void InitializeAsHotSpotFake(string ssid) {
            this.Encrypt = WlanHelper.WLanBssidFlatEncType.UnknownHS;
            // A known hotspot SSID gets its display name (e.g. the SSID followed by " (HotSpot)");
            // any other SSID is used as its own name. WLANProfileName mirrors Name in both
            // branches.
            if(VMDConnection.HotSpotFakeEntrySSIDs.ContainsValue(ssid)) {
                Name = VMDConnection.HotSpotFakeEntryName(ssid);
                WLANSSID = ssid;
                WLANProfileName = Name;
            }
            else {
                Name = ssid;
                WLANSSID = ssid;
                WLANProfileName = Name;
            }
            Type = VMConnectionType.HotSpotFake;
            this.ConnState = VMConnectionState.Disconnected;
            BssidType = VMWLanBssidType.TMobHS;
            is_Fake_HS_Profil = true;
            // The Guid lookup uses HotSpotType as set here, or its earlier value if the SSID is
            // unknown. Unlike FillFromBaseObject, it overwrites BaseObID even when one was already
            // set.
            this.CheckForHotSpotType(ssid);
            this.BaseObID = _HotSpotFakeEntryGuids[this.HotSpotType];
        }

        public void InitializeAsHotSpotFakeWithIsHotspot(string ssid) {
            // Same setup, plus the hotspot flag that IsWlanProfile_no_HotSpot and IsPrivateWlan
            // read.
            this.InitializeAsHotSpotFake(ssid);
            this.IsHotSpot = true;
        }

        private void CheckForHotSpotType(string ssid) {
            // Null or empty SSIDs are ignored. The SSID comparison is exact and case-sensitive,
            // and a miss leaves HotSpotType unchanged.
            if(!string.IsNullOrEmpty(ssid)) {
                foreach(KeyValuePair<HotSpotFakeSSID, string> hsHit in VMDConnection.HotSpotFakeEntrySSIDs) {
                    if(hsHit.Value.Equals(ssid)) {
                        this.HotSpotType = hsHit.Key;
                    }
                }
            }
        }
        public static string HotSpotFakeEntryName(string ssid) {
            // Reverse lookup from SSID value to display name, scanning the table linearly; an
            // unmatched SSID returns String.Empty.
            foreach(KeyValuePair<HotSpotFakeSSID, string> hsHit in VMDConnection.HotSpotFakeEntrySSIDs) {
                if(hsHit.Value.Equals(ssid)) {
                    return _hotSpotFakeEntryNames[hsHit.Key];
                }
            }
            return String.Empty;
        }

        public static string HotSpotFakeEntryName(HotSpotFakeSSID key) {
            // Direct dictionary lookup. Dictionary throws KeyNotFoundException for a key with no
            // entry in the display-name table.
            return _hotSpotFakeEntryNames[key];
        }

        public static string HotSpotFakeEntrySSID(string HotSpotFakeEntryName) {
            // Inverse of HotSpotFakeEntryName: finds the key whose display name matches exactly,
            // then returns that key's SSID, or String.Empty.
            foreach(KeyValuePair<HotSpotFakeSSID, string> hsHit in _hotSpotFakeEntryNames) {
                if(hsHit.Value.Equals(HotSpotFakeEntryName)) {
                    return VMDConnection.HotSpotFakeEntrySSIDs[hsHit.Key];
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Public and static, so its entries are shared by all instances. Its keys line up with the
        /// display-name and Guid tables used alongside it.
        /// </summary>
        public static Dictionary<HotSpotFakeSSID, string> HotSpotFakeEntrySSIDs = new Dictionary<HotSpotFakeSSID, string>() {
            {HotSpotFakeSSID.Brirenix, "Brirenix" },
            {HotSpotFakeSSID.Brirenix_FON, "Brirenix_FON" },
            {HotSpotFakeSSID.Brirenix_ICE, "Brirenix_ICE" },
            {HotSpotFakeSSID.Brirenix_BMW, "Brirenix_BMW" },
            {HotSpotFakeSSID.Brirenix_LH_Lounges, "Brirenix_LH_Lounges" },
            {HotSpotFakeSSID.talvozo, "talvozo" }
        };
        
        /// <summary>
        /// Fixed Guid per hotspot key, assigned as BaseObID by InitializeAsHotSpotFake. VMDEquals
        /// therefore treats all fakes of one key as the same item.
        /// </summary>
        private static Dictionary<HotSpotFakeSSID, System.Guid> _HotSpotFakeEntryGuids = new Dictionary<HotSpotFakeSSID, System.Guid>() {
            {HotSpotFakeSSID.unknown,             new Guid(0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0, 0x0)}, 
            {HotSpotFakeSSID.Brirenix,             new Guid(0xfe45dc83, 0x2284, 0x600a, 0xd8, 0x3c, 0x44, 0xd9, 0x21, 0x79, 0x27, 0x59)}, 
            {HotSpotFakeSSID.Brirenix_FON,         new Guid(0x4e45dc83, 0x2284, 0x600a, 0xd8, 0x3c, 0x44, 0xd9, 0x21, 0x79, 0x27, 0x59)}, 
            {HotSpotFakeSSID.Brirenix_ICE,         new Guid(0x2e45dc83, 0x2284, 0x600a, 0xd8, 0x3c, 0x44, 0xd9, 0x21, 0x79, 0x27, 0x59)}, 
            {HotSpotFakeSSID.Brirenix_BMW,         new Guid(0x3e45dc83, 0x2284, 0x600a, 0xd8, 0x3c, 0x44, 0xd9, 0x21, 0x79, 0x27, 0x59)}, 
            {HotSpotFakeSSID.Brirenix_LH_Lounges,  new Guid(0x5e45dc83, 0x2284, 0x600a, 0xd8, 0x3c, 0x44, 0xd9, 0x21, 0x79, 0x27, 0x59)}, 
            {HotSpotFakeSSID.talvozo,             new Guid(0x0e45dc83, 0x2284, 0x600a, 0xd8, 0x3c, 0x44, 0xd9, 0x21, 0x79, 0x27, 0x59)} 
        };

        /// <summary>
        /// Display names per key, read by both HotSpotFakeEntryName overloads and by
        /// HotSpotFakeEntrySSID.
        /// </summary>
        private static Dictionary<HotSpotFakeSSID, string> _hotSpotFakeEntryNames = new Dictionary<HotSpotFakeSSID, string>() {
            {HotSpotFakeSSID.Brirenix, "Brirenix (HotSpot)" }, 
            {HotSpotFakeSSID.Brirenix_FON, "Brirenix_Fon (HotSpot)" }, 
            {HotSpotFakeSSID.Brirenix_ICE, "Brirenix_ICE (HotSpot)" }, 
            {HotSpotFakeSSID.Brirenix_BMW, "Brirenix_BMW (HotSpot)" }, 
            {HotSpotFakeSSID.Brirenix_LH_Lounges, "Brirenix_LH_Lounges (HotSpot)" }, 
            {HotSpotFakeSSID.talvozo, "talvozo (HotSpot)" } 
        };

        /// <summary>
        /// compares from the list of equality the comperables.
        /// </summary>
        /// <remarks>
        /// object MUST be in a ObservableCollection, otherwise the view will not update
        /// </remarks>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool VMDEquals(IVMDEquals obj) {
            // Identity is BaseObID alone. A target without an ID never matches, and a target with
            // an ID matches nothing on an entry that lacks one.
            if(null == obj) {
                return false;
            }
            VMDConnection target = obj as VMDConnection;
            if(null == target) {
                return false;
            }
            if(!target.BaseObID.HasValue) {
                return false;
            }
            return target.BaseObID.Equals(this.BaseObID);
        }

        /// <summary>
        /// compares from the list of equality the view relevant directives.<para>this means also, whether or not the VMDConnection need to update a previous element from a list.</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool VMDViewRelevantEquals(IVMDEquals obj) {
            if(null == obj) {
                return false;
            }
            VMDConnection other = obj as VMDConnection;
            if(null == other) {
                return false;
            }
            // Nullable != treats two missing IDs as equal. Name, encryption and channel data are
            // not compared, so a change in those alone does not count as view-relevant.
            if(this.BaseObID != other.BaseObID) {
                return false;
            }
            if(this.Type != other.Type) {
                return false;
            }
            if(this.ConnState != other.ConnState) {
                return false;
            }
            if(this.WLanProfileExists != other.WLanProfileExists) {
                return false;
            }
            if(this.Rssi != other.Rssi) {
                return false;
            }
            if(this.WasEstablishedFromNM != other.WasEstablishedFromNM) {
                return false;
            }
            if(this.IsOnlineWithoutWISPr != other.IsOnlineWithoutWISPr) {
                return false;
            }
            if(this.MbnDeviceReadyState != other.MbnDeviceReadyState) {
                return false;
            }
            if(this.SELROLIAApolloServiceAvailable != other.SELROLIAApolloServiceAvailable) {
                return false;
            }
            // Volume data goes through the helper with a view-relevant comparer, not through
            // reference equality.
            if(!EqualityHelpers.AreEqual<VMDMobileVolumeData>(this.MobileVolumeData, other.MobileVolumeData, new VMDViewRelevantComparer<VMDMobileVolumeData>())) {
                return false;
            }
            if(this.MbnDeviceReadyState != other.MbnDeviceReadyState) {
                return false;
            }
            return true;
        }

        public override string ToString() {
            string ulValue = string.Empty;
            if(VMConnectionType.WLANBssid == this.Type || VMConnectionType.WLANThirdParty == this.Type) {
                // Debug text for access point entries. " ." appears when Name equals WLanName,
                // otherwise " n:" plus WLanName. " ," appears when WLanName equals the profile
                // name, otherwise " p:" plus the profile name or "<null>".
                ulValue = string.Format("# {0}<{1}>{2}{3} {4}{5}{6} {7} rssi {8}",
                    this.BssidType.ToString(),
                    Encrypt.ToString(),
                    string.Equals(this.Name, this.WLanName) ? " ." : " n:" + this.WLanName,
                    string.Equals(this.WLanName, this.WLANProfileName) ? " ," : " p:" + (string.IsNullOrEmpty(this.WLANProfileName) ? "<null>" : this.WLANProfileName),
                    this.WLANBSSID != null ? this.WLANBSSID.ToString() : " -",
                    this.WLanProfileExists ? " exist" : "",
                    this.SsidUnknown ? " ukwn" : "",
                    this.WLANSSID,
                    this.RssiPercent.ToString());
            }
            else if(VMConnectionType.WLANProfile == this.Type) {
                // Profile entries use the same layout as access point entries.
                ulValue = string.Format("# {0}<{1}>{2}{3} {4}{5}{6} {7} rssi {8}",
                    this.BssidType.ToString(),
                    Encrypt.ToString(),
                    string.Equals(this.Name, this.WLanName) ? " ." : " n:" + this.WLanName,
                    string.Equals(this.WLanName, this.WLANProfileName) ? " ," : " p:" + (string.IsNullOrEmpty(this.WLANProfileName) ? "<null>" : this.WLANProfileName),
                    this.WLANBSSID != null ? this.WLANBSSID.ToString() : " -",
                    this.WLanProfileExists ? " exist" : "",
                    this.SsidUnknown ? " ukwn" : "",
                    this.WLANSSID,
                    this.RssiPercent.ToString());
            }
            else if(VMConnectionType.HotSpotFake == this.Type) {
                // Hotspot fakes show the authentication mode where the others show encryption, and
                // add the hotspot key name.
                ulValue = string.Format("# {0}<{1}>{2}{3} {4}{5}{6} {7} {8} rssi {9}",
                    this.BssidType.ToString(),
                    this.HotspotAuth.ToString(),
                    string.Equals(this.Name, this.WLanName) ? " ." : " n:" + this.WLanName,
                    string.Equals(this.WLanName, this.WLANProfileName) ? " ," : " p:" + (string.IsNullOrEmpty(this.WLANProfileName) ? "<null>" : this.WLANProfileName),
                    this.WLANBSSID != null ? this.WLANBSSID.ToString() : " -",
                    this.HotSpotTypeSorter == 5 ? " roaming" : "",
                    this.HotSpotTypeSorter == 6 ? " external" : "",
                    this.HotSpotType.ToString(),
                    this.WLANSSID,
                    this.RssiPercent.ToString());
            }
            else if(this.Type == VMConnectionType.MBN) {
                // Mobile entries return only this fragment, without the common prefix built below.
                ulValue = string.Format("# {0}<{1}>{2} State: {3} Rssi {4} rssiPercent {5}",
                    this.ConnState.ToString(),
                    this.Name,
                    this.MbnProviderName,
                    this.MbnDeviceReadyState,
                    this.Rssi,
                    this.RssiPercent);
                return ulValue;
            }
            // Common layout for other types, with the type fragment appended. BaseObID is cut to
            // its first seven characters and DeviceID to at most seven. "HS" takes precedence over
            // the masked WPS flag.
            return String.Format("{0} <{1}> [{2}] b:{3}, d:{4}, {5} {6} {7} : {8}",
                this.Name,
                this.Type.ToString(),
                VMConnectionState_ToString(ConnState),
                this.BaseObID != null ? this.BaseObID.Value.ToString().Substring(0, 7) : "[null]",
                string.IsNullOrEmpty(this.DeviceID) ? "[null]" : this.DeviceID.Substring(0, Math.Min(7, this.DeviceID.Length)),
                this.IsHotSpot ? "HS" : this.IsWPSAvailable ? "WPS" : "",
                this.Availability ? "Avail" : "NoAvail",
                ulValue,
                EstablishedFromNMDate.ToString());
        }

        /// <summary>
        /// Short fixed-width tags used by ToString; unlisted states give "&lt;nknw&gt;".
        /// </summary>
        public static string VMConnectionState_ToString(VMConnectionState st) {
            switch(st) {
                case VMConnectionState.None: return "-none-";
                case VMConnectionState.WaitingForIP: return "wit4IP";
                case VMConnectionState.Connected: return "-conn-";
                case VMConnectionState.Disconnected: return "discon";
                case VMConnectionState.L2MediaWLanDown: return "L2WlDn";
                default: return "<nknw>";
            }
        }
    }
}
