using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Fendavel.RtrAgent
{
    #region INTERNET_NOT_ENABLED
    /*
     *  nicht von TR64 direkt
     *  öffentlich bekannt
     */
    public enum EINETSTATE
    {
        /// <summary>
        /// The values are fixed codes with gaps (2 and 3 are unused), so members must not be
        /// renumbered or reordered.
        /// </summary>
        NOACCESSDATA = 0, // kein Internet weil sowieso kein NET Zugang verwendet wird 
        BROKENACCESSDATA = 1, // kein Internet falsche Zugangsdaten
        NODSLACCESS = 4, // kein Internet weil eingeschalten aber noch keine VP eingegeben ist
        INETBLOCKED = 5, // Internet nicht zugelassen 
        INETOFFLINE = 6, // kein Internet weil entweder kein Anschluss oder kein Strom an den Gerät angeklemmt ist
        INETCONNECTED = 7, // voller zugriff auf das Internet
        /// <summary>
        /// Catch-all for any state not listed above.
        /// </summary>
        UNKNOWN = 8, // return AVM stellt nicht eine der o.g. Meldungen da (evtl. wenn TR64 previous parameter fehlen?, neu in höhere Versionen?
    }

    #endregion
    /*
     *  nicht von TR64 direkt
     *  öffentlich bekannt
     */
    public enum E_CONNECTION_STATUS
    {
        /// <summary>
        /// Relies on implicit numbering from 0. Inserting a member shifts every later value.
        /// </summary>
        UNCONFIGURED,
        CONNECTING,
        AUTHENTICATING,
        CONNECTED,
        PENDING_DISCONNECTED,
        DISCONNECTING,
        DISCONNECTED,
        UNKNOWN
    }
    /*
     *  nicht von TR64 direkt
     *  aus dem Hersteller-Handbuch des AVM FRITZ!DECT 200
     *  öffentlich bekannt
     */
    public enum E_CONNECTION_TRIGGER
    {
        ONDEMAND,
        ALWAYSON,
        MANUAL
    }
    /*
     *  TR64 direkt
     *  Service: LANConfigSecurity
     *  AVM spezifische abnormitäten implemntiert in dieser Library
     */
    public enum E_HOSTS_ADDRESS_SOURCE
    {
        /// <summary>
        /// Implicit numbering from 0. UNKNOWN must remain last to keep the earlier values stable.
        /// </summary>
        DHCP,
        STATIC,
        AUTOIP,
        UNKNOWN,
    }
    /*
     *  TR64 direkt
     *  Service: LANConfigSecurity
     *  AVM spezifische abnormitäten implemntiert in dieser Library
     */
    public enum E_HOSTS_INTERFACE_TYP
    {
        ETHERNET,
        USB,
        WLAN,
        HOMEPNA,
        HOMEPLUG,
        OTHER,
        UNKNOWN,
    }
    /*
     *  nicht von TR64 direkt
     *  aus dem Handbuch AVM 7390
     *  teilweise von TR64 - DeviceConfig:2 - MAC-Filter unterstützt
     *  öffentlich bekannt
     */
    #region WLAN
    public enum E_WLAN_BEACON_TYPE
    {
        /// <summary>
        /// The order defines the numeric values, so new beacon types belong before UNKNOWN.
        /// </summary>
        NONE,
        BASIC,
        WPA,
        WPA2_11i,
        WPAand11i,
        UNKNOWN
    }
    /*
     *  nicht von TR64 direkt
     *  TR64 spezifische Ergebnisliste
     *  AVM spezifische Liste öffentlich bekannt
     */
    public enum E_PPP_LAST_CONNECTION_ERROR
    {
        /// <summary>
        /// ERROR_NONE is 0, so a default-initialised field reads as no error.
        /// </summary>
        ERROR_NONE,
        ERROR_ISP_TIME_OUT,
        ERROR_COMMAND_ABORTED,
        ERROR_NOT_ENABLED_FOR_INTERNET,
        ERROR_BAD_PHONE_NUMBER,
        ERROR_USER_DISCONNECT,
        ERROR_ISP_DISCONNECT,
        ERROR_IDLE_DISCONNECT,
        ERROR_FORCED_DISCONNECT,
        ERROR_SERVER_OUT_OF_RESOURCES,
        ERROR_RESTRICTED_LOGON_HOURS,
        ERROR_ACCOUNT_DISABLED,
        ERROR_ACCOUNT_EXPIRED,
        ERROR_PASSWORD_EXPIRED,
        ERROR_AUTHENTICATION_FAILURE,
        ERROR_NO_DIALTONE,
        ERROR_NO_CARRIER,
        ERROR_NO_ANSWER,
        ERROR_LINE_BUSY,
        ERROR_UNSUPPORTED_BITSPERSECOND,
        ERROR_TOO_MANY_LINE_ERRORS,
        ERROR_IP_CONFIGURATION,
        ERROR_UNKNOWN
    }

    /*
     *  nicht von TR64 direkt
     *  spezifische AVM Requests A5 und A5Result
     *  nicht öffentlich bekannt
     */
    public enum E_TRT_CONFIG_ACTIONS
    {
        /// <summary>
        /// Powers of two, so actions can be combined with bitwise OR. Without a [Flags] attribute,
        /// ToString on a combined value prints a number.
        /// </summary>
        NOTHING = 1,
        SET_SSID = 2,
        SET_BEACONTYPE = 4,
        SET_SECURITYKEYS = 8,
        SET_BEACONADVERTISEMENT = 16,
        SET_ENABLE = 32,
        START_END_CONFIGURATION = 64
    }
    #endregion
    /// <summary>
    /// OK is 0 and is the only success value. Every other member is a distinct failure, with
    /// USERBREAK for a run cut short through Break.
    /// </summary>
    public enum E_ACTIONRESULT
    {
        OK,
        CPEERROR,
        CLIENTERROR,
        EXPECTEDVALUENOTFOUND,
        WEBEXCEPTIONNOSOAPFAULTPACKET,
        PROTOCOLVIOLATIONEXEPTION,
        INVALIDOPERATIONEXEPTION,
        AUTHORIZATION_ERROR,
        CLIENTEXCEPTION,
        USERBREAK
    }

    /// <summary>
    /// Implicit values run 0 to 34 (UNKNOWN to TR64_W921_V). The explicit 100 block must not
    /// collide with them if more TR64 models are appended.
    /// </summary>
    public enum MTOCFG_ROUTERTYP
    {
        UNKNOWN,
        SP500_V,
        SPW500_V,
        SPW501_V,
        SPW700_V,
        SPW701_V,
        SPW900_V,
        SPW901_V,
        TR64_500_V,
        TR64_W500_V,
        TR64_W501_V,
        TR64_W700_V,
        TR64_W701_V,
        TR64_W900_V,
        TR64_W901_V,
        TR64_W502_VTA,
        TR64_W502_VTB,
        TR64_W502_VTC,
        TR64_W720_V,
        TR64_AVM_7170,
        TR64_W920_V,
        TR64_W721_V,
        TR64_W503_VTA,
        TR64_W303_VTA,
        TR64_W503_VTB,
        TR64_W303_VTB,
        TR64_W722_V,
        TR64_W503_VTC,
        TR64_W722_VTA,
        TR64_W722_VTB,
        TR64_W504_VTA,
        TR64_W504_VTB,
        TR64_W723_VTA,
        TR64_W723_VTB,
        TR64_W921_V,
        SPW502_VTA = 100,
        SPW502_VTB,
        SPW502_VTC,
        SPW720_V,
        /// <summary>
        /// Has the same value, 103, as SPW720_V, so ToString and Enum.GetName may return either
        /// name.
        /// </summary>
        SP_WEBUI_MAX = 103,
        /// <summary>
        /// OCTRL_STATPAGE is 1000 and MAX follows as 1001.
        /// </summary>
        OCTRL_STATPAGE =1000,
        MAX
    }

    /// <summary>
    /// Abstraction over one instance of the native library, with the instance handle held by the
    /// implementation.
    /// </summary>
    public interface ITOTR64Device
    {
        /// <summary>
        /// Call first; the other members need the instance it creates.
        /// </summary>
        int Init([MarshalAs(UnmanagedType.U1)] bool traceOn);
        /// <summary>
        /// Result codes are exposed as methods, so callers compare return values against these
        /// rather than literals.
        /// </summary>
        int ERROR_SUCCESS();
        int ERROR_FILE_NOT_FOUND();
        int ERROR_INVALID_INDEX();
        int FindRouterEx(string gatewayIP, int duration);
        int FindRouterExEx(string gatewayIP, string adapterIP, int duration);
        /// <summary>
        /// iRtrNo indexes routers found by the last FindRouterEx/FindRouterExEx call.
        /// </summary>
        int GetSSDPData(int iRtrNo, int iType, ref IntPtr lpBuf, ref int iSize);
        int GetServiceList(int iRtrNo, ref IntPtr pServiceList, ref int dwServiceListLen, ref IntPtr pPort, ref int dwlenIPwPort);
        int Cleanup();
        /// <summary>
        /// Intended to interrupt a running search from another thread, followed by Cleanup.
        /// </summary>
        int Break();
    }
}
