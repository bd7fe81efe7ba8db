using System;
using System.Collections.Generic;

using System.ServiceModel;

using Fendavel.MSystemHlp;

using Fendavel.MSystemHlp.WLAN;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.Web;

using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2
  {
  /// <summary>
  /// Wird verwendet, um alle Informationen eines Clients (LORRAVEX, Info-View, etc) an die InfraIS zu binden.  
  /// </summary>
  [ServiceContract(CallbackContract = typeof(IClientInfoCallback), Namespace = "Fendavel.MInfraIS2")]
  public interface IClientInfo
    {
    #region Callback
    /// <summary>
    /// funktion wird von der Client benutzt, um sich bei einer IPCCallback Service zu registrieren.
    /// </summary>
    /// <param name="id">zufällig gewählte Guid, mit der die Verbindung aufgebaut wird.</param>
    /// <param name="clientType">Typ der Anwendung (LORRAVEX, InfoView, etc).</param>
    /// <param name="version">Version der Anwendung zur Session.</param>
    /// <param name="user">Benutzername der Anwendung zur Session.</param>
    /// <returns>Rückgabewert, ob der Client-ID erfolgreich verbunden ist.</returns>
    [OperationContract]
    ClientRegisterReturn Register(Guid id, ClientType clientType, string version, string user);

    /// <summary>
    /// Startet die analyse der InfraIS2.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="prio">die Priorität der Scanparameter.</param>
    /// <param name="startScanParams">Zusätzliche Parameter zum Scan.</param>
    [OperationContract]
    void StartScan(Guid id, int prio, StartScanParams startScanParams);

    /// <summary>
    /// die InfraIS2 hört auf die Adalter zu analysieren.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    [OperationContract]
    void StopScan(Guid id);

    /// <summary>
    /// Eine andere Priorität wird benutzt.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="prio">Priorität</param>
    [OperationContract]
    void ChangePrio(Guid id, int prio);    

    /// <summary>
    /// Beenden der Client/Server Session.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    [OperationContract]
    void UnRegister(Guid id);

    /// <summary>
    /// schaltet das Autoscan an oder aus.
    /// Autoscan scant automatisch die Umgebung, wenn der Rechner eine neue Verbindung erkennt (Kabel eingesteckt, WLAN angeschaltet usw...)
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="on">wenn auf true wird Autoscan aktiviert</param>
    [OperationContract]
    void AutoScan(Guid id, bool on);
    #endregion

    #region Get
    /// <summary>
    /// Gibt die vorhandenen CMIOB_Adapter als Array von CMIOB_Adapter.
    /// </summary>
    /// <returns>Liste der CMIOB_Adapter (array von CMIOB_Adapter).</returns>
    [OperationContract]
    CMIOB_Adapter[]
              GetCMIOB_AdapterList();

    /// <summary>
    /// Gibt den vorhanden CMIOB_IPMac's als Array von CMIOB_IPMac.
    /// </summary>
    /// <returns>Liste der CMIOB_IPMac's (array von CMIOB_IPMac's).</returns>
    [OperationContract]
    CMIOB_IPMac[] 
              GetCMIOB_IPMacList();

    /// <summary>
    /// Gibt den vorhanden CMIOB_ComputerExtended als Array von CMIOB_ComputerExtended.
    /// </summary>
    /// <returns>Liste der CMIOB_ComputerExtended (array von CMIOB_ComputerExtended's).</returns>
    [OperationContract]
    CMIOB_ComputerExtended[]
              GetCMIOB_ComputerExtendedList();

    /// <summary>
    /// gibt die erkannten CMIOB_Connection als Array von CMIOB_Connection.
    /// </summary>
    /// <returns>Liste der CMIOB_Connection (array von CMIOB_Connection).</returns>
    [OperationContract]
    CMIOB_Connection[]
              GetCMIOB_ConnectionList();

    /// <summary>
    /// Gibt die vorhanden CMIOB_TR64Router's als Array von CMIOB_TR64Router.
    /// </summary>
    /// <returns>Liste der CMIOB_TR64Router's (array von CMIOB_TR64Router's).</returns>
    [OperationContract]
    CMIOB_TR64Router[] 
              GetCMIOB_TR64RouterList();

    /// <summary>
    /// gibt den erkannte WAN RAS Eintrag als Array CMIOB_RASEntry's.
    /// </summary>
    /// <returns>Liste der CMIOB_RASEntry's (array von CMIOB_RASEntry's).</returns>
    [OperationContract]
    CMIOB_RASEntry[]
              GetCMIOB_RASEntryList();

    /// <summary>
    /// Gibt die vorhandenen Bssids als Array von CMIOB_WLanBssid.
    /// </summary>
    /// <returns>Liste der CMIOB_WLanBssid's (array von CMIOB_WLanBssid's).</returns>
    [OperationContract]
    CMIOB_WLanBssid[] 
              GetCMIOB_WLanBssidList();

    /// <summary>
    /// gibt die vorhandenen WLAN Profile als Array von CMIOB_WLanProfile.
    /// </summary>
    /// <returns>Liste der CMIOB_WLanProfile's (array von CMIOB_WLanProfile's).</returns>
    [OperationContract]
    CMIOB_WLanProfile[] 
              GetCMIOB_WLanProfileList();

    /// <summary>
    /// gibt die erkannte UPnP Geräte als Array CMIOB_UPnPDevice's.
    /// </summary>
    /// <returns>Liste der CMIOB_UPnPDevice's (array von CMIOB_UPnPDevice's).</returns>
    [OperationContract]
    CMIOB_UPnPDevice[]
              GetCMIOB_UPnPDeviceList();

    /// <summary>
    /// gibt die erkannten Medien Center als Array CMIOB_MedienCenter's.
    /// </summary>
    /// <returns>Liste der CMIOB_MedienCenter's (array von CMIOB_MedienCenter's).</returns>
    [OperationContract]
    CMIOB_MedienCenter[]
              GetCMIOB_MedienCenterList();

    /// <summary>
    /// gibt die erkannten MultiBoot Schnittstellen als Array CMIOB_MBDevice's.
    /// </summary>
    /// <returns>Liste der CMIOB_MBDevice's (array von CMIOB_MBDevice's).</returns>
    [OperationContract]
    CMIOB_MBDevice[]
              GetCMIOB_MBDeviceList();
    #endregion

    #region SetInfo
    /// <summary>
    /// sendet zugeordnete Benutzerinformationen an einen Service
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="baseObID">ID des Baseobjektes zum zuordnen (bspw. CMIOB_Adapter, etc...)</param>
    /// <param name="type">Object Typ des Zuordnungsobjektes.</param>
    /// <param name="userInfo">CMIOB_UserInfo</param>
    [OperationContract]
    void SetUserInfos(Guid id, Guid baseObID, CMIOBObjectType type, UserInfo userInfo);

    /// <summary>
    /// übergibt die WebDAV Laufwerksinformationen eines Benutzers.
    /// </summary>
    /// <param name="userName">Benutzername</param>
    /// <param name="info">WebDAV Laufwerksinformation.</param>
    [OperationContract]
    void SetMedienCenterInfos(string userName, WebDAVDriveInfo info);

    /// <summary>
    /// Sendet die Proxy Einstellungen des Benutzers an den Server.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="userProxySettings"></param>
    [OperationContract]
    void SetUserProxy(Guid id, InternetProxySettings userProxySettings);

    /// <summary>
    /// der URL Basepath zum "überschreiben" der Standardmobile url.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="MobileOverrideUrl">die URL string.</param>
    /// <param name="forceReload"></param>
    /// <param name="INETOFFL"></param>
    [OperationContract]
    void SetalvoZoOverrideUrl(Guid id, string MobileOverrideUrl, bool forceReload, bool INETOFFL);

    /// <summary>
    /// Die Internetverbindungen werden über http Anfragen zum onlineCheckURI Testen.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="onlineCheckURI">URI, die Getestet werden soll.</param>
    /// <param name="onlineCheckInterval">Interval (Millisekunden) zwischen den Abfragen.</param>
    [OperationContract]
    void SeobleNorCheckParams(Guid id, string onlineCheckURI, int onlineCheckInterval);

    /// <summary>
    /// setzt den Pfad zum RAS Telefonbuch eines Benutzers.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="user">Benutzername</param>
    /// <param name="phoneBookPath">Telefonbuch Pfad</param>
    [OperationContract]
    void SetUserRasPhonebook(Guid id, string user, string phoneBookPath);

    /// <summary>
    /// Setzt die Speedport HotspotSsids
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="HotspotSsidsWhispr">Liste der WHISPR SSIDS (SSID, Liste der BSSID)</param>
    /// <param name="HotspotSsidsManual">Liste der Manuel SSIDS (SSID, Liste der BSSID)</param>
    [OperationContract]
    void SetHotspotSsids(Guid id, 
                         Dictionary<string, List<string>> HotspotSsidsWhispr, 
                         Dictionary<string, List<string>> HotspotSsidsManual);

    /// <summary>
    /// Setzt die Credentials für Speedport Router
    /// </summary>
    /// <param name="RtrMac">MAC Adresse des Routers</param>
    /// <param name="Cred">RouterCredentials Struktur</param>
    [OperationContract]
    void SetRouterCredentials(string RtrMac, RouterCredentials Cred);
    #endregion

    #region InfoIF Functions
    /// <summary>
    /// Verbindung offen halten
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    [OperationContract]
    void IsAlive(Guid id);

    /// <summary>
    /// Die Client kann Erfahren, ob der Service am Laufen ist.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <returns>aktueller Service State</returns>
    [OperationContract]
    ServiceState GetServiceState(Guid id);

    /// <summary>
    /// Funktion für Tray blinken
    /// </summary>
    [OperationContract]
    void SetStarter();

    /// <summary>
    /// Möglichkeit, von der Anwendung aus ein Command zu geben.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="cmd">Command</param>
    /// <param name="param1">optionaler Parameter 1</param>
    /// <param name="param2">optionaler Parameter 2</param>
    [OperationContract]
    void Command(Guid id, ServiceCmd cmd, string param1, string param2);

    /// <summary>
    /// Startet von der InfraIS2 aus das Firmware Update auf dem Speedport.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="mac">MAC Adresse des Speedport</param>
    /// <param name="adapterMac">MAC Adresse der Netzwerkkarte der Anwendung</param>
    /// <param name="FWPath">Ganzer Pfad zum FW Image</param>
    [OperationContract]
    void StartLEASpeedportFWUpgrade(Guid id, MACAddress mac, MACAddress adapterMac, string FWPath);
    #endregion
    #region Mask

    /// <summary>
    /// versucht die application auf die angegebenen Masken zu schalten.
    /// </summary>
    /// <param name="id">id der Anwendung.</param>
    /// <param name="mask">Infraworld Version</param>
    /// <returns>OK zurück wenn erlaubt, ansosnten sind Fehler detektiert worden</returns>
    [OperationContract]
    CommonReturn SelectMask(Guid id, CMIOBObjectMask mask);

    #endregion
    }
  }
