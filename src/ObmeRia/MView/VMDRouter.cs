/*
 * Holds the display state of one router for the view. FillFromCMIOB_TR64Router copies and formats
 * the router object's data into strings and flags. It calls FillFromBaseObject to record the
 * object's identity once, and FillFromCMIOB_HybridRouter for LTE and tunnel figures on hybrid
 * routers. FillFromCMIOB_Adapter and FillFromCMIOB_IPMAC add adapter and name data.
 * HintInActiveRouter depends on both AdapterName and IsDetected, so its final text depends on
 * which fill ran last. Clone copies the instance, and VMDViewRelevantEquals compares a chosen
 * subset of fields so the view can tell whether a refreshed copy shows anything new.
 */
namespace ObmeRia.MView
{
  using System;
  using System.Globalization;
  using System.Text;
  using Fendavel.MInfraIS2;
  using Fendavel.MInfraIS2.Info;
  using Fendavel.MSystemHlp.Container;
  using ObmeRia.View.Interfaces;
  using ObmeRia.View.ValueConverter;
  public class VMDRouter : IVMDEquals
    {
    /// <summary>
    /// hier steht was für ein Access benutzt werden soll
    /// </summary>
    public enum TR64ProvisioningCodeAccessCode
      {
      /// <summary>
      /// not configured: <=> TR64 interface not implement by this device
      /// </summary>
      NOT_CONFIGURED = 0,

      /// <summary>
      /// TR069 Configuration Error or Redirect Active
      /// </summary>
      TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE = 1,

      /// <summary>
      /// feature is not booked
      /// </summary>
      FEATURE_NOT_BOOKED = 2,

      /// <summary>
      /// Manually configured by the service provider (e.g. config file by phone)
      /// </summary>
      MANUALLY_CONFIGURED = 3,

      /// <summary>
      /// Automatically configured by TR.069, for example
      /// </summary>
      AUTOMATICALLY_CONFIGURED = 4,

      /// <summary>
      /// These two members have no explicit values, so they follow AUTOMATICALLY_CONFIGURED as 5
      /// and 6; ProvisioningAccessCode parses a single digit against these numbers.
      /// </summary>
      TR64ProvisioningCodeAccessCode_REVERSE_CALL_COMPLETE,
      TR64ProvisioningCodeAccessCode_ACCESS_CREDENTIALS_OK
      }
    /// <summary>
    /// Stays null until the first FillFromBaseObject; after that, later fills keep this value and
    /// CMIOBObjectType.
    /// </summary>
    public Guid? BaseObID { get; set; }
    public CMIOBObjectType CMIOBObjectType {get; set;}
    public bool IsSignaled { get; set; }
    public DateTime LastModifiedDateTime { get; set; }
    public string LastModifiedDateTimeStr { get; set; }
    public string ModelName { get; set; }
    public string ShortModelName { get; set; }
    public string RealModelName { get; set; }
    public MVRouterVisibility VisibilityState { get; set; }
    public bool IsDetected { get; set; }
    public string HintInActiveRouter { get; set; }
    public string MAC { get; set; }
    public string LocalIP { get; set; }
    public string WANIP { get; set; }
    public string SerialNumber { get; set; }
    public string FirmwareVersion { get; set; }
    public string DeviceID { get; set; }
    public string AdapterName { get; set; }
    public string AdapterIP { get; set; }
    public string UpstreamBitRate { get; set; }
    public string DownstreamBitRate { get; set; }
    public bool HasSync { get; set; }
    public bool IsWANConnected { get; set; }
    public long WANUpTime { get; set; }
    /// <summary>
    /// Display text for WANUpTime; it is set even when the WAN is down, in which case the converter
    /// formats zero.
    /// </summary>
    public string WANUpTimeStr { get; set; }
    public long UpTime { get; set; }
    public string physicalLinkStatus { get; set; }
    public EasySupportStates eEasySupportState { get; set; }
    public VMDHostEntry[] HostEntryList { get; set; }
    public string ProvisioningCode { get; set; }
    public UInt32 TotalBytesReceived { get; set; }
    public UInt32 TotalBytesSent { get; set; }
    /// <summary>
    /// Reads the seventh character of ProvisioningCode as the access-code digit and parses it with
    /// Enum.Parse; for example, '3' gives MANUALLY_CONFIGURED and '6' gives
    /// TR64ProvisioningCodeAccessCode_ACCESS_CREDENTIALS_OK. Each of the following gives
    /// TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE: a null or empty code, a code shorter than seven
    /// characters (Substring throws), or a character that is neither a number nor a member name
    /// (Parse throws). Enum.Parse accepts any numeric string, so '9' yields the value 9 although no
    /// member has it.
    /// </summary>
    public VMDRouter.TR64ProvisioningCodeAccessCode ProvisioningAccessCode
      {
      get
        {
        if ( !string.IsNullOrEmpty( ProvisioningCode ) )
          {
          TR64ProvisioningCodeAccessCode Result = VMDRouter.TR64ProvisioningCodeAccessCode.TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE;
          try
            {
            string TR64ProvisioningCode_AccessCode = ProvisioningCode.Substring( 6, 1 );
            Result = (VMDRouter.TR64ProvisioningCodeAccessCode)Enum.Parse( typeof( VMDRouter.TR64ProvisioningCodeAccessCode ), TR64ProvisioningCode_AccessCode );
            }
          catch (Exception)
            {
            Result = VMDRouter.TR64ProvisioningCodeAccessCode.TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE;
            }

          return Result;
          }
        else
          {
          return VMDRouter.TR64ProvisioningCodeAccessCode.TR69_CONFIGURATION_ERROR_OR_REDIRECT_ACTIVE;
          }

        }
      }
    public string WANAccessMode { get; set; }
    /// <summary>
    /// The three access-mode checks compare WANAccessMode by exact, case-sensitive string, so any
    /// other spelling makes all three false.
    /// </summary>
    public bool IsRouterUsingDSLWAN { get { return this.WANAccessMode != null && WANAccessMode == "DSL"; } }
    public bool IsRouterUsingLTEWAN { get { return this.WANAccessMode != null && WANAccessMode == "LTE"; } }
    public bool IsRouterUsingBondingWAN { get { return WANAccessMode != null && WANAccessMode == "Bonding"; } }
    public bool IsHybridTR64Router { get; set; }
    public string LTE_CurrentUpstreamRate { get; set; }
    public string LTE_CurrentDownstreamRate { get; set; }
    public string RegistedNetwork { get; set; }
    public string CellID { get; set; }

    public int SignalQuality { get; set; }
    public int SignalStrengthRaw { get; set; }
    public int SignalStrengthPercent { get; set; }
    public string SIMStatus { get; set; }
    public string LTEServiceStatus { get; set; }
    public string Status { get; set; }
    public string BondingMode { get; set; }
    public UInt32 AvailableBW { get; set; }
    public RTR_CONNECTION_STATUS ConnectionStatus { get; set; }
    public string ConnectionStatusString { get; set; }

    public string PPPLastConnectionError { get; set; }

    public string PPPLastAuthError { get; set; }
    public bool AAK_MessageShown { get; set; }
    public DateTime AAKProvisioningHelperTimeStamp { get; set; }
    public bool IsTR64Router { get; set; }
    public bool IsFritzbox { get; set; }
    public bool IsLTERouter { get; set; }
    public bool IsTR064_I2 { get; set; }
    public string DNSName { get; set; }
    public string NetbiosName { get; set; }
    public string WLANSSID { get; set; }
    public string WLANBSSID { get; set; }
    public string WLANBeacon { get; set; }
    public string WLANEnabled { get; set; }

    public string[] VoIpVoIpEntries { get; set; }

    public string[] VoIpNotVoIpEntries { get; set; }

    public InfoRouterType RouterType { get; set; }

    public bool RequiresCredentials { get; set; }

    /// <summary>
    /// Clone this instance.
    /// </summary>
    public VMDRouter Clone()
      {
      // Copies every stored property into a new instance. HostEntryList goes through CloneArray
      // with each entry's own Clone, and the VoIP string arrays go through CloneArray entry by
      // entry. The computed properties are not copied because they derive from ProvisioningCode
      // and WANAccessMode.
      return new VMDRouter()
        {
        BaseObID = this.BaseObID,
        CMIOBObjectType = this.CMIOBObjectType,
        LastModifiedDateTime = this.LastModifiedDateTime,
        LastModifiedDateTimeStr = this.LastModifiedDateTimeStr,
        IsSignaled = this.IsSignaled,
        ModelName = this.ModelName,
        RealModelName = this.RealModelName,
        ShortModelName = this.ShortModelName,
        VisibilityState = this.VisibilityState,
        IsDetected = this.IsDetected,
        HintInActiveRouter = this.HintInActiveRouter,
        MAC = this.MAC,
        LocalIP = this.LocalIP,
        WANIP = this.WANIP,
        SerialNumber = this.SerialNumber,
        FirmwareVersion = this.FirmwareVersion,
        DeviceID = this.DeviceID,
        AdapterName = this.AdapterName,
        AdapterIP = this.AdapterIP,
        UpstreamBitRate = this.UpstreamBitRate,
        DownstreamBitRate = this.DownstreamBitRate,
        HasSync = this.HasSync,
        IsWANConnected = this.IsWANConnected,
        WANUpTime = this.WANUpTime,
        WANUpTimeStr = this.WANUpTimeStr,
        TotalBytesReceived = this.TotalBytesReceived,
        TotalBytesSent = this.TotalBytesSent,
        UpTime = this.UpTime,
        physicalLinkStatus = this.physicalLinkStatus,
        eEasySupportState = this.eEasySupportState,
        HostEntryList = this.HostEntryList.CloneArray( entry => entry.Clone() ),
        ProvisioningCode = this.ProvisioningCode,
        WANAccessMode = this.WANAccessMode,
        IsHybridTR64Router = this.IsHybridTR64Router,
        LTE_CurrentUpstreamRate = this.LTE_CurrentUpstreamRate,
        LTE_CurrentDownstreamRate = this.LTE_CurrentDownstreamRate,
        RegistedNetwork = this.RegistedNetwork,
        CellID = this.CellID,
        SignalQuality = this.SignalQuality,
        SignalStrengthRaw = this.SignalStrengthRaw,
        SignalStrengthPercent = this.SignalStrengthPercent,
        SIMStatus = this.SIMStatus,
        LTEServiceStatus = this.LTEServiceStatus,
        Status = this.Status,
        BondingMode = this.BondingMode,
        AvailableBW = this.AvailableBW,
        ConnectionStatus = this.ConnectionStatus,
        ConnectionStatusString = this.ConnectionStatusString,
        PPPLastConnectionError = this.PPPLastConnectionError,
        PPPLastAuthError = this.PPPLastAuthError,
        AAK_MessageShown = this.AAK_MessageShown,
        AAKProvisioningHelperTimeStamp = this.AAKProvisioningHelperTimeStamp,
        IsTR64Router = this.IsTR64Router,
        IsFritzbox = this.IsFritzbox,
        IsLTERouter = this.IsLTERouter,
        IsTR064_I2 = this.IsTR064_I2,
        DNSName = this.DNSName,
        NetbiosName = this.NetbiosName,
        WLANSSID = this.WLANSSID,
        WLANBSSID = this.WLANBSSID,
        WLANBeacon = this.WLANBeacon,
        WLANEnabled = this.WLANEnabled,
        VoIpVoIpEntries = this.VoIpVoIpEntries.CloneArray( entry => entry.ToString() ),
        VoIpNotVoIpEntries = this.VoIpNotVoIpEntries.CloneArray( entry => entry.ToString() ),
        RouterType = this.RouterType,
        RequiresCredentials = this.RequiresCredentials,
        };
      }

    /// <summary>
    /// Fills from base object.
    /// </summary>
    /// <param name="baseObj">The base object.</param>
    private void FillFromBaseObject( CMIOB_BaseOb baseObj )
      {
      // Only the first fill records identity; a router object with a different ID passed later
      // does not replace BaseObID or CMIOBObjectType.
      if ( !this.BaseObID.HasValue )
        {
        this.BaseObID = baseObj.ID;
        this.CMIOBObjectType = baseObj.Typ;
        }
      }

    /// <summary>
    /// Fills from CM IO B_ adapter.
    /// </summary>
    /// <param name="adapter">The adapter.</param>
    public void FillFromCMIOB_Adapter( CMIOB_Adapter adapter )
      {
      // A null adapter leaves every field unchanged.
      if ( null == adapter )
        {
        return;
        }

      this.AdapterName = adapter.Name;

      // The hint is refreshed only when an earlier FillFromCMIOB_TR64Router has already marked the
      // router detected; otherwise the hint text set by that method is kept.
      if ( this.IsDetected )
        {
        this.HintInActiveRouter = "über " + this.AdapterName;
        }

      // Only the first IPv4 address is shown; with none, AdapterIP keeps its previous value.
      if ( adapter.IPAddressv4 != null && adapter.IPAddressv4.Length > 0 )
        {
        this.AdapterIP = adapter.IPAddressv4[0];
        }
      }

    /// <summary>
    /// Fills from CMIOB_IPMAC.
    /// </summary>
    /// <param name="ipmac">The ipmac.</param>
    public void FillFromCMIOB_IPMAC( CMIOB_IPMac ipmac)
      {
      // A null argument leaves DNSName and NetbiosName unchanged.
      if ( null == ipmac )
        {
        return;
        }

      this.DNSName = ipmac.DNSName;
      this.NetbiosName = ipmac.NBName;
      }

    /// <summary>
    /// Called only for hybrid routers, after the main fill has set UpstreamBitRate and
    /// DownstreamBitRate from the total rates; the bonding branch below may overwrite them. LTE
    /// rates are shown as the raw number with a " kBit/s" suffix, so 16000 becomes "16000 kBit/s".
    /// Without LTE data the LTE fields keep their previous values.
    /// </summary>
    private void FillFromCMIOB_HybridRouter( CMIOB_TR64Router router)
      {
      if ( null != router.LTE_Data )
        {
        this.LTE_CurrentUpstreamRate = System.Convert.ToString( router.LTE_Data.CurrentUpstreamRate ) + " kBit/s";
        this.LTE_CurrentDownstreamRate = System.Convert.ToString( router.LTE_Data.CurrentDownstreamRate ) + " kBit/s";
        this.RegistedNetwork = router.LTE_Data.RegisteredNetwork;
        this.CellID = router.LTE_Data.CellID;
        this.SignalQuality = router.LTE_Data.SignalQuality;
        this.SignalStrengthRaw = router.LTE_Data.SignalStrengthRaw;
        this.SignalStrengthPercent = router.LTE_Data.SignalStrengthPercent;
        this.SIMStatus = router.LTE_Data.SIM_Status;
        this.LTEServiceStatus = router.LTE_Data.ServiceStatus;
        }

      // Without tunnel data, Status, BondingMode, AvailableBW and the total rates keep the values
      // set earlier.
      if ( null != router.Tunnel_Data )
        {
        this.Status = router.Tunnel_Data.Status;

        // In LTE bonding the router's total rate includes the mobile share, so the LTE rate is
        // subtracted to show the line share alone, e.g. 50000 total minus 16000 LTE shows "34000
        // kBit/s". Without an LTE block the total rate is kept. The subtraction is unchecked UInt32,
        // so an LTE rate above the total wraps to a huge value; a non-numeric LTE rate throws
        // FormatException.
        if ( null != router.LTE_Data && ( router.Tunnel_Data.BondingMode == "LTE" || router.Tunnel_Data.BondingMode == "LTEDSL" ) )
          {
          this.UpstreamBitRate = ( router.UpstreamBitRate - System.Convert.ToUInt32( router.LTE_Data.CurrentUpstreamRate ) ).ToString() + " kBit/s";
          this.DownstreamBitRate = ( router.DownstreamBitRate - System.Convert.ToUInt32( router.LTE_Data.CurrentDownstreamRate ) ).ToString() + " kBit/s";
          }

        this.BondingMode = router.Tunnel_Data.BondingMode;
        this.AvailableBW = router.Tunnel_Data.AvailableBW;
        }
      }

    /// <summary>
    /// Fills from CM IO B_ TR64 router.
    /// </summary>
    /// <param name="router">The router.</param>
    public void FillFromCMIOB_TR64Router( CMIOB_TR64Router router )
      {
      // A null router leaves the instance unchanged.
      if ( null == router )
        {
        return;
        }

      // Identity is captured first, and only on the first fill of this instance.
      this.FillFromBaseObject( router );

      // MAC keeps its previous value when the router reports no MAC address.
      if (null != router.MacAddressRtr)
        {
        this.MAC = router.MacAddressRtr.ToString();
        }

      this.IsSignaled = router.isSignaled;
      this.RealModelName = router.Modelname;
      // The converter's display name for the router type takes priority; the reported model name
      // is used only when the converter returns null.
      this.ModelName = ConverterNetworkDevice2RouterImageDescription.RouterModelType2Name( router.RouterType );

      if ( this.ModelName == null )
        {
        this.ModelName = this.RealModelName;
        }

      // This must run after ModelName is settled, because an empty short name falls back to it.
      this.ShortModelName = GetShortRoutername( router );

      if ( string.IsNullOrEmpty( this.ShortModelName ) )
        {
        this.ShortModelName = this.ModelName;
        }

      this.LocalIP = router.LocalIPAddr;
      this.SerialNumber = router.Serialnumber;
      this.FirmwareVersion = router.Firmwareversion;
      this.DeviceID = router.DeviceIDAdapterLastSeen_Ref;
      this.WANIP = router.WANIpAddr;

      // Rates are shown as the raw number with a " kBit/s" suffix, e.g. 50000 becomes "50000
      // kBit/s". For hybrid routers in LTE bonding, FillFromCMIOB_HybridRouter later replaces them
      // with the line share.
      this.UpstreamBitRate = router.UpstreamBitRate.ToString() + " kBit/s";
      this.DownstreamBitRate = router.DownstreamBitRate.ToString() + " kBit/s";

      // Sync comes from a non-zero downstream rate, so 0 gives false. The TR-064 I2 check below
      // can still set it true when the physical link status reads exactly "Up".
      this.HasSync = ( router.DownstreamBitRate > 0 );
      this.IsWANConnected = router.IsWANConnected;
      this.LastModifiedDateTime = router.LastModifiedDateTime;
      // Formatted with German culture, giving day.month.year with 24-hour time regardless of the
      // user's culture.
      this.LastModifiedDateTimeStr = this.LastModifiedDateTime.ToString( new CultureInfo( "de-DE" ) );

      this.RouterType = router.RouterType;
      this.WANAccessMode = router.WANAccessMode;

      this.physicalLinkStatus = router.PhysicalLinkStatus;
      // bug 637
      if ( router.IsTR_064_I2 && ( this.physicalLinkStatus == "Up" ) )
        {
        HasSync = true;
        }

      this.eEasySupportState = router.EasySupportState;
      // The hybrid fill runs after the main rates are set, so its bonding branch can overwrite
      // them.
      this.IsHybridTR64Router = router.IsHybrid();

      if ( this.IsHybridTR64Router )
        {
        this.FillFromCMIOB_HybridRouter( router );
        }

      // Without extended status data, the VoIP lists and WLAN fields keep their previous values.
      if ( null != router.StatusExtData )
        {
        // A missing source list becomes an empty array rather than null.
        if ( null == router.StatusExtData.NotVoIPEntries )
          {
          this.VoIpNotVoIpEntries = new string[0];
          }
        else
          {
          this.VoIpNotVoIpEntries = router.StatusExtData.NotVoIPEntries.ToArray(typeof(string)) as string[];
          }

        if ( null == router.StatusExtData.VoIPEntries )
          {
          this.VoIpVoIpEntries = new string[0];
          }
        else
          {
          this.VoIpVoIpEntries = router.StatusExtData.VoIPEntries.ToArray( typeof( string ) ) as string[];
          }

        this.WLANBeacon = ConverterTR64WLANBeacon2String.TR64WLANBeacon2String( router.StatusExtData.WLANBeacon );
        this.WLANBSSID = router.StatusExtData.WLANBSSID;
        
        // Shown as the German words "Ja" and "Nein"; any value other than true shows "Nein".
        if ( true == router.StatusExtData.WLANEnabled )
          {
          this.WLANEnabled = "Ja";
          }
        else
          {
          this.WLANEnabled = "Nein";
          }

        this.WLANSSID = router.StatusExtData.WLANSSID;
        }

      // Uptime is kept only while connected; in any other status it is reset to 0 and that zero is
      // formatted.
      if ( RTR_CONNECTION_STATUS.CONNECTED == router.Connection_Status)
        {
        this.WANUpTime = router.WANUpTime;
        this.WANUpTimeStr = ConverterTR64RouterUptime2String.TR64RouterUptime2String( router.WANUpTime );
        }
      else
        {
        this.WANUpTime = 0;
        this.WANUpTimeStr = ConverterTR64RouterUptime2String.TR64RouterUptime2String( this.WANUpTime );
        }

      this.TotalBytesReceived = router.TotalBytesReceived;
      this.TotalBytesSent = router.TotalBytesSent;
      this.UpTime = router.UpTime;
      this.ProvisioningCode = router.ProvisioningCode;

      this.ConnectionStatus = router.Connection_Status;
      this.PPPLastConnectionError = router.LastConnectionError;
      this.PPPLastAuthError = router.LastAuthErrorInfo;

      this.ConnectionStatusString = ConverterTR64RouterConnectionStatus2String.TR64RouterConnectionStatus2String( router );

      // Detection needs both Detected visibility and the signaled flag; a router that is detected
      // but not signaled gets the not-connected hint text.
      if ( router.Visibility == Visibility.Detected && router.isSignaled )
        {
        // router wird angezeigt
        this.IsDetected = true;
        // The hint names the adapter only when FillFromCMIOB_Adapter ran earlier; otherwise the
        // hint is empty until that method sets it.
        if ( null != this.AdapterName && this.AdapterName.Length > 0 )
          {
          this.HintInActiveRouter = "über " + this.AdapterName;
          }
        else
          {
          // sollte nicht vorkommen, wenn alle Daten rauskommen
          this.HintInActiveRouter = string.Empty;
          }
        }
      else
        {
        // router wird NICHT angezeigt
        this.IsDetected = false;
        this.HintInActiveRouter = "Der gewählte Router ist derzeit nicht mit Ihrem PC verbunden.";
        }

      // Maps each of the four known visibility values one to one; any other value leaves
      // VisibilityState as it was.
      switch ( router.Visibility )
        {
        case Visibility.NotInit:
          this.VisibilityState = MVRouterVisibility.NotInit;
          break;
        case Visibility.Error:
          this.VisibilityState = MVRouterVisibility.Error;
          break;
        case Visibility.Detected:
          this.VisibilityState = MVRouterVisibility.Detected;
          break;
        case Visibility.NotDetected:
          this.VisibilityState = MVRouterVisibility.NotDetected;
          break;
        default:
          break;
        }

      // Each fill through this method marks the router as TR-64 and sets IsLTERouter to false,
      // whatever they held before.
      this.IsTR64Router = true;
      this.IsFritzbox = router.IsFritzBox();
      this.IsLTERouter = false; // Bug 846: IsLTERouter ueber FW-Update als 'false' ueberschrieben
      this.IsTR064_I2 = router.IsTR_064_I2;

      // Host entries are wrapped one by one in new VMDHostEntry objects through CloneArray.
      this.HostEntryList = router.HostEntryList.CloneArray( ( entry ) =>
        {
        return new VMDHostEntry( entry );
        } );

      this.RequiresCredentials = router.RequiresCredentials;
      }

    /// <summary>
    /// Gets the last router start date.
    /// </summary>
    /// <returns>last router start date</returns>
    public string GetLastRouterStartDate()
      {
      // UpTime is taken as seconds and turned into ticks (1 second = 10,000,000 ticks). For
      // example, 86400 gives one day, so the result is the date one day before now in dd.MM.yyyy
      // with literal dots. The result depends on the local clock at the time of the call.
      TimeSpan UpTimeSpan = new TimeSpan( this.UpTime * 1000 * 1000 * 10 );
      DateTime Now = DateTime.Now;
      return Now.Subtract( UpTimeSpan ).ToString( "dd.MM.yyyy" );
      }

    private string GetShortRoutername( CMIOB_TR64Router router )
      {
      string sd = string.Empty;
      int iIndex = 0;
      // Cuts the model name before "Typ" and drops the space in front of it: "Speedport W 701V Typ
      // D" has "Typ" at index 17, so Substring(0, 16) gives "Speedport W 701V". A match at index 5
      // or lower, or no match (-1), keeps the whole name. Modelname must not be null.
      iIndex = router.Modelname.IndexOf( "Typ" ); //e.g. "Speedport W 701V Typ D, 01.38, 09008587"
      if ( iIndex > 5 )
        {
        sd = router.Modelname.Substring( 0, iIndex - 1 );
        }
      else
        {
        sd = router.Modelname;
        }

      return sd;
      }

    /// <summary>
    /// Produces "ModelName::SerialNumber"; StringBuilder appends nothing for a null part, so a
    /// router without a model name shows "::" followed by the serial.
    /// </summary>
    public override string ToString()
      {
      StringBuilder builder = new StringBuilder();
      builder.Append( this.ModelName );
      builder.Append( "::" );
      builder.Append( this.SerialNumber );

      return builder.ToString();
      }

    #region IVMDEquals Members

    /// <summary>
    /// Routers offer only the view-relevant comparison; calling this throws NotSupportedException.
    /// </summary>
    public bool VMDEquals( IVMDEquals vmd )
      { 
      throw new NotSupportedException();
      }

    /// <summary>
    /// Returns false at the first field that differs, in this order: traffic counters, WAN uptime,
    /// serial, firmware, sync, link status, provisioning code, connection status and PPP errors,
    /// access mode, support state, LTE service status, the TR-64 flag and credentials. The host
    /// lists are compared last. Fields outside this set, such as model names, IP addresses and WLAN
    /// data, never make two routers differ here.
    /// </summary>
    public bool VMDViewRelevantEquals( IVMDEquals obj )
      {
      if ( null == obj )
        {
        return false;
        }

      VMDRouter otherRouter = obj as VMDRouter;
      if ( null == otherRouter )
        {
        return false;
        }

      if (this.TotalBytesReceived != otherRouter.TotalBytesReceived)
        {
        return false;
        }

      if ( this.TotalBytesSent != otherRouter.TotalBytesSent )
        {
        return false;
        }

      if ( this.WANUpTime != otherRouter.WANUpTime )
        {
        return false;
        }

      if ( this.SerialNumber != otherRouter.SerialNumber )
        {
        return false;
        }

      if ( this.FirmwareVersion != otherRouter.FirmwareVersion )
        {
        return false;
        }

      if ( this.HasSync != otherRouter.HasSync )
        {
        return false;
        }

      if ( this.physicalLinkStatus != otherRouter.physicalLinkStatus )
        {
        return false;
        }

      if ( this.ProvisioningCode != otherRouter.ProvisioningCode )
        {
        return false;
        }

      if ( this.ConnectionStatus != otherRouter.ConnectionStatus )
        {
        return false;
        }

      if ( this.PPPLastAuthError != otherRouter.PPPLastAuthError )
        {
        return false;
        }

      if ( this.PPPLastConnectionError != otherRouter.PPPLastConnectionError )
        {
        return false;
        }

      if ( this.WANAccessMode != otherRouter.WANAccessMode )
        {
        return false;
        }

      if ( this.eEasySupportState != otherRouter.eEasySupportState )
        {
        return false;
        }

      if ( this.LTEServiceStatus != otherRouter.LTEServiceStatus )
        {
        return false;
        }

      if ( this.IsTR64Router != otherRouter.IsTR64Router )
        {
        return false;
        }

      if (this.WANAccessMode != otherRouter.WANAccessMode)
        {
        return false;
        }


      if ( this.RequiresCredentials != otherRouter.RequiresCredentials )
        {
        return false;
        }

      // Host lists are compared through EqualityHelpers.AreEqual with a VMDViewRelevantComparer
      // for host entries.
      if ( !EqualityHelpers.AreEqual( this.HostEntryList, otherRouter.HostEntryList, new VMDViewRelevantComparer<VMDHostEntry>() ) )
        {
        return false;
        }

      return true;
      }
    #endregion
    }
  }
