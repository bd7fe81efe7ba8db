#define DEBUG

using System;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;
using FENLENOR;
using FENLENOR.WANDevice;
using FENLENOR.WANDevice.WANConnectionDevice;
using FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection;
using FENLENOR.WANDevice.WANDSLInterfaceConfig;
using FENLENOR.WANDevice.WANCommonInterfaceConfig;
using FENLENOR.InternetGatewayDevice.DeviceInfo;
using FENLENOR.InternetGatewayDevice.DeviceConfig;
using FENLENOR.InternetGatewayDevice.X_WANDeviceConfig;
using FENLENOR.InternetGatewayDevice.X_VoIP;
using FENLENOR.InternetGatewayDevice.ManagementServer;
using FENLENOR.LANDevice;
using FENLENOR.LANDevice.WLANConfiguration;
using FENLENOR.LANDevice.Hosts;

namespace Fendavel.RtrAgent
{

  class RtRAgentTR64
  {
    /* result of GetStatusInfoEx when the router does not support it */
    private const CTOTR64ActionResult.E_ACTIONRESULT E_ACTIONRESULT_EX_NOT_SUPPORTED = (CTOTR64ActionResult.E_ACTIONRESULT)1;

    private CRouterProxy m_pCRouterProxy;
    private CDeviceInfo m_pDeviceInfo;
    private CWANPPPConnection m_pWANPPPConnection;
    private CWANDSLInterfaceConfig m_pCWANDSLInterfaceConfig;
    private CDeviceConfig m_pDeviceConfig;
    private CX_WANDeviceConfig m_pX_WANDeviceConfig;
    private CWLANConfiguration m_pWlanConfig;
    private CX_VoIP m_pVoip;
    private CWANCommonInterfaceConfig m_WANCommonInterface;
    private CManagementServer m_pManagementServer;
    private CHosts m_pHosts;
    private bool m_Spec_greater1_3;
    private RtrManagment m_RtrManagment;

    /* defines if the proxy is inited correctly */
    private bool m_bIsInit;
    private bool m_bIsStartEndConfig;
    private ManualResetEvent m_breakEvent;

    public MacAddress _RouterMAC;

    public string _SSDP_IP;
    public string _USN;
    public TR64DeviceDescr _DevDescr;


    public RtRAgentTR64(RtrManagment pRtrManagment)
    {
      m_bIsInit = false;
      m_pCRouterProxy = null;
      m_RtrManagment = pRtrManagment;
      m_pDeviceInfo = null;
      m_pWANPPPConnection = null;
      m_pCWANDSLInterfaceConfig = null;
      m_pVoip = null;
      m_Spec_greater1_3 = true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Init(string strIPwithPort, string strService, MacAddress routerMAC, string sSDP_IP, string strUSN, TR64DeviceDescr devDescr)
    {
      if ( true == ( string.IsNullOrEmpty(strIPwithPort) ) && true == ( string.IsNullOrEmpty(strService) ) )
      {      
        Ouput.WriteLine(string.Format("TRtrA: <>RtRAgentTR64.instantiateProxy(): Could not instantiate CRouterProxy due to invalid URL and/or service list"));
        return false;
      }
      else
      {
        Ouput.WriteLine(string.Format("TRtrA: >>RtRAgentTR64.instantiateProxy(): now instantiating CRouterProxy on Router: <{0}>", strIPwithPort));
      }
      if( null != m_pCRouterProxy)
      {
        Ouput.WriteLine(string.Format("TRtrA:  RtRAgentTR64.instantiateProxy delete old proxy"));
        m_pCRouterProxy = null;
      }
      // create CRouterProxy proxy
      CRouterProxy pCRouterProxy = new CRouterProxy(strService, strIPwithPort);
      m_pCRouterProxy = pCRouterProxy;

      // create all services which match the port/namespace we have chosen
      pCRouterProxy.createServices();

      // initialize username and password
      RtrCredentials userdata;
      if (null != routerMAC && RtrCredentialStorage.Instance().TryGetValue(routerMAC, out userdata))
        m_pCRouterProxy.SetAuthenticationOptions(true, userdata.User, userdata.Password);
      else
        m_pCRouterProxy.SetAuthenticationOptions(false, null,""); 

      /* initialize the GUIs breakevent */
      m_pCRouterProxy.Set_Break_Handle(m_breakEvent);

      m_pCRouterProxy.SetSecurityOptions(false, "");

      Ouput.WriteLine(string.Format("TRtrA: <<RtRAgentTR64.instantiateProxy OK"));

      // were all important services inited okay?
      byte m_bIsInit_tmp;
      m_bIsInit_tmp = assignTR64Variables() ? (byte)1 : (byte)0;
      m_bIsInit = m_bIsInit_tmp == 1 ? true : false;
      _RouterMAC = routerMAC;
      _SSDP_IP = sSDP_IP;
      _USN = strUSN;
      _DevDescr = devDescr;

      return m_bIsInit_tmp == 1 ? true : false;
    }

    public TDetectResult DoTR64Detect(MacAddress mac, int Refer)
    {
      CTOTR64ActionResult pActionResult;
      TDetectResult pRouterInfos = null;

      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "DoTR64Detect"); // no https for detect
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {
        // get device infos
        TDetectResult pDeviceInfoResult = GetDetectRouterInfos(true);

        // convert
        pRouterInfos = new TDetectResult();

        pRouterInfos.m_strRouterMAcAddresse = _RouterMAC.ToString();
        pRouterInfos.m_strReceivedIPAddress = _SSDP_IP;
        pRouterInfos.m_strUSN = _USN;

        pRouterInfos.m_bIsTR064 = pDeviceInfoResult.m_bIsTR064;
        pRouterInfos.m_bLastDetectSuccessfull = pDeviceInfoResult.m_bLastDetectSuccessfull;
        pRouterInfos.m_bWanIPDetectable = pDeviceInfoResult.m_bWanIPDetectable;

        pRouterInfos.m_lDownstreamBitRate = pDeviceInfoResult.m_lDownstreamBitRate;
        pRouterInfos.m_lUpstreamBitRate = pDeviceInfoResult.m_lUpstreamBitRate;
        pRouterInfos.m_strRouterAddress = pDeviceInfoResult.m_strRouterAddress;
        pRouterInfos.m_strWANIpAddr = pDeviceInfoResult.m_strWANIpAddr;

        pRouterInfos.m_strFirmware = pDeviceInfoResult.m_strFirmware;
        pRouterInfos.m_eRouterType = pDeviceInfoResult.m_eRouterType;
        pRouterInfos.m_bIsWANConnected = pDeviceInfoResult.m_bIsWANConnected;
        if (false == string.IsNullOrEmpty(pDeviceInfoResult.m_strModelName))
        {
          pRouterInfos.m_strModelName = pDeviceInfoResult.m_strModelName;
        }

        pRouterInfos.m_strProvisioningCode = pDeviceInfoResult.m_strProvisioningCode;
        pRouterInfos.m_strSerialNumber = pDeviceInfoResult.m_strSerialNumber;

        pRouterInfos.m_UpTime = pDeviceInfoResult.m_UpTime;
        pRouterInfos.m_WANUpTime = pDeviceInfoResult.m_WANUpTime;

        pRouterInfos.m_strLastConnectionError = pDeviceInfoResult.m_strLastConnectionError;
        pRouterInfos.m_ConnectionStatus = pDeviceInfoResult.m_ConnectionStatus;
        pRouterInfos.m_strLastAthErrorInfo = pDeviceInfoResult.m_strLastAthErrorInfo;

        pRouterInfos.m_uiNewTotalBytesSent = pDeviceInfoResult.m_uiNewTotalBytesSent;
        pRouterInfos.m_uiNewTotalBytesReceived = pDeviceInfoResult.m_uiNewTotalBytesReceived;
        pRouterInfos.m_strWANAccessMode = pDeviceInfoResult.m_strWANAccessMode;

        pRouterInfos.m_ulTR64Errorcode = pDeviceInfoResult.m_ulTR64Errorcode;
        pRouterInfos.m_strTR64Errordescription = pDeviceInfoResult.m_strTR64Errordescription;
        pRouterInfos.m_strServiceMethod = pDeviceInfoResult.m_strServiceMethod;

        E_ACTIONRESULT eActionResult = pDeviceInfoResult.m_eResult;
        pRouterInfos.m_eResult = eActionResult;
        if (E_ACTIONRESULT.AUTHORIZATION_ERROR == eActionResult && null != _DevDescr)
        {
          pRouterInfos.m_bIsTR064 = true;
          pRouterInfos.m_bLastDetectSuccessfull = true;
          pRouterInfos.m_strModelName = _DevDescr.FriendlyName;
        }
      }

      return pRouterInfos;
    }

    public TStatusResult GetState(MacAddress mac, int Refer, MTOCFG_ROUTERTYP m_eRouterType, string strWANAccessMode)
    {
      TStatusResult pStateInfos;
      TStatusResult rStateInfos;
      CTOTR64ActionResult pActionResult;
      TStatusResult pTR64StatusResult = null;

      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "GetState"); // no https for detect

      // early exit when error
      if (null == pActionResult || CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pActionResult.eResult)
        return pTR64StatusResult;

      /* GetRtrStatusInfos with deactivated detectioncheck */
      rStateInfos = GetRtrStateInfos(true, m_eRouterType);
      /* convert all mandantor infos so anny standardized interface */
      pStateInfos = new TStatusResult();

      pStateInfos.m_bIsObleNorProvider = rStateInfos.m_bIsObleNorProvider;
      pStateInfos.m_bIsWANConnected = rStateInfos.m_bIsWANConnected;
      pStateInfos.m_bLastStatusSuccessfull = rStateInfos.m_bLastStatusSuccessfull;
      pStateInfos.m_bWanIPDetectable = rStateInfos.m_bWanIPDetectable;
      pStateInfos.m_eInetStatus = rStateInfos.m_eInetStatus;
      pStateInfos.m_LastLanError = rStateInfos.m_LastLanError;
      pStateInfos.m_lDownstreamBitRate = rStateInfos.m_lDownstreamBitRate;
      pStateInfos.m_lUpstreamBitRate = rStateInfos.m_lUpstreamBitRate;
      pStateInfos.m_strFirmware = rStateInfos.m_strFirmware;
      pStateInfos.m_strWANIpAddr = rStateInfos.m_strWANIpAddr;
      pStateInfos.m_WANUpTime = rStateInfos.m_WANUpTime;

      pStateInfos.m_strLastConnectionError = rStateInfos.m_strLastConnectionError;
      pStateInfos.m_ConnectionStatus = rStateInfos.m_ConnectionStatus;
      pStateInfos.m_strLastAthErrorInfo = rStateInfos.m_strLastAthErrorInfo;

      pStateInfos.m_uiNewTotalBytesSent = rStateInfos.m_uiNewTotalBytesSent;
      pStateInfos.m_uiNewTotalBytesReceived = rStateInfos.m_uiNewTotalBytesReceived;
      if(false == rStateInfos.m_strWANAccessMode.Equals(string.Empty))
      {
        pStateInfos.m_strWANAccessMode = rStateInfos.m_strWANAccessMode;
      }
      else
      {
        pStateInfos.m_strWANAccessMode = strWANAccessMode;
      }
      pStateInfos.m_strPhysicalLinkStatus = rStateInfos.m_strPhysicalLinkStatus;

      pStateInfos.m_ulTR64Errorcode = rStateInfos.m_ulTR64Errorcode;
      pStateInfos.m_strTR64Errordescription = rStateInfos.m_strTR64Errordescription;
      pStateInfos.m_strServiceMethod = rStateInfos.m_strServiceMethod;
      pStateInfos.m_eResult = rStateInfos.m_eResult;

      pTR64StatusResult = null;
      m_RtrManagment.SignalTRtrAgentCheckStateEventHandler(this, new TRtrAgentCheckStateEventArgs(pStateInfos, Refer, mac));

      return pTR64StatusResult;
    }

    /* Breakevents ------- */
    public void Set_BreakEvent(ManualResetEvent breakEvent)
    {
      m_breakEvent = breakEvent;
    }
    /* ./Breakevents ------ */

    public TWLANGetInfoResult StartWLANGetInfo(MacAddress mac, int Refer)
    {
      m_bIsStartEndConfig = false;

      CTOTR64ActionResult pActionResult = null;
      TWLANGetInfoResult pWLANGetInfo = null;

      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "StartWLANGetInfo"); // no https for getinfos

      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {
        pWLANGetInfo = new TWLANGetInfoResult();

        CTOTR64ActionResult pCTOTR64ActionResult1;
        CTOTR64ActionResult pCTOTR64ActionResult2;

        FENLENOR.LANDevice.WLANConfiguration.CInfo pWLANConfiguration1 = null;
        GetInfoExResponse pWLANConfiguration2 = null;

        pCTOTR64ActionResult1 = m_pWlanConfig.GetInfo(ref pWLANConfiguration1);
        if (pCTOTR64ActionResult1.eResult == CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK)
        {
          pWLANGetInfo.m_NewEnable = pWLANConfiguration1.NewEnable;
          pWLANGetInfo.m_NewStatus = pWLANConfiguration1.NewStatus;
          pWLANGetInfo.m_NewMaxBitRate = pWLANConfiguration1.NewMaxBitRate;
          pWLANGetInfo.m_NewChannel = pWLANConfiguration1.NewChannel;
          pWLANGetInfo.m_NewSSID = pWLANConfiguration1.NewSSID;
          pWLANGetInfo.m_NewBeaconType = pWLANConfiguration1.NewBeaconType;
          pWLANGetInfo.m_NewMACAddressControlEnabled = pWLANConfiguration1.NewMACAddressControlEnabled;
          pWLANGetInfo.m_NewStandard = pWLANConfiguration1.NewStandard;
          pWLANGetInfo.m_NewBSSID = pWLANConfiguration1.NewBSSID;
          pWLANGetInfo.m_NewBasicEncryptionModes = pWLANConfiguration1.NewBasicEncryptionModes;
          pWLANGetInfo.m_NewBasicAuthenticationMode = pWLANConfiguration1.NewBasicAuthenticationMode;
          pWLANGetInfo.m_NewMaxCharsSSID = pWLANConfiguration1.NewMaxCharsSSID;
          pWLANGetInfo.m_NewMinCharsSSID = pWLANConfiguration1.NewMinCharsSSID;
          pWLANGetInfo.m_NewAllowedCharsSSID = pWLANConfiguration1.NewAllowedCharsSSID;
          pWLANGetInfo.m_NewMinCharsPSK = pWLANConfiguration1.NewMinCharsPSK;
          pWLANGetInfo.m_NewMaxCharsPSK = pWLANConfiguration1.NewMaxCharsPSK;
          pWLANGetInfo.m_NewAllowedCharsPSK = pWLANConfiguration1.NewAllowedCharsPSK;
        }
        else
        {
          // fallback to GetInfoEx
          pCTOTR64ActionResult2 = m_pWlanConfig.GetInfoEx(ref pWLANConfiguration2);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pCTOTR64ActionResult2.eResult)
          {
            pWLANGetInfo.m_NewEnable = pWLANConfiguration2.NewEnable;
            pWLANGetInfo.m_NewStatus = pWLANConfiguration2.NewStatus;
            pWLANGetInfo.m_NewMaxBitRate = pWLANConfiguration2.NewMaxBitRate;
            pWLANGetInfo.m_NewChannel = pWLANConfiguration2.NewChannel;
            pWLANGetInfo.m_NewSSID = pWLANConfiguration2.NewSSID;
            pWLANGetInfo.m_NewBeaconType = pWLANConfiguration2.NewBeaconType;
            pWLANGetInfo.m_NewMACAddressControlEnabled = pWLANConfiguration2.NewMACAddressControlEnabled;
            pWLANGetInfo.m_NewStandard = pWLANConfiguration2.NewStandard;
            pWLANGetInfo.m_NewBSSID = pWLANConfiguration2.NewBSSID;
            pWLANGetInfo.m_NewBasicEncryptionModes = pWLANConfiguration2.NewBasicEncryptionModes;
            pWLANGetInfo.m_NewBasicAuthenticationMode = pWLANConfiguration2.NewBasicAuthenticationMode;
            pWLANGetInfo.m_NewMaxCharsSSID = pWLANConfiguration2.NewMaxCharsSSID;
            pWLANGetInfo.m_NewMinCharsSSID = pWLANConfiguration2.NewMinCharsSSID;
            pWLANGetInfo.m_NewAllowedCharsSSID = pWLANConfiguration2.NewAllowedCharsSSID;
            pWLANGetInfo.m_NewMinCharsPSK = pWLANConfiguration2.NewMinCharsPSK;
            pWLANGetInfo.m_NewMaxCharsPSK = pWLANConfiguration2.NewMaxCharsPSK;
            pWLANGetInfo.m_NewAllowedCharsPSK = pWLANConfiguration2.NewAllowedCharsPSK;
            pWLANGetInfo.m_NewMinCharsKeyPassphrase = pWLANConfiguration2.NewMinCharsKeyPassphrase;
            pWLANGetInfo.m_NewMaxCharsKeyPassphrase = pWLANConfiguration2.NewMaxCharsKeyPassphrase;
            pWLANGetInfo.m_NewAllowedCharsKeyPassphrase = pWLANConfiguration2.NewAllowedCharsKeyPassphrase;
          }
        }
      }
      m_RtrManagment.SignalTRtrAgentWLANGetInfoEventHandler(this, new TRtrAgentWLANGetInfoEventArgs(pWLANGetInfo, Refer, mac));
      return pWLANGetInfo;
    }

    public CTOTR64ActionResult DoWLANConfig(MacAddress mac, int Refer, TWLANTransferConfigData pWLANConfigSet)
    {   
      m_bIsStartEndConfig = false;
      CTOTR64ActionResult pActionResult;

      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "DoWLANConfig");

      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {       
        //[Announce TR64 Transactionstart]
        if (E_TRT_CONFIG_ACTIONS.START_END_CONFIGURATION == (pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.START_END_CONFIGURATION) )
        {
          // DEVICE CONFIG, Start Transaction (Ready for Config)
          pActionResult = StartTransaction(mac, Refer);

          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pActionResult.eResult)
          {
            /* send one last error string */
            m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pActionResult, Refer, mac, "GetSecurityPort", true));

            Ouput.WriteLine(string.Format("TRtrA: DoWLANConfig prepare: ERROR {0}, {1}, {2}",
            pActionResult.eResult,
            pActionResult.strSOAPFaultcode,
            pActionResult.strSOAPFaultstring));

            return pActionResult;
          }
        }

        // WLAN Config specific settings 
        pActionResult = SetWLANConfig(mac, Refer, pWLANConfigSet) ?? pActionResult;
        
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pActionResult.eResult)
        {
          return pActionResult;
        }


        // Security Settings
        if ( ( (pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_BEACONTYPE) != 0)
          || ((pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_SECURITYKEYS) != 0) )
        {
          pActionResult = SetWLANSecurity(mac, Refer, pWLANConfigSet) ?? pActionResult;
        }
       
        // final action for configuration
        if ((CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) && m_bIsStartEndConfig == true)
        {
          ConfigurationFinishedResponse pConfigurationFinishedResponse=null;

          // DEVICE CONFIG, Announce Config Finished (Config End) 
          pActionResult = m_pDeviceConfig.ConfigurationFinished(ref pConfigurationFinishedResponse);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
          {
            m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pActionResult, Refer, mac, "ConfigurationFinished", true));
            Ouput.WriteLine(string.Format("TRtrA: DoWLANConfig ConfigurationFinished: "));
            m_bIsStartEndConfig = false;
          }
          else
          {
            m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pActionResult, Refer, mac, "ConfigurationFinished", true));
            Ouput.WriteLine(string.Format("TRtrA: DoWLANConfig ConfigurationFinished: ERROR {0}, {1}, {2}",
              pActionResult.eResult,
              pActionResult.strSOAPFaultcode,
              pActionResult.strSOAPFaultstring));
          }
        }
      }
      return pActionResult;
    }

    public TWLANTransferConfigData GetWLANConfigData(MacAddress mac, int Refer)
    {
      TWLANTransferConfigData pWLANConfigData = null;
      CTOTR64ActionResult pActionResult;

      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "GetWLANConfigData");
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {
        FENLENOR.LANDevice.WLANConfiguration.CInfo pWLANInfo = null;
        pActionResult = m_pWlanConfig.GetInfo(ref pWLANInfo);

        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          pWLANConfigData = new TWLANTransferConfigData();
          pWLANConfigData.m_Enable = pWLANInfo.NewEnable;
          pWLANConfigData.m_SSID = pWLANInfo.NewSSID;

          if (pWLANInfo.NewBeaconType.Equals("None"))
            pWLANConfigData.m_BeaconType = E_WLAN_BEACON_TYPE.NONE;
          else if (pWLANInfo.NewBeaconType.Equals("Basic"))
            pWLANConfigData.m_BeaconType = E_WLAN_BEACON_TYPE.BASIC;
          else if (pWLANInfo.NewBeaconType.Equals("WPA"))
            pWLANConfigData.m_BeaconType = E_WLAN_BEACON_TYPE.WPA;
          else if (pWLANInfo.NewBeaconType.Equals("11i"))
            pWLANConfigData.m_BeaconType = E_WLAN_BEACON_TYPE.WPA2_11i;
          else if (pWLANInfo.NewBeaconType.Equals("WPAand11i"))
            pWLANConfigData.m_BeaconType = E_WLAN_BEACON_TYPE.WPAand11i;
          else
            pWLANConfigData.m_BeaconType = E_WLAN_BEACON_TYPE.UNKNOWN;

          pWLANConfigData.m_BSSID = pWLANInfo.NewBSSID;

          GetSecurityKeysResponse pWLANSecurityKey;
          GetBeaconAdvertisementResponse pWLANBeaconAdvertisementEnabled = null;

          pActionResult = m_pWlanConfig.GetBeaconAdvertisement(ref pWLANBeaconAdvertisementEnabled);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
          {
            pWLANConfigData.m_BeaconAdvertisement = pWLANBeaconAdvertisementEnabled.NewBeaconAdvertisementEnabled;
          }

          if (E_WLAN_BEACON_TYPE.NONE != pWLANConfigData.m_BeaconType)
          {
            pWLANSecurityKey = null;
            pActionResult = m_pWlanConfig.GetSecurityKeys(ref pWLANSecurityKey);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
            {

              switch (pWLANConfigData.m_BeaconType)
              {
                case E_WLAN_BEACON_TYPE.BASIC:
                  pWLANConfigData.m_EncryptionKey = pWLANSecurityKey.NewWEPKey0;
                  break;
                case E_WLAN_BEACON_TYPE.WPAand11i:
                case E_WLAN_BEACON_TYPE.WPA:
                case E_WLAN_BEACON_TYPE.WPA2_11i:
                  pWLANConfigData.m_EncryptionKey = pWLANSecurityKey.NewKeyPassphrase;
                  break;
              }// switch (pWLANConfigData.m_BeaconType)
            }
          }
        }
      }
      m_RtrManagment.SignalTRtrAgentGetWLANConfigEventHandler(this, new TRtrAgentGetWLANConfigEventArgs(pWLANConfigData, Refer, mac, "GetWLANData", true));
      return pWLANConfigData;
    }

    public TVoIPWANGetData GeTVoIPWANGetData(MacAddress mac, int Refer)
    {
      FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CInfo pInfo;
      GetUsableOutboundResponse pGetUsableOutboundResponse;
      GetUsedOutboundResponse pGetUsedOutboundResponse;
      int i;
      TVoIPWANGetData pVoIPWANnfo = null;
      CTOTR64ActionResult pActionResult;
      uint uiErrorCode;

      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "GetVoIPWANGetData");
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {
        pInfo = null;
        pActionResult = m_pWANPPPConnection.GetInfo(ref pInfo);

        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          pVoIPWANnfo = new TVoIPWANGetData();

          switch (pInfo.NewConnectionTrigger)
          {
            case "OnDemand":
              pVoIPWANnfo.m_ConnectionTrigger = E_CONNECTION_TRIGGER.ONDEMAND;
              break;
            case "AlwaysOn":
              pVoIPWANnfo.m_ConnectionTrigger = E_CONNECTION_TRIGGER.ALWAYSON;
              break;
            case "Manual":
              pVoIPWANnfo.m_ConnectionTrigger = E_CONNECTION_TRIGGER.MANUAL;
              break;
          }

          pVoIPWANnfo.m_LastAuthErrorInfo = pInfo.NewLastAuthErrorInfo;
          pVoIPWANnfo.m_extMACAddress = pInfo.NewMACAddress;
          pVoIPWANnfo.m_UserName = pInfo.NewUserName;

          pVoIPWANnfo.m_DNSServers = pInfo.NewDNSServers;
          pVoIPWANnfo.m_ExternIP = pInfo.NewExternalIPAddress;

          pVoIPWANnfo.m_Upstream = pInfo.NewUpstreamMaxBitRate;
          pVoIPWANnfo.m_Downstream = pInfo.NewDownstreamMaxBitRate;

          switch (pInfo.NewConnectionStatus)
          {
            case "Unconfigured":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.UNCONFIGURED;
              break;
            case "Connecting":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.CONNECTING;
              break;
            case "Authenticating":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.AUTHENTICATING;
              break;
            case "Connected":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.CONNECTED;
              break;
            case "PendingDisconnect":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.PENDING_DISCONNECTED;
              break;
            case "Disconnecting":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.DISCONNECTING;
              break;
            case "Disconnected":
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.DISCONNECTED;
              break;
            default:
              pVoIPWANnfo.m_CONNECTION_STATUS = E_CONNECTION_STATUS.UNKNOWN;
              break;
          }


          switch (pInfo.NewLastConnectionError)
          {
            case "ERROR_NONE":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_NONE;
              break;
            case "ERROR_ISP_TIME_OUT":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_ISP_TIME_OUT;
              break;
            case "ERROR_COMMAND_ABORTED":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_COMMAND_ABORTED;
              break;
            case "ERROR_NOT_ENABLED_FOR_INTERNET":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_NOT_ENABLED_FOR_INTERNET;
              break;
            case "ERROR_BAD_PHONE_NUMBER":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_BAD_PHONE_NUMBER;
              break;
            case "ERROR_USER_DISCONNECT":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_USER_DISCONNECT;
              break;
            case "ERROR_ISP_DISCONNECT":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_ISP_DISCONNECT;
              break;
            case "ERROR_IDLE_DISCONNECT":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_IDLE_DISCONNECT;
              break;
            case "ERROR_FORCED_DISCONNECT":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_FORCED_DISCONNECT;
              break;
            case "ERROR_SERVER_OUT_OF_RESOURCES":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_SERVER_OUT_OF_RESOURCES;
              break;
            case "ERROR_RESTRICTED_LOGON_HOURS":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_RESTRICTED_LOGON_HOURS;
              break;
            case "ERROR_ACCOUNT_DISABLED":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_ACCOUNT_DISABLED;
              break;
            case "ERROR_ACCOUNT_EXPIRED":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_ACCOUNT_EXPIRED;
              break;
            case "ERROR_PASSWORD_EXPIRED":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_PASSWORD_EXPIRED;
              break;
            case "ERROR_AUTHENTICATION_FAILURE":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_AUTHENTICATION_FAILURE;
              break;
            case "ERROR_NO_DIALTONE":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_NO_DIALTONE;
              break;
            case "ERROR_NO_CARRIER":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_NO_CARRIER;
              break;
            case "ERROR_NO_ANSWER":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_NO_ANSWER;
              break;
            case "ERROR_LINE_BUSY":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_LINE_BUSY;
              break;
            case "ERROR_UNSUPPORTED_BITSPERSECOND":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_UNSUPPORTED_BITSPERSECOND;
              break;
            case "ERROR_TOO_MANY_LINE_ERRORS":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_TOO_MANY_LINE_ERRORS;
              break;
            case "ERROR_IP_CONFIGURATION":
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_IP_CONFIGURATION;
              break;
            default:
              pVoIPWANnfo.m_LastConnetionError = E_PPP_LAST_CONNECTION_ERROR.ERROR_UNKNOWN;
              break;
          }
        }
        else  
        {
          Ouput.WriteLine(string.Format("TRtrA: WANPPPConnection.GetInfo"));
          pVoIPWANnfo = new TVoIPWANGetData();
        }

        //telephone number stuff
        // no error handling
        i = 0;
        pVoIPWANnfo.m_NotVoIPEntries = new ArrayList();
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          do
          {
            pGetUsableOutboundResponse = null;
            pActionResult = m_pVoip.GetUsableOutbound((uint)i, ref pGetUsableOutboundResponse);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
            {
              if (false == pGetUsableOutboundResponse.NewUsableNumber.Equals("Automatisch") && false == pGetUsableOutboundResponse.NewUsableNumber.Equals("Nicht verwenden"))
              {
                if (pGetUsableOutboundResponse.NewUsableNumber.Contains("ISDN") || pGetUsableOutboundResponse.NewUsableNumber.Contains("MSN"))
                {           
                    pVoIPWANnfo.m_NotVoIPEntries.Add(pGetUsableOutboundResponse.NewUsableNumber);           
                }
                else if (pGetUsableOutboundResponse.NewUsableNumber.Contains("analoges Festnetz")
                  || pGetUsableOutboundResponse.NewUsableNumber.Contains("Standard-Anschluss")
                  || pGetUsableOutboundResponse.NewUsableNumber.Contains("T-Net Anschluss"))
                {
                  pVoIPWANnfo.m_NotVoIPEntries.Add(pGetUsableOutboundResponse.NewUsableNumber);
                }
              }
            }
            else
            {
              Ouput.WriteLine(string.Format("TRtrA: GeTVoIPWANGetData X_VoIP.GetUsableOutbound call not OK"));
            }
            ++i;
            Ouput.WriteLine(string.Format("TRtrA: GeTVoIPWANGetData X_VoIP.GetUsableOutbound i:" + i));
          }
          while (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult);
        }
        // ErrorCode 713: No SpecificPhoneLine at this index
        // ErrorCode 702: There is no such device
        i = 0;
        do
        {
          pGetUsedOutboundResponse = null;
          pActionResult = m_pVoip.GetUsedOutbound((uint)i, ref pGetUsedOutboundResponse);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
          {
            if (i == 0)
            {
              pVoIPWANnfo.m_PrioNumberPJ0 = pGetUsedOutboundResponse.NewPrioNumber;
              pVoIPWANnfo.m_AlternativeN1PJ0 = pGetUsedOutboundResponse.NewAlternativeOneNumber;
              pVoIPWANnfo.m_AlternativeN2PJ0 = pGetUsedOutboundResponse.NewAlternativeTwoNumber;
            }
            else if (i == 1)
            {
              pVoIPWANnfo.m_PrioNumberPJ1 = pGetUsedOutboundResponse.NewPrioNumber;
              pVoIPWANnfo.m_AlternativeN1PJ1 = pGetUsedOutboundResponse.NewAlternativeOneNumber;
              pVoIPWANnfo.m_AlternativeN2PJ1 = pGetUsedOutboundResponse.NewAlternativeTwoNumber;
            } 
            else if (i == 2)
            {
              pVoIPWANnfo.m_PrioNumberPJ2 = pGetUsedOutboundResponse.NewPrioNumber;
              pVoIPWANnfo.m_AlternativeN1PJ2 = pGetUsedOutboundResponse.NewAlternativeOneNumber;
              pVoIPWANnfo.m_AlternativeN2PJ2 = pGetUsedOutboundResponse.NewAlternativeTwoNumber;
            }
            ++i;
          }
          uiErrorCode = pActionResult.ulTR64Errorcode;
          
        } while (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult && uiErrorCode != 713 && uiErrorCode != 702 && i <= 2);
        pVoIPWANnfo.m_NumberOfPhoneJacks = i;
      }
      else
      {
        Ouput.WriteLine(string.Format("TRtrA: GeTVoIPWANGetData error HTTPSandAuthentication"));
      }

      m_RtrManagment.SignalTRtrAgenTVoIPWANGetDataEventHandler(this, new TRtrAgenTVoIPWANGetDataEventArgs(pVoIPWANnfo, Refer, mac, "VOIP", true));
      return pVoIPWANnfo;
    }

    public TGetExistingNumbers GetExistingTelefonNumbers(MacAddress mac, int Refer)
    {
      GetUsableOutboundResponse pGetUsableOutboundResponse;
      TGetExistingNumbers pReturnObject = null;
      int i = 0;

      CTOTR64ActionResult pActionResult;

      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "GetExistingTelefonNumbers"); // no https for PrepareCall
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) 
      {
        pReturnObject = new TGetExistingNumbers();
        pReturnObject.m_NotVoIPEntries = new ArrayList();
        pReturnObject.m_VoIPEntries = new ArrayList();
        do
        {
          pGetUsableOutboundResponse = null;
          pActionResult = m_pVoip.GetUsableOutbound((uint)i, ref pGetUsableOutboundResponse);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
          {
            if (!pGetUsableOutboundResponse.NewUsableNumber.Equals("Automatisch") && !pGetUsableOutboundResponse.NewUsableNumber.Equals("Nicht verwenden"))
            {
              if (pGetUsableOutboundResponse.NewUsableNumber.Contains("ISDN") || pGetUsableOutboundResponse.NewUsableNumber.Contains("MSN"))
               {
                  pReturnObject.m_NotVoIPEntries.Add(pGetUsableOutboundResponse.NewUsableNumber);             
               }
              else if (pGetUsableOutboundResponse.NewUsableNumber.Contains("analoges Festnetz")
                   || pGetUsableOutboundResponse.NewUsableNumber.Contains("Standard-Anschluss")
                   || pGetUsableOutboundResponse.NewUsableNumber.Contains("T-Net Anschluss"))
               {
                    pReturnObject.m_NotVoIPEntries.Add(pGetUsableOutboundResponse.NewUsableNumber);
               }

              if(!pGetUsableOutboundResponse.NewUsableNumber.Contains("analoges Festnetz")
                && !pGetUsableOutboundResponse.NewUsableNumber.Contains("Standard-Anschluss")
                && !pGetUsableOutboundResponse.NewUsableNumber.Contains("T-Net Anschluss")
                && !pGetUsableOutboundResponse.NewUsableNumber.Contains("ISDN")
                && !pGetUsableOutboundResponse.NewUsableNumber.Contains("MSN"))
              {
                pReturnObject.m_VoIPEntries.Add(pGetUsableOutboundResponse.NewUsableNumber);
              }
            }
          }
          else
          {
            Ouput.WriteLine(string.Format("TRtrA: GetExistingTelefonNumbers X_VoIP.GetUsableOutbound ret not OK"));
          }
          Ouput.WriteLine(string.Format("TRtrA: GetExistingTelefonNumbers X_VoIP.GetUsableOutbound i:" + i)); 
          ++i;
        }
        while (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult);
      }

      m_RtrManagment.SignalTRtrAgenTGetExistingTelefonNumbersEventHandler(this, new TRtrAgenTExistingTelefonNumbersEventArgs(pReturnObject, Refer, mac, "VOIP", true));
      Ouput.WriteLine(string.Format("TRtrA: <<GetExistingTelefonNumbers i:" + i));
      return pReturnObject;
    }

    public TDeviceInfoGetInfoResult GetDeviceInfoGetInfo(MacAddress mac, int Refer)
    {
      m_bIsStartEndConfig = false;
      TDeviceInfoGetInfoResult pTDeviceInfoGetInfoResult = null;
      GetInfoResponse pDeviceInfo;
      int i;
      CTOTR64ActionResult pActionResult;


      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "GetDeviceInfoGetInfo");
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {
        /* Result object */
        pTDeviceInfoGetInfoResult  = new TDeviceInfoGetInfoResult();
        pDeviceInfo = null;

        /* Call the mehot and processing the result */
        CTOTR64ActionResult pActionResult1 = m_pDeviceInfo.GetInfo(ref pDeviceInfo);
        /* Should work and if it didnot, it does not. No fallback method */
        pTDeviceInfoGetInfoResult.m_eResult = (E_ACTIONRESULT)pActionResult1.eResult;
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult1.eResult)
        {
          Ouput.WriteLine(string.Format("TRtrA: GetDeviceInfoGetInfo ModelName: " + pDeviceInfo.NewModelName + " Firmware(SoftwareVersion): " + pDeviceInfo.NewSoftwareVersion));
          pTDeviceInfoGetInfoResult.m_Firmware = pDeviceInfo.NewSoftwareVersion;

          i = 0;
          if (pDeviceInfo.NewModelName != m_RtrManagment.m_TRtrAgent.m_TR64ModelNameList[0].m_strModelName) 
           {
            TR64ModelNameListEntry[] pModelEntry = m_RtrManagment.m_TRtrAgent.m_TR64ModelNameList;
            do
            {
              // stop at the UNKNOWN entry that ends the list
              if(MTOCFG_ROUTERTYP.UNKNOWN == pModelEntry[i].m_eRouterTyp) {
                break;
              }
              ++i;
            } while (pDeviceInfo.NewModelName != pModelEntry[i].m_strModelName);
           }

          pTDeviceInfoGetInfoResult.m_eRouterType = m_RtrManagment.m_TRtrAgent.m_TR64ModelNameList[i].m_eRouterTyp;
          pTDeviceInfoGetInfoResult.m_ModelName = pDeviceInfo.NewModelName;
          pTDeviceInfoGetInfoResult.m_SerialNumber = pDeviceInfo.NewSerialNumber;
          pTDeviceInfoGetInfoResult.m_ProvisioningCode = pDeviceInfo.NewProvisioningCode;
          pTDeviceInfoGetInfoResult.m_UpTime = pDeviceInfo.NewUpTime;
        }
      }
      else
      {
        // might be either FritzBox not responding or no Auth for https
        Ouput.WriteLine(string.Format("TRtrA: GetDeviceInfoGetInfo: Router not responding. ."));
      }
      m_RtrManagment.SignalTRtrAgentDeviceInfoGetInfoEventHandler(this, new TRtrAgentDeviceInfoGetInfoEventArgs(pTDeviceInfoGetInfoResult, Refer, mac));
      return pTDeviceInfoGetInfoResult;
    }

    public CTOTR64ActionResult CheckRouterPWD(MacAddress mac, int Refer)
    {
      CTOTR64ActionResult pActionResult;

      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "CheckRouterPWD");
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) { 
        // just to detect auth needed
        GetSecurityKeysResponse pGetSecurityKeysResponse = null;
        pActionResult = m_pWlanConfig.GetSecurityKeys(ref pGetSecurityKeysResponse);
      }
      m_RtrManagment.SignalTRtrAgentDoCheckRouterPWDEventHandler(this, new TRtrAgentDoXXXEventArgs(pActionResult, Refer, mac, "CheckRouterPWD", true));
      return pActionResult;
    }

    public CTOTR64ActionResult ForceTermination(MacAddress mac, int Refer)
    {
      CTOTR64ActionResult pActionResult;
      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "ForceTermination");
      if(null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) { 
        pActionResult = m_pWANPPPConnection.ForceTermination();
      }
      m_RtrManagment.SignalTRtrAgentDoForceTerminationEventHandler(this, new TRtrAgentDoXXXEventArgs(pActionResult, Refer, mac, "ForceTermination", true));
      return pActionResult;
    }

    public CTOTR64ActionResult RequestConnection(MacAddress mac, int Refer)
    {
      CTOTR64ActionResult pActionResult;
      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "RequestConnection");
      if((null != pActionResult) && (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)) { 
        pActionResult = m_pWANPPPConnection.RequestConnection();
      }
      m_RtrManagment.SignalTRtrAgentDoRequestConnectionEventHandler(this, new TRtrAgentDoXXXEventArgs(pActionResult, Refer, mac, "RequestConnection", true));
      return pActionResult;
    }

    public CTOTR64ActionResult RequestReboot(MacAddress mac, int Refer)
    {
      CTOTR64ActionResult pActionResult;
      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "Reboot");
      if(null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) { 
        pActionResult = m_pDeviceConfig.Reboot();
      }
      m_RtrManagment.SignalTRtrAgentDoRequestRebootEventHandler(this, new TRtrAgentDoXXXEventArgs(pActionResult, Refer, mac, "RequestReboot", true));
      return pActionResult;
    }

    public CTOTR64ActionResult DoSetWLANChannel(MacAddress mac, int Refer, TSetWLANChannelData pSetWLANChannel)
    {
      CTOTR64ActionResult pActionResult;
      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "SetWLANChannel");
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) {
        pActionResult = m_pWlanConfig.SetChannel(pSetWLANChannel.m_uiChannel);
      }
      m_RtrManagment.SignalTRtrAgentSetWLANChannelEventHandler(this, new TRtrAgentDoXXXEventArgs(pActionResult, Refer, mac, "DoSetWLANChannel", true));
      return pActionResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool Break()
    {
      return true;
    }

    public TWLANGetChannelInfoResult StartWLANGetChannelInfo(MacAddress mac, int Refer)
    {
      TWLANGetChannelInfoResult pWLANGetChannelInfo = null;
      CTOTR64ActionResult pActionResult;
      GetChannelInfoResponse pWLANChannelInfo;
      CTOTR64ActionResult pCTOTR64ActionResult;

      pCTOTR64ActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "WLANGetChannelInfo"); // no https for WLANGetChannelInfo

      if (null != pCTOTR64ActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pCTOTR64ActionResult.eResult)
      {
        pWLANGetChannelInfo = new TWLANGetChannelInfoResult();

        pWLANChannelInfo = null;
        pActionResult = m_pWlanConfig.GetChannelInfo(ref pWLANChannelInfo);

        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          pWLANGetChannelInfo.m_uiNewChannel = pWLANChannelInfo.NewChannel;
          pWLANGetChannelInfo.m_strNewPossibleChannels = pWLANChannelInfo.NewPossibleChannels;
        }

        pWLANGetChannelInfo.m_ulTR64Errorcode = pActionResult.ulTR64Errorcode;
        pWLANGetChannelInfo.m_strTR64Errordescription = pActionResult.strTR64Errordescription;
        pWLANGetChannelInfo.m_strServiceMethod = pActionResult.strServiceMethod;
        pWLANGetChannelInfo.m_eResult = (E_ACTIONRESULT)pActionResult.eResult;
      }

      m_RtrManagment.SignalTRtrAgentWLANGetChannelInfoEventHandler(this, new TRtrAgentWLANGetChannelInfoEventArgs(pWLANGetChannelInfo, Refer, mac));
      return pWLANGetChannelInfo;
    }

    public TWANCommonGetTotalBytes StartWANCommonGetTotalBytes(MacAddress mac, int Refer)
    {
      m_bIsStartEndConfig = false;
      TWANCommonGetTotalBytes pWANCommonGetTotalb = null;
      CTOTR64ActionResult pActionResult;
      CTOTR64ActionResult pCTOTR64ActionResult;

      pCTOTR64ActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "WANCommonGetTotalBytes"); // no https for WANCommonGetTotalBytes
      if (null != pCTOTR64ActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pCTOTR64ActionResult.eResult)
      {

        pWANCommonGetTotalb = new TWANCommonGetTotalBytes();

        FENLENOR.WANDevice.WANCommonInterfaceConfig.GetTotalBytesReceivedResponse pWANCommonActionTotalByteRecieved = null;
        FENLENOR.WANDevice.WANCommonInterfaceConfig.GetTotalBytesSentResponse pWANCommonActionTotalByteSend = null;
        FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CStatusInfo pIn = null;

        pActionResult = m_WANCommonInterface.GetTotalBytesSent(ref pWANCommonActionTotalByteSend);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          pWANCommonGetTotalb.m_uiNewTotalBytesSent = pWANCommonActionTotalByteSend.NewTotalBytesSent;
          pActionResult = m_WANCommonInterface.GetTotalBytesReceived(ref pWANCommonActionTotalByteRecieved);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
          {
            pWANCommonGetTotalb.m_uiNewTotalBytesReceived = pWANCommonActionTotalByteRecieved.NewTotalBytesreceived;

            pActionResult = m_pWANPPPConnection.GetStatusInfo(ref pIn);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult && null != pIn)
            {
              pWANCommonGetTotalb.m_uiWANUpTime = pIn.NewUpTime;
            }
          }
        }

        pWANCommonGetTotalb.m_ulTR64Errorcode = pActionResult.ulTR64Errorcode;
        pWANCommonGetTotalb.m_strTR64Errordescription = pActionResult.strTR64Errordescription;
        pWANCommonGetTotalb.m_strServiceMethod = pActionResult.strServiceMethod;
        pWANCommonGetTotalb.m_eResult = (E_ACTIONRESULT)pActionResult.eResult;
      }
      m_RtrManagment.SignalTRtrAgentWANCommonGetTotalBytesEventHandler(this, new TRtrAgentWANCommonGetTotalBytesEventArgs(pWANCommonGetTotalb, Refer, mac));
      return pWANCommonGetTotalb;
    }

    public TGetEnableEasySupportStateResult StartGetEnableEasySupportState(MacAddress mac, int Refer)
    {
      TGetEnableEasySupportStateResult pGetEnableEasySupportStateResult = new TGetEnableEasySupportStateResult();
      CTOTR64ActionResult pActionResult;

      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "GetEnableEasySupport"); // no https for GetEnableEasySupport
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult){
        GetEnableEasySupportResponse pGetEnableEasySupport = null;
        pActionResult = m_pManagementServer.GetEnableEasySupport(ref pGetEnableEasySupport);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          pGetEnableEasySupportStateResult.m_bEasySupportState = pGetEnableEasySupport.NewEasySupportState;
        }

        pGetEnableEasySupportStateResult.m_ulTR64Errorcode = pActionResult.ulTR64Errorcode;
        pGetEnableEasySupportStateResult.m_strTR64Errordescription = pActionResult.strTR64Errordescription;
        pGetEnableEasySupportStateResult.m_strServiceMethod = pActionResult.strServiceMethod;
        pGetEnableEasySupportStateResult.m_eResult = (E_ACTIONRESULT)pActionResult.eResult;
      }

      m_RtrManagment.SignalTRtrAgentGetEasySupportStateEventHandler(this, new TRtrAgentGetEasySupportStateEventArgs(pGetEnableEasySupportStateResult, Refer, mac));
      return pGetEnableEasySupportStateResult;
    }

    public TGetHostEntryList GetHostEntries(MacAddress mac, int Refer)
    {
      HostEntry pSingleHostEntry;
      GetGenericHostEntryResponse pGenericHostEntry;
      CTOTR64ActionResult pActionResult;

      int i = 0;

      TGetHostEntryList ptHostEntryList = new TGetHostEntryList();

      // no error hanfling, because GetHostEntries is called in multiple places
      pActionResult = PrepareCall(mac, Refer, SecureMode.NO_HTTPS_NEEDED, "GetHostEntries"); // no https for GetHostEntries
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) {

        GetHostNumberOfEntriesResponse pHostNumber;
        pHostNumber = null;
        pActionResult = m_pHosts.GetHostNumberOfEntries(ref pHostNumber);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) {

          pGenericHostEntry = null;
          pSingleHostEntry = null;
          do
          { 
            pActionResult = m_pHosts.GetGenericHostEntry((uint)i, ref pGenericHostEntry);

            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) {
              pSingleHostEntry = new HostEntry();
              pSingleHostEntry.Active = pGenericHostEntry.NewActive;

              if (pGenericHostEntry.NewAddressSource.Equals("DHCP"))
                pSingleHostEntry.AddressSource = E_HOSTS_ADDRESS_SOURCE.DHCP;
              else if (pGenericHostEntry.NewAddressSource.Equals("Static"))
                pSingleHostEntry.AddressSource = E_HOSTS_ADDRESS_SOURCE.STATIC;
              else if (pGenericHostEntry.NewAddressSource.Equals("AutoIP"))
                pSingleHostEntry.AddressSource = E_HOSTS_ADDRESS_SOURCE.AUTOIP;
              else
                pSingleHostEntry.AddressSource = E_HOSTS_ADDRESS_SOURCE.UNKNOWN;

              if (pGenericHostEntry.NewInterfaceType.Equals("Ethernet"))
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.ETHERNET;
              else if (pGenericHostEntry.NewInterfaceType.Equals("USB"))
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.USB;
              else if (pGenericHostEntry.NewInterfaceType.Equals("802.11"))
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.WLAN;
              else if (pGenericHostEntry.NewInterfaceType.Equals("HomePNA"))
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.HOMEPNA;
              else if (pGenericHostEntry.NewInterfaceType.Equals("HomePlug"))
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.HOMEPLUG;
              else if (pGenericHostEntry.NewInterfaceType.Equals("Other"))
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.OTHER;
              else
                pSingleHostEntry.InterfaceType = E_HOSTS_INTERFACE_TYP.UNKNOWN;

              pSingleHostEntry.HostName = pGenericHostEntry.NewHostName;
              pSingleHostEntry.IPAddress = pGenericHostEntry.NewIPAddress;
              pSingleHostEntry.LeaseTimeRemaining = pGenericHostEntry.NewLeaseTimeRemaining;
              pSingleHostEntry.MACAddress = pGenericHostEntry.NewMACAddress;

              ptHostEntryList.m_HostEntryList.Add(pSingleHostEntry);
            }
            else
            {
              Ouput.WriteLine(string.Format("TRtrA: GetGenericHostEntry Hosts.GetGenericHostEntry ret not OK"));
            }
            Ouput.WriteLine(string.Format("TRtrA: GetHostEntries Hosts.GetGenericHostEntry i:" + i));
            ++i;

            m_RtrManagment.SignalTRtrAgentSingleHostEntryEventHandler(this, new TRtrAgentSingleHostEntryEventArgs(pSingleHostEntry, Refer, mac));     

          } while((CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) && pHostNumber.NewHostNumberOfEntries > i);
        }
      }
      m_RtrManagment.SignalTRtrAgentGetHostEntriesCompletedEventHandler(this, new TRtrAgentGetHostEntriesCompletedEventArgs(ptHostEntryList, Refer, mac));     
      Ouput.WriteLine(string.Format("TRtrA: <<GetHostEntries Hosts.GetGenericHostEntry i:" + i));
      return ptHostEntryList;
    }

    public CTOTR64ActionResult DoSetEasySupportState(MacAddress mac, int Refer, TSetEasySupportState pSetEasySupportState) {
      CTOTR64ActionResult pActionResult;
      pActionResult = PrepareCall(mac, Refer, SecureMode.HTTPS_NEEDED, "DoSetEasySupportState");
      if (null != pActionResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult) {
        pActionResult = m_pManagementServer.SetEnableEasySupport(pSetEasySupportState.m_bEasySupportState);
      }
      m_RtrManagment.SignalTRtrAgentSetEasySupportStateEventHandler(this, new TRtrAgentDoXXXEventArgs(pActionResult, Refer, mac, "DoSetEasySupportState", true));
      return pActionResult;
    }

#region private methods
    /*
     * private Methods
     */
    private TDetectResult GetDetectRouterInfos([MarshalAs(UnmanagedType.U1)] bool isDetectionRequest)
    {
      GetInfoResponse pDeviceInfo = null;
      uint i;
      /* variable for this call ----- */
      CTOTR64ActionResult pActionResult;
      /* ---- */
      TDetectResult pRouterInfos = new TDetectResult();
      pRouterInfos.m_bLastDetectSuccessfull = false;

      pActionResult = m_pDeviceInfo.GetInfo(ref pDeviceInfo);
      switch (pActionResult.eResult)
      {
        case CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK:
        {
          pRouterInfos.m_eResult = E_ACTIONRESULT.OK;
          Ouput.WriteLine(string.Format("TRtrA: GetDetectRouterInfos ModelName: " + pDeviceInfo.NewModelName + " Firmware(SoftwareVersion): " + pDeviceInfo.NewSoftwareVersion));
          pRouterInfos.m_strFirmware = pDeviceInfo.NewSoftwareVersion;
          // iterate to look for the same string
          i = 0;
          if (pDeviceInfo.NewModelName != m_RtrManagment.m_TRtrAgent.m_TR64ModelNameList[0].m_strModelName) 
          {
            TR64ModelNameListEntry[] pModelEntry = m_RtrManagment.m_TRtrAgent.m_TR64ModelNameList;
            do
            {
              // stop at the UNKNOWN entry that ends the list
              if(MTOCFG_ROUTERTYP.UNKNOWN == pModelEntry[i].m_eRouterTyp) {
                break;
              }
              ++i;
            } while (pDeviceInfo.NewModelName != pModelEntry[i].m_strModelName);
          }
          pRouterInfos.m_eRouterType = m_RtrManagment.m_TRtrAgent.m_TR64ModelNameList[i].m_eRouterTyp;
          pRouterInfos.m_strModelName = pDeviceInfo.NewModelName;
          pRouterInfos.m_strSerialNumber = pDeviceInfo.NewSerialNumber;
          pRouterInfos.m_strProvisioningCode = pDeviceInfo.NewProvisioningCode;
          pRouterInfos.m_UpTime = (int)pDeviceInfo.NewUpTime;

          pRouterInfos.m_bIsTR064 = true;
          pRouterInfos.m_bLastDetectSuccessfull = true;
          pRouterInfos.m_bWanIPDetectable = true;
          {
            CX_WANDeviceConfig pWANDeviceConfig = m_pX_WANDeviceConfig;
            if (null != pWANDeviceConfig)
            {
              GetWANAccessModeResponse pWANAccessMode = null;
              pActionResult = pWANDeviceConfig.GetWANAccessMode(ref pWANAccessMode);
              if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
              {
                pRouterInfos.m_strWANAccessMode = pWANAccessMode.NewWANAccessMode;
              }
            }
          }
          if ( (null != m_pX_WANDeviceConfig && pRouterInfos.m_strWANAccessMode.Equals("DSL")) //WAN access mode DSL is returned
            || (null == m_pX_WANDeviceConfig)) //no Fernsprechprofil
          {
            GetCommonLinkPropertiesResponse pCommonLinkProperties = null;
            pActionResult = m_WANCommonInterface.GetCommonLinkProperties(ref pCommonLinkProperties);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
            {
              pRouterInfos.m_strWANAccessMode = pCommonLinkProperties.NewWANAccessType;
            }
          }
          if (true == isDetectionRequest)
          {
            TStatusResult rStateInfos = GetRtrStateInfos(false, pRouterInfos.m_eRouterType);
            pRouterInfos.m_bIsWANConnected = rStateInfos.m_bIsWANConnected;
            pRouterInfos.m_lDownstreamBitRate = rStateInfos.m_lDownstreamBitRate;
            pRouterInfos.m_lUpstreamBitRate = rStateInfos.m_lUpstreamBitRate;
            pRouterInfos.m_strWANIpAddr = rStateInfos.m_strWANIpAddr;
            pRouterInfos.m_WANUpTime = rStateInfos.m_WANUpTime;
            pRouterInfos.m_ConnectionStatus = rStateInfos.m_ConnectionStatus;
            pRouterInfos.m_strLastConnectionError = rStateInfos.m_strLastConnectionError;
            pRouterInfos.m_strLastAthErrorInfo = rStateInfos.m_strLastAthErrorInfo;

            pRouterInfos.m_uiNewTotalBytesSent = rStateInfos.m_uiNewTotalBytesSent;
            pRouterInfos.m_uiNewTotalBytesReceived = rStateInfos.m_uiNewTotalBytesReceived;

            if (false == rStateInfos.m_strWANAccessMode.Equals(string.Empty))
            {
              pRouterInfos.m_strWANAccessMode = rStateInfos.m_strWANAccessMode;
            }

            if (E_ACTIONRESULT.OK != pRouterInfos.m_eResult)
            {
              pRouterInfos.m_eResult = rStateInfos.m_eResult;
              pRouterInfos.m_strServiceMethod = rStateInfos.m_strServiceMethod;
              pRouterInfos.m_strTR64Errordescription = rStateInfos.m_strTR64Errordescription;
              pRouterInfos.m_ulTR64Errorcode = rStateInfos.m_ulTR64Errorcode;
            }
          }        
          break;
        }

        default:
        {
#if DEBUG
          Ouput.WriteLine(string.Format("TRtrA: GetDetectRouterInfos DeviceInfo->GetInfo failed: with " + pActionResult.eResult.ToString()));
          Ouput.WriteLine(string.Format("TRtrA: GetDetectRouterInfos DeviceInfo->GetInfo: TR64Errordescription " + pActionResult.strTR64Errordescription));
          Ouput.WriteLine(string.Format("TRtrA: GetDetectRouterInfos DeviceInfo->GetInfo: ServiceMethod " + pActionResult.strServiceMethod));
#endif
          pRouterInfos.m_bLastDetectSuccessfull = false;
          pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionResult.eResult;
          pRouterInfos.m_strServiceMethod = pActionResult.strServiceMethod;
          pRouterInfos.m_strTR64Errordescription = pActionResult.strTR64Errordescription;
          pRouterInfos.m_ulTR64Errorcode = pActionResult.ulTR64Errorcode;
          break;
        }
      }
      return pRouterInfos;
    }

    private TStatusResult GetRtrStateInfos([MarshalAs(UnmanagedType.U1)] bool isStateRequest, MTOCFG_ROUTERTYP m_eRouterType)
    {
      TStatusResult pRouterInfos = new TStatusResult();
      FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CStatusInfo pStatusInfo = null;
      FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CStatusInfoEx pStatusInfo_Ex = null;
      CTOTR64ActionResult pActionResult;
      CTOTR64ActionResult pActionResultExternal;
      CTOTR64ActionResult pActionResultWAN = null;
      CTOTR64ActionResult pActionResultDsl = null;
      CTOTR64ActionResult pActionGetStatusInfo = null;
      CTOTR64ActionResult pActionGetStatusInfoEx;
      GetExternalIPAddressResponse pExternalAddress = null;
      /* Values for DSL downstream, upsteam rate */
      FENLENOR.WANDevice.WANDSLInterfaceConfig.CInfo pDslInfo = null;
      pRouterInfos.m_bLastStatusSuccessfull = false;

      switch(m_eRouterType)
      {
        //VOIP_DSL_1_1
        case MTOCFG_ROUTERTYP.UNKNOWN:
        case MTOCFG_ROUTERTYP.TR64_W921_V:
        case MTOCFG_ROUTERTYP.SPW900_V:
        //VOIP_DSL_1_45
        case MTOCFG_ROUTERTYP.TR64_W723_VTA:
        //VOIP_DSL_1_45_SwVersionBased (WanAccessMode returns always NoLink / use SwVersion to distinguish devices) old  FW
        case MTOCFG_ROUTERTYP.TR64_W723_VTB:

        //VOIP_DSL_1_24
        case MTOCFG_ROUTERTYP.TR64_W722_VTA:
        //VOIP_DSL_1_24_SwVersionBased (WanAccessMode returns always NoLink / use SwVersion to distinguish devices) old  FW
        case MTOCFG_ROUTERTYP.TR64_W722_VTB:

        //VOIP_DSL_1_45_SwVersionBased (WanAccessMode returns always NoLink / use SwVersion to distinguish devices) old  FW
        case MTOCFG_ROUTERTYP.TR64_W504_VTA:
        
        //VOIP_DSL_1_45_SwVersionBased (WanAccessMode returns always NoLink / use SwVersion to distinguish devices) old  FW
        case MTOCFG_ROUTERTYP.TR64_W504_VTB:
        {
          {
            CX_WANDeviceConfig pWANDeviceConfig = m_pX_WANDeviceConfig;

            if (null != pWANDeviceConfig)
            {
              GetWANAccessModeResponse pWANAccessMode = null;
              pActionResultWAN = pWANDeviceConfig.GetWANAccessMode(ref pWANAccessMode);
              if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResultWAN.eResult)
              {
                pRouterInfos.m_strWANAccessMode = pWANAccessMode.NewWANAccessMode;

              }
            }
          }
        }
        break;
      }

      switch (m_eRouterType)
      {
        //VOIP_DSL_1_45
        case MTOCFG_ROUTERTYP.UNKNOWN:
        case MTOCFG_ROUTERTYP.TR64_W921_V:
        case MTOCFG_ROUTERTYP.TR64_W700_V:
        case MTOCFG_ROUTERTYP.TR64_W701_V:
        {
          if( (null != m_pX_WANDeviceConfig && pRouterInfos.m_strWANAccessMode.Equals("DSL")) //WAN access mode DSL is returned
            || (null == m_pX_WANDeviceConfig) //no Fernsprechprofil
            || (null!= pActionResultWAN && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pActionResultWAN.eResult) //no Fernsprechprofil
          )
          {
            GetCommonLinkPropertiesResponse pCommonLinkProperties = null;
            CTOTR64ActionResult pActionGetCommonLinkProperties = m_WANCommonInterface.GetCommonLinkProperties(ref pCommonLinkProperties);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionGetCommonLinkProperties.eResult)
            {
              pRouterInfos.m_strWANAccessMode = pCommonLinkProperties.NewWANAccessType;
              pRouterInfos.m_strPhysicalLinkStatus = pCommonLinkProperties.NewPhysicalLinkStatus;
            }
          }
        }
        break;
      }

      FENLENOR.WANDevice.WANCommonInterfaceConfig.GetTotalBytesSentResponse pTotalBytesSent = null;
      FENLENOR.WANDevice.WANCommonInterfaceConfig.GetTotalBytesReceivedResponse pTotalBytesReceived = null;
      pActionResult = m_WANCommonInterface.GetTotalBytesSent(ref pTotalBytesSent);
      if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
      {
        pRouterInfos.m_uiNewTotalBytesSent = pTotalBytesSent.NewTotalBytesSent;
        pActionResult = m_WANCommonInterface.GetTotalBytesReceived(ref pTotalBytesReceived);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
        {
          pRouterInfos.m_uiNewTotalBytesReceived = pTotalBytesReceived.NewTotalBytesreceived;

          if (true == m_Spec_greater1_3)
          {
            pActionGetStatusInfoEx = m_pWANPPPConnection.GetStatusInfoEx(ref pStatusInfo_Ex);
            if (E_ACTIONRESULT_EX_NOT_SUPPORTED == pActionGetStatusInfoEx.eResult)
            {
              m_Spec_greater1_3 = false;
            }
            else if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionGetStatusInfoEx.eResult)
            {
              pStatusInfo = new FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CStatusInfo();
              pStatusInfo.NewConnectionStatus = pStatusInfo_Ex.NewConnectionStatus;
              pStatusInfo.NewLastConnectionError = pStatusInfo_Ex.NewLastConnectionError;
              pStatusInfo.NewUpTime = pStatusInfo_Ex.NewUpTime;
              pRouterInfos.m_strLastAthErrorInfo = pStatusInfo_Ex.NewLastAuthErrorInfo;
              pActionGetStatusInfo = pActionGetStatusInfoEx;
            }
            else
            {
              Ouput.WriteLine(string.Format("************************************************************************"));
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfoEx WANPPPConnection->GetStatusInfoEx failed: with " + pActionGetStatusInfoEx.eResult.ToString()));
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfoEx WANPPPConnection->GetStatusInfoEx failed unknown: with " + pActionGetStatusInfoEx.eResult.ToString()));
              Ouput.WriteLine(string.Format("Exception in RTRAgent"));
              Ouput.WriteLine(string.Format("************************************************************************"));
              m_Spec_greater1_3 = false;
              pActionGetStatusInfo = pActionGetStatusInfoEx;
            }
          }
          if (false == m_Spec_greater1_3 || null == pStatusInfo)
          {
            pActionGetStatusInfo = m_pWANPPPConnection.GetStatusInfo(ref pStatusInfo);
          }

          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionGetStatusInfo.eResult)
          {
            Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos: Router responding. Continuing call."));
            if (false == m_Spec_greater1_3)
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos GetStatusInfo OK"));
            }
            else
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos GetStatusInfoEx OK"));
            }
            pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionGetStatusInfo.eResult;
            pRouterInfos.m_bLastStatusSuccessfull = true;
            if (null != pStatusInfo)
            {
              if (false == m_Spec_greater1_3)
              {
                Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos ConnectionStatus: " + pStatusInfo.NewConnectionStatus));
              }
              else
              {
                Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos ConnectionStatusEx: " + pStatusInfo.NewConnectionStatus));
              }
            }

            if (pStatusInfo.NewConnectionStatus == "Connected")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.CONNECTED;
              pRouterInfos.m_bIsWANConnected = true;
              pRouterInfos.m_bLastStatusSuccessfull = false;
            }
            else if (pStatusInfo.NewConnectionStatus == "Unconfigured")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.UNCONFIGURED;
              pRouterInfos.m_bIsWANConnected = false;
            }
            else if (pStatusInfo.NewConnectionStatus == "Authenticating")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.AUTHENTICATING;
              pRouterInfos.m_bIsWANConnected = false;
            }
            else if (pStatusInfo.NewConnectionStatus == "Connecting")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.CONNECTING;
              pRouterInfos.m_bIsWANConnected = false;
            }
            else if (pStatusInfo.NewConnectionStatus == "PendingDisconnect")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.PENDING_DISCONNECTED;
              pRouterInfos.m_bIsWANConnected = false;
            }
            else if (pStatusInfo.NewConnectionStatus == "Disconnected")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.DISCONNECTED;
              pRouterInfos.m_bIsWANConnected = false;
            }
            else if (pStatusInfo.NewConnectionStatus == "Disconnecting")
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.DISCONNECTING;
            }
            else
            {
              pRouterInfos.m_ConnectionStatus = E_CONNECTION_STATUS.UNKNOWN;
              pRouterInfos.m_bIsWANConnected = false;
            }
            pRouterInfos.m_WANUpTime = (int)pStatusInfo.NewUpTime;
            pRouterInfos.m_strLastConnectionError = pStatusInfo.NewLastConnectionError;

            pActionResultExternal = m_pWANPPPConnection.GetExternalIPAddress(ref pExternalAddress);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResultExternal.eResult)
            {
              if (null != pExternalAddress)
              {
                Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos ExternalIPAddress OK: " + pExternalAddress.NewExternalIPAddress));
              }
              else
              {
                Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos GetExternalIPAddress OK but no pExternalIP"));
              }
            }
            else if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionGetStatusInfo.eResult)
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos WANPPPConnection->GetExternalIPAddress failed: with " + pActionResultExternal.eResult.ToString()));
              pRouterInfos.m_bLastStatusSuccessfull = false;
              pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionResultExternal.eResult;
              pRouterInfos.m_strServiceMethod = pActionResultExternal.strServiceMethod;
              pRouterInfos.m_strTR64Errordescription = pActionResultExternal.strTR64Errordescription;
              pRouterInfos.m_ulTR64Errorcode = pActionResultExternal.ulTR64Errorcode;
              return pRouterInfos;
            }

            pActionResultDsl = m_pCWANDSLInterfaceConfig.GetInfo(ref pDslInfo);
            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResultDsl.eResult)
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos GetInfo OK: "));
              if(null != pDslInfo)
              {
                Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos DownstreamCurrRate: " + pDslInfo.NewDownstreamCurrRate + " UpstreamCurrRate: " + pDslInfo.NewUpstreamCurrRate + " Status: " + pDslInfo.NewStatus));
              }
            }
            else if(CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionGetStatusInfo.eResult && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResultExternal.eResult)
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos WANPPPConnection->GetExternalIPAddress failed: with " + pActionResultDsl.eResult.ToString()));
              pRouterInfos.m_bLastStatusSuccessfull = false;
              pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionResultDsl.eResult;
              pRouterInfos.m_strServiceMethod = pActionResultDsl.strServiceMethod;
              pRouterInfos.m_strTR64Errordescription = pActionResultDsl.strTR64Errordescription;
              pRouterInfos.m_ulTR64Errorcode = pActionResultDsl.ulTR64Errorcode;
              return pRouterInfos;
            }

            if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResultExternal.eResult)
            {
              pRouterInfos.m_bLastStatusSuccessfull = true;
              pRouterInfos.m_bWanIPDetectable = true;

              if (null != pDslInfo && CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResultDsl.eResult)
              {
                uint ul = pDslInfo.NewUpstreamCurrRate;
                if (ul > 100000)
                {
                  pRouterInfos.m_lDownstreamBitRate = (int)(pDslInfo.NewDownstreamCurrRate / 1000);
                  pRouterInfos.m_lUpstreamBitRate = (int)(ul / 1000);
                }
                else
                {
                  pRouterInfos.m_lDownstreamBitRate = (int)pDslInfo.NewDownstreamCurrRate;
                  pRouterInfos.m_lUpstreamBitRate = (int)ul;
                }
              }

              if (null != pExternalAddress)
              {
                pRouterInfos.m_strWANIpAddr = pExternalAddress.NewExternalIPAddress;
              }
            }
          }
          else
          {
            if (false == m_Spec_greater1_3)
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos WANPPPConnection->GetStatusInfo failed: with " + pActionGetStatusInfo.eResult.ToString()));
            }
            else
            {
              Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos WANPPPConnection->GetStatusInfoEx failed: with " + pActionGetStatusInfo.eResult.ToString()));
            }
            pRouterInfos.m_bLastStatusSuccessfull = false;
            pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionGetStatusInfo.eResult;
            pRouterInfos.m_strServiceMethod = pActionGetStatusInfo.strServiceMethod;
            pRouterInfos.m_strTR64Errordescription = pActionGetStatusInfo.strTR64Errordescription;
            pRouterInfos.m_ulTR64Errorcode = pActionGetStatusInfo.ulTR64Errorcode;
          }
        }
        else
        {
          Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos WANPPPConnection->GetExternalIPAddress failed: with " + pActionResult.eResult.ToString()));
          pRouterInfos.m_bLastStatusSuccessfull = false;
          pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionResult.eResult;
          pRouterInfos.m_strServiceMethod = pActionResult.strServiceMethod;
          pRouterInfos.m_strTR64Errordescription = pActionResult.strTR64Errordescription;
          pRouterInfos.m_ulTR64Errorcode = pActionResult.ulTR64Errorcode;
        }
      }
      else
      {
        Ouput.WriteLine(string.Format("TRtrA: GetRtrStateInfos WANPPPConnection->GetExternalIPAddress failed: with " + pActionResult.eResult.ToString()));
        pRouterInfos.m_bLastStatusSuccessfull = false;
        pRouterInfos.m_eResult = (E_ACTIONRESULT)pActionResult.eResult;
        pRouterInfos.m_strServiceMethod = pActionResult.strServiceMethod;
        pRouterInfos.m_strTR64Errordescription = pActionResult.strTR64Errordescription;
        pRouterInfos.m_ulTR64Errorcode = pActionResult.ulTR64Errorcode;
      }
      return pRouterInfos;
    }

#endregion

    /* transfer string methods */
    private string ConvertBeaconEnum2String(E_WLAN_BEACON_TYPE BeaconTypeEnum)
    {
      string sBeaconType = null;
      switch (BeaconTypeEnum)
      {
        case E_WLAN_BEACON_TYPE.NONE: 
          sBeaconType = "None";
          break;
        case E_WLAN_BEACON_TYPE.BASIC:
          sBeaconType = "Basic";
          break;
        case E_WLAN_BEACON_TYPE.WPA:
          sBeaconType = "WPA";
          break;
        case E_WLAN_BEACON_TYPE.WPA2_11i:
          sBeaconType = "11i";
          break;
        case E_WLAN_BEACON_TYPE.WPAand11i:
          sBeaconType = "WPAand11i";
          break;
      }
      return sBeaconType;
    }

    private CTOTR64ActionResult PrepareCall(MacAddress mac, int Refer, SecureMode secureCall, string label)
    {
      CTOTR64ActionResult pPrepareCallCallResult = null;

      System.Diagnostics.Debug.Assert(true == ((null != _RouterMAC) ? (_RouterMAC.Equals(mac)) : (null == mac)), "Error, mac address mismatch. Wrong instance of RtrAgentTr64.");

      if (true != PrepareConfiguration(mac, Refer))
      {
        Ouput.WriteLine(string.Format("TRtrA: {0}: Prepare failed. No Router found!", label));
      }
      else
      {
        m_pCRouterProxy.Set_Break_Handle(m_breakEvent);
        if (SecureMode.HTTPS_NEEDED == secureCall)
        {
          pPrepareCallCallResult = HTTPSandAuthentication(Refer);
        }
        else
        {
          pPrepareCallCallResult = AuthenticationButNoHTTPS(Refer);
        }
      }
      return pPrepareCallCallResult;
    }

    private CTOTR64ActionResult AuthenticationButNoHTTPS(int Refer)
    {
      CTOTR64ActionResult pActionResult = null;

      if (true == m_bIsInit)
      {
        RtrCredentials userdata;
        if (null != _RouterMAC && RtrCredentialStorage.Instance().TryGetValue(_RouterMAC, out userdata))
          m_pCRouterProxy.SetAuthenticationOptions(true, userdata.User, userdata.Password);
        else
          m_pCRouterProxy.SetAuthenticationOptions(false, null, "");
          
        {
          pActionResult = new CTOTR64ActionResult();
          pActionResult.eResult = FENLENOR.CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK;
        }
      }
      return pActionResult;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool PrepareConfiguration(MacAddress mac, int Refer)
    {
      bool bRetVal = true;

      if (false == m_bIsInit)
      {
        bRetVal = false;
        Ouput.WriteLine( string.Format("TRtrA: PrepareConfiguration but not INIT -> ERROR ") );
      }

      return bRetVal;
    }

    private CTOTR64ActionResult HTTPSandAuthentication(int Refer)
    {
      CTOTR64ActionResult pActionResult = null;

      if (true == m_bIsInit)
      {
        RtrCredentials userdata;
        if (null != _RouterMAC && RtrCredentialStorage.Instance().TryGetValue(_RouterMAC, out userdata))
          m_pCRouterProxy.SetAuthenticationOptions(true, userdata.User, userdata.Password);
        else
          m_pCRouterProxy.SetAuthenticationOptions(false, null, "");

        {
          GetSecurityPortResponse pGetSecurityPortResponse = null;

          pActionResult = m_pDeviceInfo.GetSecurityPort(ref pGetSecurityPortResponse);
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pActionResult.eResult)
          {
            Ouput.WriteLine(string.Format("TRtrA: HTTPSandAuthentication GetSecurityPort: OK"));
            m_pCRouterProxy.SetSecurityOptions(true, pGetSecurityPortResponse.NewSecurityPort);
          }
          else
          {
            Ouput.WriteLine(string.Format("TRtrA: HTTPSandAuthentication GetSecurityPort: failed."));
          }
        }
      }
      return pActionResult;
    }

    private CTOTR64ActionResult StartTransaction(MacAddress mac, int Refer)
    {
      CTOTR64ActionResult pCTOTR64ActionResult;

      // Get UUID
      X_GenerateUUIDResponse pGenerateUUIDResponse = null;

      pCTOTR64ActionResult = m_pDeviceConfig.X_GenerateUUID(ref pGenerateUUIDResponse);
      if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pCTOTR64ActionResult.eResult)
      {

        m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "GeneratedUUID", false));
        Ouput.WriteLine(string.Format("TRtrA: StartTransaction X_GenerateUUID: OK"));

        // DEVICE CONFIG, Start Transaction (Ready for Config)
        pCTOTR64ActionResult = m_pDeviceConfig.ConfigurationStarted(pGenerateUUIDResponse.NewUUID);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK == pCTOTR64ActionResult.eResult)
        {
          m_bIsStartEndConfig = true;
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "ConfigurationStarted", false));
          Ouput.WriteLine(string.Format("TRtrA: StartTransaction ConfigurationStarted: OK"));
        }
        else
        {
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "ConfigurationStarted", false));
          Ouput.WriteLine(string.Format("TRtrA: StartTransaction ConfigurationStarted: failed. No following action."));
          Ouput.WriteLine(string.Format("TRtrA: ERROR {0}, {1}, {2}",
              pCTOTR64ActionResult.eResult,
              pCTOTR64ActionResult.strSOAPFaultcode,
              pCTOTR64ActionResult.strSOAPFaultstring));
        }
      }
      else
      {
        m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "ConfigurationStarted", false));
        Ouput.WriteLine(string.Format("TRtrA: StartTransaction X_GenerateUUID: failed: No following action"));
        // ERROR report
        Ouput.WriteLine(string.Format("TRtrA: ERROR {0}, {1}, {2}",
            pCTOTR64ActionResult.eResult,
            pCTOTR64ActionResult.strSOAPFaultcode,
            pCTOTR64ActionResult.strSOAPFaultstring));
      }
      return pCTOTR64ActionResult;
    }

    private CTOTR64ActionResult SetWLANConfig(MacAddress mac, int Refer, TWLANTransferConfigData pWLANConfigSet)
    {
      CTOTR64ActionResult pCTOTR64ActionResult = null;

      if ((pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_ENABLE) != 0)
      {
        pCTOTR64ActionResult = m_pWlanConfig.SetEnable(pWLANConfigSet.m_Enable);
        if (null != pCTOTR64ActionResult)
        {
          if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pCTOTR64ActionResult.eResult)
          {
            m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetEnable", true));

            Ouput.WriteLine(string.Format("TRtrA: SetWLANConfig SetEnable: ERROR {0}, {1}, {2}",
              pCTOTR64ActionResult.eResult,
              pCTOTR64ActionResult.strSOAPFaultcode,
              pCTOTR64ActionResult.strSOAPFaultstring));
            return pCTOTR64ActionResult;
          }
          else
          {
            if (true == m_bIsStartEndConfig)
            {
              m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetEnable", false));
            }
            else
            {
              m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetEnable", true));
            }
            Ouput.WriteLine(string.Format("TRtrA: SetWLANConfig SetEnable: OK"));
          }
        }
      }
     
      if ((pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_BEACONADVERTISEMENT) != 0)
      {
        pCTOTR64ActionResult = m_pWlanConfig.SetBeaconAdvertisement(pWLANConfigSet.m_BeaconAdvertisement);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pCTOTR64ActionResult.eResult)
        {
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetBeaconAdvertisement", true));

          Ouput.WriteLine(string.Format("TRtrA: SetWLANConfig ERROR SetBeaconAdvertisement: ERROR {0}, {1}, {2}",
            pCTOTR64ActionResult.eResult,
            pCTOTR64ActionResult.strSOAPFaultcode,
            pCTOTR64ActionResult.strSOAPFaultstring));
          return pCTOTR64ActionResult;
        }
        else
        {
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetBeaconAdvertisement", false));
          Ouput.WriteLine(string.Format("TRtrA: SetWLANConfig SetBeaconAdvertisement: OK"));
        }
      }

      if( (pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_SSID) != 0)
      {
        pCTOTR64ActionResult = m_pWlanConfig.SetSSID(pWLANConfigSet.m_SSID);
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pCTOTR64ActionResult.eResult)
        {
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetSSID", true));

          Ouput.WriteLine(string.Format("TRtrA: SetWLANConfig SetSSID: ERROR {0}, {1}, {2}",
            pCTOTR64ActionResult.eResult,
            pCTOTR64ActionResult.strSOAPFaultcode,
            pCTOTR64ActionResult.strSOAPFaultstring));
        }
        else
        {
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetSSID", false));
          Ouput.WriteLine(string.Format("TRtrA: SetWLANConfig SetSSID: OK"));
        }
      }
      return pCTOTR64ActionResult;
    }

    private CTOTR64ActionResult SetWLANSecurity(MacAddress mac, int Refer, TWLANTransferConfigData pWLANConfigSet)
    {
      string pszKey0 = "", pszKey1 = "", pszKey2 = "", pszKey3 = "", pszKeyPasshrase = "";
      CTOTR64ActionResult pCTOTR64ActionResult = null;

      if ((pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_BEACONTYPE) != 0)
      {
        string sConfiguredBeaconType = ConvertBeaconEnum2String(pWLANConfigSet.m_BeaconType);

        pCTOTR64ActionResult = m_pWlanConfig.SetBeaconType(sConfiguredBeaconType);
          
        if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pCTOTR64ActionResult.eResult)
        {
          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetBeaconType", true));

          Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity ERROR SetBeaconType: not OK"));
          Ouput.WriteLine(string.Format("TRtrA: ERROR {0}, {1}, {2}",
              pCTOTR64ActionResult.eResult,
              pCTOTR64ActionResult.strSOAPFaultcode,
              pCTOTR64ActionResult.strSOAPFaultstring));
        }
        else
        {
          E_WLAN_BEACON_TYPE BeaconTypeEnum = pWLANConfigSet.m_BeaconType;

          m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetBeaconType", false));
          Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity SetBeaconType: OK"));

          if (E_WLAN_BEACON_TYPE.NONE == BeaconTypeEnum)
          {
            Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity SetSecurityKeys not called: NO Encryption no Key"));
          }

          if ((pWLANConfigSet.m_RTR_CONFIG_ACTIONS & E_TRT_CONFIG_ACTIONS.SET_SECURITYKEYS) != 0)
          {
            switch (BeaconTypeEnum)
            {
              case E_WLAN_BEACON_TYPE.BASIC:
                pszKeyPasshrase = "";
                pCTOTR64ActionResult = m_pWlanConfig.SetSecurityKeys(pWLANConfigSet.m_EncryptionKey.ToString(), pszKey0, pszKey1, pszKey2, pszKey3, pszKeyPasshrase);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pCTOTR64ActionResult.eResult)
                {
                  m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetSecurityKeys", true));

                  Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity ERROR SetSecurityKeys: not OK"));
                  Ouput.WriteLine(string.Format("TRtrA: ERROR {0}, {1}, {2}",
                    pCTOTR64ActionResult.eResult,
                    pCTOTR64ActionResult.strSOAPFaultcode,
                    pCTOTR64ActionResult.strSOAPFaultstring));
                }
                else
                {
                  m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetSecurityKeys", false));
                  Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity SetSecurityKeys: OK"));
                }
                break;
              case E_WLAN_BEACON_TYPE.WPAand11i:
              case E_WLAN_BEACON_TYPE.WPA:
              case E_WLAN_BEACON_TYPE.WPA2_11i:
                pszKey0 = "";
                pCTOTR64ActionResult = m_pWlanConfig.SetSecurityKeys(pszKey0, pszKey0, pszKey0, pszKey0, pszKey0, pWLANConfigSet.m_EncryptionKey);
                if (CTOTR64ActionResult.E_ACTIONRESULT.ACTIONRESULT_OK != pCTOTR64ActionResult.eResult)
                {
                  m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetSecurityKeys", true));

                   Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity ERROR SetSecurityKeys: not OK"));
                   Ouput.WriteLine(string.Format("TRtrA: ERROR {0}, {1}, {2}",
                     pCTOTR64ActionResult.eResult,
                     pCTOTR64ActionResult.strSOAPFaultcode,
                     pCTOTR64ActionResult.strSOAPFaultstring));
                }
                else
                {
                  m_RtrManagment.SignalTRtrAgentSetWLANConfigEventHandler(this, new TRtrAgentSetWLANConfigEventArgs(pCTOTR64ActionResult, Refer, mac, "SetSecurityKeys", false));
                  Ouput.WriteLine(string.Format("TRtrA: SetWLANSecurity SetSecurityKeys: OK"));
                }
                break;
            }
          }
        }
      }
      return pCTOTR64ActionResult;
    }

    //set all requiered services and check if their not existing
    [return: MarshalAs(UnmanagedType.U1)]
    private bool assignTR64Variables()
    {
      CDeviceService pDevService;
      int i;

      // all needed services
      ArrayList pServicesArray = m_pCRouterProxy.GetServices();

      m_pDeviceInfo = null;
      m_pDeviceConfig = null;
      m_pWlanConfig = null;
      m_pWANPPPConnection = null;
      m_pCWANDSLInterfaceConfig = null;
      m_WANCommonInterface = null;
      m_pHosts = null;
      m_pManagementServer = null;
      m_pX_WANDeviceConfig = null;
      m_pVoip = null;

      // search for all needed services
      for (i = 0; i < pServicesArray.Count; ++i)
      {
            pDevService = pServicesArray[i] as CDeviceService;
            //IInternetGatewayDeviceDeviceInfo
            if (null == m_pDeviceInfo)
            {
                CDeviceInfo pDeviceInfo1 = pDevService as FENLENOR.InternetGatewayDevice.DeviceInfo.CDeviceInfo;
                m_pDeviceInfo = pDeviceInfo1;
                if (null != pDeviceInfo1) { continue; }
            }
            // IInternetGatewayDeviceLANDeviceWLANConfiguration
            if(null == m_pWlanConfig)
            {
                CWLANConfiguration pWlanConfig1 = pDevService as FENLENOR.LANDevice.WLANConfiguration.CWLANConfiguration;
                m_pWlanConfig = pWlanConfig1;
                if (null != pWlanConfig1) { continue; }
            }
            // IInternetGatewayDeviceWANDeviceWANConnectionDeviceWANPPPConnection
            if (null == m_pWANPPPConnection) {
                CWANPPPConnection pWANPPPConnection1 = pDevService as FENLENOR.WANDevice.WANConnectionDevice.WANPPPConnection.CWANPPPConnection;
                m_pWANPPPConnection = pWANPPPConnection1;
                if (null != pWANPPPConnection1) { continue; }
            }
            // X_VoIP
            if (null == m_pVoip) {
                CX_VoIP pVoip1 = pDevService as FENLENOR.InternetGatewayDevice.X_VoIP.CX_VoIP;
                m_pVoip = pVoip1;
                if (null != pVoip1) { continue; }
            }
            // DeviceConfig
            if (null == m_pDeviceConfig)
            {
                CDeviceConfig pDeviceConfig1 = pDevService as FENLENOR.InternetGatewayDevice.DeviceConfig.CDeviceConfig;
                m_pDeviceConfig = pDeviceConfig1;
                if (null != pDeviceConfig1) { continue; }
            }
            // WANCommonInterfaceConfig
            if (null == m_WANCommonInterface)
            {
                CWANCommonInterfaceConfig m_pWANCommonInterface1 = pDevService as FENLENOR.WANDevice.WANCommonInterfaceConfig.CWANCommonInterfaceConfig;
                m_WANCommonInterface = m_pWANCommonInterface1;
                if (null != m_pWANCommonInterface1) { continue; }
            }
            // ADSL Common services 
            if (null == m_pCWANDSLInterfaceConfig) {
                CWANDSLInterfaceConfig pCWANDSLInterfaceConfig1 = pDevService as FENLENOR.WANDevice.WANDSLInterfaceConfig.CWANDSLInterfaceConfig;
                m_pCWANDSLInterfaceConfig = pCWANDSLInterfaceConfig1;
                if (null != pCWANDSLInterfaceConfig1) { continue; }
            }
            // X_WANDeviceConfig
            if (null == m_pX_WANDeviceConfig) {
                CX_WANDeviceConfig pX_WANDeviceConfig1 = pDevService as FENLENOR.InternetGatewayDevice.X_WANDeviceConfig.CX_WANDeviceConfig;
                m_pX_WANDeviceConfig = pX_WANDeviceConfig1;
                if (null != pX_WANDeviceConfig1) { continue; }
            }
            // IInternetGatewayDeviceLANDeviceHosts
            if (null == m_pHosts)
            {
                CHosts pHostService = pDevService as FENLENOR.LANDevice.Hosts.CHosts;
                m_pHosts = pHostService;
                if (null != pHostService) { continue; }
            }
            // ManagementServer
            if (null == m_pManagementServer)
            {
                m_pManagementServer = pDevService as FENLENOR.InternetGatewayDevice.ManagementServer.CManagementServer;
            }
      }
      if (true == verifyVariables())
      {
        return true;
      }
      return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private bool verifyVariables()
    {
      if(null != m_pDeviceInfo && null != m_pWANPPPConnection && null != m_pCWANDSLInterfaceConfig
        && null != m_pDeviceConfig && null != m_pWlanConfig && null != m_pVoip
        && null != m_WANCommonInterface && null != m_pHosts && null != m_pManagementServer)
      {
        return true;
      }
      return false;
    }

  };

} /* namespace name */
