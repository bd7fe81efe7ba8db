namespace Fendavel.MInfraIS2.Info
{
    using System;
    using System.Runtime.Serialization;
    using Fendavel.MSystemHlp.Container;

    /// <summary>
    /// A router found over TR-064 (or TR-064 I2), keyed by its serial number: device info, WAN
    /// state and rates, LTE/bonding data, extended data and its host list.
    /// </summary>
    [Serializable]
    [DataContractAttribute()]
    public sealed class CMIOB_TR64Router : CMIOB_VisibilityBaseOb, IDBHelper<CMIOB_TR64Router>
    {
        /// <summary>
        /// Position of the access-code digit in a provisioning code such as "000.044.004.000".
        /// </summary>
        private const int ProvisioningCodeAccessCodeIndex = 6;

        public CMIOB_TR64Router(String serialnumber)
        {
            init();

            this.Serialnumber = serialnumber;
        }

        public CMIOB_TR64Router()
        {
            init();
        }

        void init()
        {
            this.ID = Guid.NewGuid();
            this.Typ = CMIOBObjectType.TR64Router;
            this.Description = "TR64 Router";
            this.Visibility = Visibility.NotInit;
            this.isSignaled = false;
        }

        #region device

        [DataMember(Order = 1)]
        public String Serialnumber { get; set; }

        [DataMember(Order = 2)]
        public String Modelname { get; set; }

        [DataMember(Order = 3)]
        public String Firmwareversion { get; set; }

        [DataMember(Order = 4)]
        public String ProvisioningCode { get; set; }

        [DataMember(Order = 5)]
        public InfoRouterType RouterType { get; set; }

        [DataMember(Order = 6)]
        public MACAddress MacAddressRtr { get; set; }

        [DataMember(Order = 7)]
        public String LocalIPAddr { get; set; }

        [DataMember(Order = 8)]
        public String DeviceIDAdapterLastSeen_Ref { get; set; }

        [DataMember(Order = 9)]
        public Adapter_RefList Adapter_RefList { get; set; }

        [DataMember(Order = 10)]
        public DeviceInfo_GetInfo DeviceInfo { get; set; }

        [DataMember(Order = 11)]
        public Int64 UpTime { get; set; }

        [DataMember(Order = 12)]
        public Boolean IsTR_064_I2 { get; set; }

        [DataMember(Order = 13)]
        public Boolean RequiresCredentials { get; set; }

        [DataMember(Order = 14)]
        public EasySupportStates EasySupportState { get; set; }

        #endregion

        #region WAN

        [DataMember(Order = 15)]
        public String WANAccessMode { get; set; }

        [DataMember(Order = 16)]
        public String PhysicalLinkStatus { get; set; }

        [DataMember(Order = 17)]
        public RTR_CONNECTION_STATUS Connection_Status { get; set; }

        [DataMember(Order = 18)]
        public Boolean IsWANConnected { get; set; }

        [DataMember(Order = 19)]
        public String WANIpAddr { get; set; }

        [DataMember(Order = 20)]
        public Int64 WANUpTime { get; set; }

        [DataMember(Order = 21)]
        public String LastConnectionError { get; set; }

        [DataMember(Order = 22)]
        public String LastAuthErrorInfo { get; set; }

        /// <summary>
        /// Rates in kBit/s.
        /// </summary>
        [DataMember(Order = 23)]
        public UInt32 UpstreamBitRate { get; set; }

        [DataMember(Order = 24)]
        public UInt32 DownstreamBitRate { get; set; }

        [DataMember(Order = 25)]
        public UInt32 TotalBytesSent { get; set; }

        [DataMember(Order = 26)]
        public UInt32 TotalBytesReceived { get; set; }

        /// <summary>
        /// Byte counters of the transfer-rate scanning.
        /// </summary>
        [DataMember(Order = 27)]
        public UInt64 NetUpBytes { get; set; }

        [DataMember(Order = 28)]
        public UInt64 NetDownBytes { get; set; }

        [DataMember(Order = 29)]
        public LTE_Data LTE_Data { get; set; }

        [DataMember(Order = 30)]
        public Tunnel_Data Tunnel_Data { get; set; }

        #endregion

        #region extended data and hosts

        [DataMember(Order = 31)]
        public TR64StatusExtData StatusExtData { get; set; }

        [DataMember(Order = 32)]
        public HostEntry[] HostEntryList { get; set; }

        /// <summary>
        /// Set while a host list requested with ForceRouterAcquireHostList is being read.
        /// </summary>
        [DataMember(Order = 33)]
        public Boolean ForceHostListInProgress { get; set; }

        #endregion

        public bool IsFritzBox()
        {
            return RouterType == InfoRouterType.TR64_AVM_7170 || ModelnameContains("FRITZ!Box");
        }

        public bool IsHybrid()
        {
            return RouterType == InfoRouterType.TR64_SP_Hybrid || ModelnameContains("Hybrid");
        }

        /// <summary>
        /// A router of the known Speedport types, or one whose model name says so.
        /// </summary>
        public bool IsSpeedport()
        {
            if (ModelnameContains("Speedport"))
                return true;
            return RouterType != InfoRouterType.UNKNOWN
                && RouterType != InfoRouterType.TR64_AVM_7170
                && RouterType <= InfoRouterType.SP_WEBUI_MAX;
        }

        private bool ModelnameContains(string text)
        {
            return Modelname != null && Modelname.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// The access-code digit of the provisioning code (0 not configured, 1 configuration
        /// error or redirect active, 2 feature not booked, 3 manually, 4 automatically
        /// configured); 0 when the router or its code gives none.
        /// </summary>
        public static int DecodeProvisioningCodeConfigured(CMIOB_TR64Router router)
        {
            if (router == null || router.ProvisioningCode == null || router.ProvisioningCode.Length <= ProvisioningCodeAccessCodeIndex)
                return 0;
            char digit = router.ProvisioningCode[ProvisioningCodeAccessCodeIndex];
            return Char.IsDigit(digit) ? digit - '0' : 0;
        }

        public override string ToString()
        {
            return (Modelname ?? "TR64 Router") + " " + Serialnumber;
        }

        public override string ToExtString()
        {
            return String.Format("{0}; {1}; {2}; {3}", ToString(), LocalIPAddr, RouterType, Connection_Status);
        }

        #region IDBHelper

        public bool DBEqual(CMIOB_TR64Router source)
        {
            return String.Equals(this.Serialnumber, source.Serialnumber);
        }

        /// <summary>
        /// Serialnumber is skipped because it is the match key. Nested data objects are taken over
        /// by reference when they differ; each field or object counts one change.
        /// </summary>
        public int Merge(CMIOB_TR64Router source)
        {
            int cntMerge = 0;

            this.Modelname = ch(this.Modelname, source.Modelname, ref cntMerge);
            this.Firmwareversion = ch(this.Firmwareversion, source.Firmwareversion, ref cntMerge);
            this.ProvisioningCode = ch(this.ProvisioningCode, source.ProvisioningCode, ref cntMerge);
            this.RouterType = ch<InfoRouterType>(this.RouterType, source.RouterType, ref cntMerge);
            if (!Equals(this.MacAddressRtr, source.MacAddressRtr)) { this.MacAddressRtr = source.MacAddressRtr; cntMerge += 1; }
            this.LocalIPAddr = ch(this.LocalIPAddr, source.LocalIPAddr, ref cntMerge);
            this.DeviceIDAdapterLastSeen_Ref = ch(this.DeviceIDAdapterLastSeen_Ref, source.DeviceIDAdapterLastSeen_Ref, ref cntMerge);
            this.Adapter_RefList = Adapter_RefList.MergeAdapter_RefList(this.Adapter_RefList, source.Adapter_RefList, ref cntMerge);
            this.DeviceInfo = CheckChangeRef<DeviceInfo_GetInfo>(this.DeviceInfo, source.DeviceInfo, ref cntMerge);
            this.UpTime = ch<Int64>(this.UpTime, source.UpTime, ref cntMerge);
            this.IsTR_064_I2 = ch<bool>(this.IsTR_064_I2, source.IsTR_064_I2, ref cntMerge);
            this.RequiresCredentials = ch<bool>(this.RequiresCredentials, source.RequiresCredentials, ref cntMerge);
            this.EasySupportState = ch<EasySupportStates>(this.EasySupportState, source.EasySupportState, ref cntMerge);

            this.WANAccessMode = ch(this.WANAccessMode, source.WANAccessMode, ref cntMerge);
            this.PhysicalLinkStatus = ch(this.PhysicalLinkStatus, source.PhysicalLinkStatus, ref cntMerge);
            this.Connection_Status = ch<RTR_CONNECTION_STATUS>(this.Connection_Status, source.Connection_Status, ref cntMerge);
            this.IsWANConnected = ch<bool>(this.IsWANConnected, source.IsWANConnected, ref cntMerge);
            this.WANIpAddr = ch(this.WANIpAddr, source.WANIpAddr, ref cntMerge);
            this.WANUpTime = ch<Int64>(this.WANUpTime, source.WANUpTime, ref cntMerge);
            this.LastConnectionError = ch(this.LastConnectionError, source.LastConnectionError, ref cntMerge);
            this.LastAuthErrorInfo = ch(this.LastAuthErrorInfo, source.LastAuthErrorInfo, ref cntMerge);
            this.UpstreamBitRate = ch<UInt32>(this.UpstreamBitRate, source.UpstreamBitRate, ref cntMerge);
            this.DownstreamBitRate = ch<UInt32>(this.DownstreamBitRate, source.DownstreamBitRate, ref cntMerge);
            this.TotalBytesSent = ch<UInt32>(this.TotalBytesSent, source.TotalBytesSent, ref cntMerge);
            this.TotalBytesReceived = ch<UInt32>(this.TotalBytesReceived, source.TotalBytesReceived, ref cntMerge);
            this.NetUpBytes = ch<UInt64>(this.NetUpBytes, source.NetUpBytes, ref cntMerge);
            this.NetDownBytes = ch<UInt64>(this.NetDownBytes, source.NetDownBytes, ref cntMerge);
            this.LTE_Data = CheckChangeRef<LTE_Data>(this.LTE_Data, source.LTE_Data, ref cntMerge);
            this.Tunnel_Data = CheckChangeRef<Tunnel_Data>(this.Tunnel_Data, source.Tunnel_Data, ref cntMerge);

            this.StatusExtData = CheckChangeRef<TR64StatusExtData>(this.StatusExtData, source.StatusExtData, ref cntMerge);
            this.HostEntryList = ch<HostEntry>(this.HostEntryList, source.HostEntryList, ref cntMerge);
            this.ForceHostListInProgress = ch<bool>(this.ForceHostListInProgress, source.ForceHostListInProgress, ref cntMerge);

            // BaseOb (generic) Values: Visibility, dates, signal state
            Merge(source, ref cntMerge);

            return cntMerge;
        }

        #endregion
    }
}
