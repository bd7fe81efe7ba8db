/*
 * Defines the per-device data record and the bitness-specific device wrappers. SSDPDataCnt stores
 * the raw strings it is given together with a TR64DeviceDescr, which TR64DeviceDescrXMLParser
 * builds from the device's XML. TOTR64Device32 and TOTR64Device64 implement ITOTR64Device the same
 * way; they differ only in whether they forward to SSDPx86Api.Module or SSDPx64Api.Module. Init
 * has to come first, because it fills the instance handle that every other call passes on.
 * ProxyOperator extends ThreadingParams with the router agent, WLAN settings, flags and router
 * identity values kept for one MAC address.
 */
using System;


namespace Fendavel.RtrAgent
{
    #region Structures


    #region SSDPDataCnt
    // used to store netdevice data
    internal class SSDPDataCnt
    {
        public String m_pchServices;
        public String m_pchIPwPort;
        public String m_strReceivedMACAddress;   // received mac address
        public String m_strUSN;
        /// <summary>
        /// Null until the five-argument constructor runs. When the XML could not be parsed it can
        /// also be null, or only partly filled.
        /// </summary>
        public TR64DeviceDescr m_devDescr;

        /// <summary>
        /// Leaves every field null, including the descriptor, so no XML is parsed.
        /// </summary>
        public SSDPDataCnt()
        {
            m_pchServices = null;
            m_pchIPwPort = null;
            m_strReceivedMACAddress = null;
            m_strUSN = null;
            m_devDescr = null;
        }

        public SSDPDataCnt(String pchServices, String pchIPwPort, String strReceivedMACAddress, String strUSN,
            String strXMLData)
        {
            TR64DeviceDescr devDescr = null;

            m_pchServices = pchServices;
            m_pchIPwPort = pchIPwPort;
            m_strReceivedMACAddress = strReceivedMACAddress;
            m_strUSN = strUSN;
            // The boolean result is discarded and only the reference is kept. devDescr stays null
            // when the XML is empty, has no "<?xml" declaration, or lacks root/device. It is a
            // partly filled object when only some required elements are missing.
            TR64DeviceDescrXMLParser.ParseXml(strXMLData, ref devDescr);
            m_devDescr = devDescr;

        }



    };
    #endregion
    #region device implementation classes
    // 32 bit class implementation

    class TOTR64Device32 : ITOTR64Device
    {
        /// <summary>
        /// Instance handle written by Init through ref and passed unchanged to every later call. It
        /// is IntPtr.Zero until Init runs.
        /// </summary>
        public IntPtr m_iIndexInstanceList;
        /// <summary>
        /// Fills m_iIndexInstanceList, which all other calls hand on, so it belongs before them;
        /// traceOn is passed through unchanged.
        /// </summary>
        public virtual int Init(bool traceOn) { return SSDPx86Api.Module.TOTR64Device_Init(ref m_iIndexInstanceList, traceOn); }
        /// <summary>
        /// The status values come from the x86 Constants class, so callers can compare results
        /// without knowing the bitness.
        /// </summary>
        public virtual int ERROR_SUCCESS() { return SSDPx86Api.Constants.ERROR_SUCCESS; }
        public virtual int ERROR_FILE_NOT_FOUND() { return SSDPx86Api.Constants.ERROR_FILE_NOT_FOUND; }
        public virtual int ERROR_INVALID_INDEX() { return SSDPx86Api.Constants.ERROR_INVALID_INDEX; }
        public virtual int FindRouterEx(string gatewayIP, int duration) { return SSDPx86Api.Module.TOTR64Device_FindRouterEx(gatewayIP, duration, (IntPtr)m_iIndexInstanceList); }
        /// <summary>
        /// Same as FindRouterEx, except that it also passes adapterIP.
        /// </summary>
        public virtual int FindRouterExEx(string gatewayIP, string adapterIP, int duration) { return SSDPx86Api.Module.TOTR64Device_FindRouterExEx(gatewayIP, adapterIP, duration, (IntPtr)m_iIndexInstanceList); }
        /// <summary>
        /// lpBuf and iSize are passed by ref, so the module returns a buffer pointer and its size
        /// through them.
        /// </summary>
        public virtual int GetSSDPData(int iRtrNo, int iType, ref IntPtr lpBuf, ref int iSize) { return SSDPx86Api.Module.TOTR64Device_GetSSDPData(iRtrNo, iType, ref lpBuf, ref iSize, (IntPtr)m_iIndexInstanceList); }
        /// <summary>
        /// Two pointer/length pairs come back by ref: pServiceList with dwServiceListLen, and pPort
        /// with dwlenIPwPort.
        /// </summary>
        public virtual int GetServiceList(int iRtrNo, ref IntPtr pServiceList, ref int dwServiceListLen, ref IntPtr pPort, ref int dwlenIPwPort) { return SSDPx86Api.Module.TOTR64Device_GetServiceList(iRtrNo, ref pServiceList, ref dwServiceListLen, ref pPort, ref dwlenIPwPort, (IntPtr)m_iIndexInstanceList); }
        public virtual int Cleanup() { return SSDPx86Api.Module.TOTR64Device_Cleanup((IntPtr)m_iIndexInstanceList); }
        public virtual int Break() { return SSDPx86Api.Module.TOTR64Device_Break((IntPtr)m_iIndexInstanceList); }

    };

    // 64 bit class implementation
    class TOTR64Device64 : ITOTR64Device
    {
        /// <summary>
        /// Same contract as TOTR64Device32, but it uses the x64 module and constants and passes the
        /// handle without a cast.
        /// </summary>
        public IntPtr m_iIndexInstanceList;
        public virtual int Init(bool traceOn) { return SSDPx64Api.Module.TOTR64Device_Init(ref m_iIndexInstanceList, traceOn); }
        public virtual int ERROR_SUCCESS() { return SSDPx64Api.Constants.ERROR_SUCCESS; }
        public virtual int ERROR_FILE_NOT_FOUND() { return SSDPx64Api.Constants.ERROR_FILE_NOT_FOUND; }
        public virtual int ERROR_INVALID_INDEX() { return SSDPx64Api.Constants.ERROR_INVALID_INDEX; }
        public virtual int FindRouterEx(string gatewayIP, int duration) { return SSDPx64Api.Module.TOTR64Device_FindRouterEx(gatewayIP, duration, m_iIndexInstanceList); }
        public virtual int FindRouterExEx(string gatewayIP, string adapterIP, int duration) { return SSDPx64Api.Module.TOTR64Device_FindRouterExEx(gatewayIP, adapterIP, duration, m_iIndexInstanceList); }
        public virtual int GetSSDPData(int iRtrNo, int iType, ref IntPtr lpBuf, ref int iSize) { return SSDPx64Api.Module.TOTR64Device_GetSSDPData(iRtrNo, iType, ref lpBuf, ref iSize, m_iIndexInstanceList); }
        public virtual int GetServiceList(int iRtrNo, ref IntPtr pServiceList, ref int dwServiceListLen, ref IntPtr pPort, ref int dwlenIPwPort) { return SSDPx64Api.Module.TOTR64Device_GetServiceList(iRtrNo, ref pServiceList, ref dwServiceListLen, ref pPort, ref dwlenIPwPort, m_iIndexInstanceList); }
        public virtual int Cleanup() { return SSDPx64Api.Module.TOTR64Device_Cleanup(m_iIndexInstanceList); }
        public virtual int Break() { return SSDPx64Api.Module.TOTR64Device_Break(m_iIndexInstanceList); }

    };
    #endregion

    #region CASProxyOperator
    /// <summary>
    /// Extends ThreadingParams, whose constructor receives the MAC address, with the agent, WLAN
    /// data and identity values for that router.
    /// </summary>
    class ProxyOperator : ThreadingParams
    {
        public RtRAgentTR64 _TRtAgentTr64;
        public TWLANTransferConfigData _pWLANConfigSet;
        /// <summary>
        /// Starts false in the constructor and is changed only by code outside this class.
        /// </summary>
        public bool hasDetectProcessed;      // flag for version check
        public bool notusable;
        public TSetWLANChannelData _pSetWLANChannel;
        public TSetEasySupportState _pSetEasySupportState;

        #region CFG Data
        /// <summary>
        /// m_eRouterType starts as UNKNOWN; the strings below keep their default null until
        /// assigned.
        /// </summary>
        public MTOCFG_ROUTERTYP m_eRouterType;
        public String m_strFirmware;
        public String m_strModelName;
        public String m_strSerialNumber;
        public String m_strProvisioningCode;
        public String m_strWANAccessMode;
        #endregion



        /// <summary>
        /// Resets the agent, WLAN config and both flags. _pSetWLANChannel, _pSetEasySupportState
        /// and the CFG strings keep their default null.
        /// </summary>
        public ProxyOperator(MacAddress mac):base(mac)
        {
            _TRtAgentTr64 = null;
            _pWLANConfigSet = null;
            hasDetectProcessed = false;
            notusable = false;
            m_eRouterType = MTOCFG_ROUTERTYP.UNKNOWN;
        }

    }
    #endregion CASProxyOperator
    #endregion
}
