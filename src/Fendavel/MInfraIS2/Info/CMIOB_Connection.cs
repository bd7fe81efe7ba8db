namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using Fendavel.MSystemHlp.Container;
    using Fendavel.MSystemHlp.WLAN;

    /// <summary>
    /// One connection the service watches: a dial-up entry (RAS), a WLAN, a LAN, a router (TR-064 or
    /// simple), a mobile broadband link or the WAN/online state. It is keyed by eConnectionType and
    /// the identifier of that type (GetIdentifier4eConnectionType); the other fields belong to the
    /// connection types named in their prefix.
    /// </summary>
    [Serializable]
    [DataContractAttribute()]
    public sealed class CMIOB_Connection : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_Connection>, IWAN_Connection
    {
        /// <summary>
        /// Separates the BSSID and the device ID in the identifier of a WLAN connection.
        /// </summary>
        public const char WLANIdentifierSeparator = '|';

        public CMIOB_Connection()
        {
            init();
        }

        /// <summary>
        /// Creates the connection for a key as the database stores it: the identifier is read back
        /// into the key field of the type (see GetIdentifier4eConnectionType).
        /// </summary>
        public CMIOB_Connection(ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
        {
            init();

            this.eConnectionType = eConnectionType;
            switch (eConnectionType)
            {
                case ConnectionType.RAS:
                    Guid guid;
                    this.RASGuidEntry_Key = Guid.TryParse(SerialnumberOrBSSIDOrMACOrGuid, out guid) ? guid : Guid.Empty;
                    break;
                case ConnectionType.WLAN:
                    string[] parts = (SerialnumberOrBSSIDOrMACOrGuid ?? string.Empty).Split(new char[] { WLANIdentifierSeparator }, 2);
                    this.WLANBSSID_Key = String.IsNullOrEmpty(parts[0]) ? null : MACAddress.Parse(parts[0]);
                    this.WLANorRtrDeviceID = parts.Length > 1 ? parts[1] : null;
                    break;
                case ConnectionType.SimpleRouter:
                    this.SimpleRtrMacHash_Key = SerialnumberOrBSSIDOrMACOrGuid;
                    break;
                default:
                    this.RtrSerialnumber_Key = SerialnumberOrBSSIDOrMACOrGuid;
                    break;
            }
            this.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash = eConnectionType.ToString() + ";" + GetIdentifier4eConnectionType();
        }

        void init()
        {
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.Connection;
            this.Description = "Connection";
            this.Visibility = Visibility.NotInit;
            this.isSignaled = false;
        }

        #region keys

        [DataMember(Order = 1)]
        public ConnectionType eConnectionType { get; set; }

        /// <summary>
        /// Type and identifier of a connection in one text; the WAN connection holds here the key
        /// of the connection that carries the internet traffic.
        /// </summary>
        [DataMember(Order = 2)]
        public string eConnectionTypeSNrOrBSSIDOrMACOrRuidHash { get; set; }

        [DataMember(Order = 3)]
        public string RtrSerialnumber_Key { get; set; }

        [DataMember(Order = 4)]
        public Guid RASGuidEntry_Key { get; set; }

        [DataMember(Order = 5)]
        public string SimpleRtrMacHash_Key { get; set; }

        [DataMember(Order = 6)]
        public MACAddress WLANBSSID_Key { get; set; }

        [DataMember(Order = 7)]
        public string WLANorRtrDeviceID { get; set; }

        #endregion

        #region adapter and network

        [DataMember(Order = 8)]
        public Guid AdapterGUID { get; set; }

        [DataMember(Order = 9)]
        public NetworkCategory Category { get; set; }

        [DataMember(Order = 10)]
        public Guid VistaNetworkGuid { get; set; }

        [DataMember(Order = 11)]
        public AdapterStateValues LanAdapterState { get; set; }

        [DataMember(Order = 12)]
        public bool IsBestRoute { get; set; }

        [DataMember(Order = 13)]
        public bool IsBestProxyRoute { get; set; }

        #endregion

        #region RAS

        [DataMember(Order = 14)]
        public bool RASConnected { get; set; }

        [DataMember(Order = 15)]
        public string RASEntryName { get; set; }

        [DataMember(Order = 16)]
        public string RASDeviceName { get; set; }

        #endregion

        #region WLAN

        [DataMember(Order = 17)]
        public WlanConnectionState WLANConnectedState { get; set; }

        [DataMember(Order = 18)]
        public string WLANSSID { get; set; }

        [DataMember(Order = 19)]
        public string LastWLANSSID { get; set; }

        [DataMember(Order = 20)]
        public string WLANProfile { get; set; }

        [DataMember(Order = 21)]
        public int WLANRssi { get; set; }

        [DataMember(Order = 22)]
        public Dot11CipherAlgorithm WLANEncryption { get; set; }

        #endregion

        #region router

        [DataMember(Order = 23)]
        public bool RtrVisibile { get; set; }

        [DataMember(Order = 24)]
        public bool RtrIsWANConnected { get; set; }

        #endregion

        #region WAN (IWAN_Connection)

        [DataMember(Order = 25)]
        public bool bHttpINetAccessChecked { get; set; }

        [DataMember(Order = 26)]
        public bool bHttpINetAvailable { get; set; }

        [DataMember(Order = 27)]
        public bool bLastHttpINetAvailable { get; set; }

        [DataMember(Order = 28)]
        public bool bHttpProxyInUse { get; set; }

        [DataMember(Order = 29)]
        public bool bLastHttpProxyInUse { get; set; }

        [DataMember(Order = 30)]
        public string ExternalIPAddress { get; set; }

        [DataMember(Order = 31)]
        public string LastExternalIPAddress { get; set; }

        [DataMember(Order = 32)]
        public WANConnectionData WANConnData { get; set; }

        [DataMember(Order = 33)]
        public bool ReliableINetAvailable { get; set; }

        [DataMember(Order = 34)]
        public bool LastReliableINetAvailable { get; set; }

        [DataMember(Order = 35)]
        public string WAN_CaptivePortalAddr { get; set; }

        #endregion

        #region mobile (Apollo)

        /// <summary>
        /// A SELROLIAApolloServiceAvailability value.
        /// </summary>
        [DataMember(Order = 36)]
        public int SELROLIAApolloServiceAvailable { get; set; }

        [DataMember(Order = 37)]
        public MobileVolumeData MobileVolData { get; set; }

        #endregion

        /// <summary>
        /// The identifier of the connection within its type: the RAS entry Guid, "BSSID|DeviceID"
        /// for a WLAN, the MAC hash of a simple router, else the router serial number (or the name
        /// of the state record, e.g. "OnlineState").
        /// </summary>
        public string GetIdentifier4eConnectionType()
        {
            switch (eConnectionType)
            {
                case ConnectionType.RAS:
                    return RASGuidEntry_Key.ToString();
                case ConnectionType.WLAN:
                    return (WLANBSSID_Key == null ? string.Empty : WLANBSSID_Key.ToString()) + WLANIdentifierSeparator + WLANorRtrDeviceID;
                case ConnectionType.SimpleRouter:
                    return SimpleRtrMacHash_Key;
                default:
                    return RtrSerialnumber_Key;
            }
        }

        public bool IsWANCaptivePortal()
        {
            return !String.IsNullOrEmpty(WAN_CaptivePortalAddr);
        }

        public bool IsApolloAvailable()
        {
            return SELROLIAApolloServiceAvailable == (int)SELROLIAApolloServiceAvailability.Available;
        }

        public static IWAN_Connection GetAs(CMIOB_Connection conn)
        {
            return GetAs<IWAN_Connection>(conn);
        }

        /// <summary>
        /// The connection seen through one of its interfaces; null when conn is null.
        /// </summary>
        public static T GetAs<T>(CMIOB_Connection conn) where T : class
        {
            return conn as T;
        }

        public override string ToString()
        {
            return eConnectionType.ToString() + " " + GetIdentifier4eConnectionType();
        }

        public override string ToExtString()
        {
            return String.Format("{0}; {1}; {2}; {3}", ToString(), Visibility, isSignaled, eConnectionTypeSNrOrBSSIDOrMACOrRuidHash);
        }

        #region IDBHelper

        public bool DBEqual(CMIOB_Connection source)
        {
            return this.eConnectionType == source.eConnectionType
                && String.Equals(this.GetIdentifier4eConnectionType(), source.GetIdentifier4eConnectionType());
        }

        /// <summary>
        /// The key fields are skipped; every other field counts one change when it differs.
        /// </summary>
        public int Merge(CMIOB_Connection source)
        {
            int cntMerge = 0;

            this.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash = ch(this.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash, source.eConnectionTypeSNrOrBSSIDOrMACOrRuidHash, ref cntMerge);

            this.AdapterGUID = ch<Guid>(this.AdapterGUID, source.AdapterGUID, ref cntMerge);
            this.Category = ch<NetworkCategory>(this.Category, source.Category, ref cntMerge);
            this.VistaNetworkGuid = ch<Guid>(this.VistaNetworkGuid, source.VistaNetworkGuid, ref cntMerge);
            this.LanAdapterState = ch<AdapterStateValues>(this.LanAdapterState, source.LanAdapterState, ref cntMerge);
            this.IsBestRoute = ch<bool>(this.IsBestRoute, source.IsBestRoute, ref cntMerge);
            this.IsBestProxyRoute = ch<bool>(this.IsBestProxyRoute, source.IsBestProxyRoute, ref cntMerge);

            this.RASConnected = ch<bool>(this.RASConnected, source.RASConnected, ref cntMerge);
            this.RASEntryName = ch(this.RASEntryName, source.RASEntryName, ref cntMerge);
            this.RASDeviceName = ch(this.RASDeviceName, source.RASDeviceName, ref cntMerge);

            this.WLANConnectedState = ch<WlanConnectionState>(this.WLANConnectedState, source.WLANConnectedState, ref cntMerge);
            this.WLANSSID = ch(this.WLANSSID, source.WLANSSID, ref cntMerge);
            this.LastWLANSSID = ch(this.LastWLANSSID, source.LastWLANSSID, ref cntMerge);
            this.WLANProfile = ch(this.WLANProfile, source.WLANProfile, ref cntMerge);
            this.WLANRssi = ch<int>(this.WLANRssi, source.WLANRssi, ref cntMerge);
            this.WLANEncryption = ch<Dot11CipherAlgorithm>(this.WLANEncryption, source.WLANEncryption, ref cntMerge);

            this.RtrVisibile = ch<bool>(this.RtrVisibile, source.RtrVisibile, ref cntMerge);
            this.RtrIsWANConnected = ch<bool>(this.RtrIsWANConnected, source.RtrIsWANConnected, ref cntMerge);

            this.bHttpINetAccessChecked = ch<bool>(this.bHttpINetAccessChecked, source.bHttpINetAccessChecked, ref cntMerge);
            this.bHttpINetAvailable = ch<bool>(this.bHttpINetAvailable, source.bHttpINetAvailable, ref cntMerge);
            this.bLastHttpINetAvailable = ch<bool>(this.bLastHttpINetAvailable, source.bLastHttpINetAvailable, ref cntMerge);
            this.bHttpProxyInUse = ch<bool>(this.bHttpProxyInUse, source.bHttpProxyInUse, ref cntMerge);
            this.bLastHttpProxyInUse = ch<bool>(this.bLastHttpProxyInUse, source.bLastHttpProxyInUse, ref cntMerge);
            this.ExternalIPAddress = ch(this.ExternalIPAddress, source.ExternalIPAddress, ref cntMerge);
            this.LastExternalIPAddress = ch(this.LastExternalIPAddress, source.LastExternalIPAddress, ref cntMerge);
            this.WANConnData = CheckChangeRef<WANConnectionData>(this.WANConnData, source.WANConnData, ref cntMerge);
            this.ReliableINetAvailable = ch<bool>(this.ReliableINetAvailable, source.ReliableINetAvailable, ref cntMerge);
            this.LastReliableINetAvailable = ch<bool>(this.LastReliableINetAvailable, source.LastReliableINetAvailable, ref cntMerge);
            this.WAN_CaptivePortalAddr = ch(this.WAN_CaptivePortalAddr, source.WAN_CaptivePortalAddr, ref cntMerge);

            this.SELROLIAApolloServiceAvailable = ch<int>(this.SELROLIAApolloServiceAvailable, source.SELROLIAApolloServiceAvailable, ref cntMerge);
            if (this.MobileVolData == null || source.MobileVolData == null)
                this.MobileVolData = CheckChangeRef<MobileVolumeData>(this.MobileVolData, source.MobileVolData, ref cntMerge);
            else
                cntMerge += this.MobileVolData.Merge(source.MobileVolData);

            // BaseOb (generic) Values: Visibility, dates, signal state
            Merge(source, ref cntMerge);

            return cntMerge;
        }

        #endregion
    }
}
