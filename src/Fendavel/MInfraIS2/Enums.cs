using System;

using System.Runtime.Serialization;

namespace Fendavel.MInfraIS2
  {
  #region Enums
  /// <summary>
  /// Objecttypen, die beim Client gemeldet werden können.
  /// </summary>
  [DataContract]
  public enum CMIOBObjectType
    {
    /// <summary>
    /// Adapter
    /// </summary>
    [EnumMember]
    Adapter,        // 0
    /// <summary>
    /// IPMac
    /// </summary>
    [EnumMember]
    IPMac,          // 1
    /// <summary>
    /// ComputereExtended
    /// </summary>
    [EnumMember]
    ComputerExtended,// 2
    /// <summary>
    /// AdapterList
    /// </summary>
    [EnumMember]
    AdapterList,    // 3
    /// <summary>
    /// WlanBssid
    /// </summary>
    [EnumMember]
    WlanBssid,      // 4
    /// <summary>
    /// TR64Router
    /// </summary>
    [EnumMember]
    TR64Router,     // 5
    /// <summary>
    /// Verbindung
    /// </summary>
    [EnumMember]
    Connection,     // 6
    /// <summary>
    /// RAS
    /// </summary>
    [EnumMember]
    RASEntry,       // 7
    /// <summary>
    /// WLAN Profile
    /// </summary>
    [EnumMember]
    WLANProfile,    // 8
    /// <summary>
    /// UPnP Device
    /// </summary>
    [EnumMember]
    UPnPDevice,     // 9
    /// <summary>
    /// UPnP MedienCenter
    /// </summary>
    [EnumMember]
    MedienCenter,   // 10
    /// <summary>
    /// MultiBoot Device
    /// </summary>
    [EnumMember]
    MBDevice        // 11
    }

  /// <summary>
  /// verwendet für Flag Operationen auf viele Object Types
  /// </summary>
  [Flags]
  [DataContract]
  public enum CMIOBObjectMask
    {
    /// <summary>
    /// keine
    /// </summary>
    [EnumMember]
    None = 0x0000,
    /// <summary>
    /// Adapter
    /// </summary>
    [EnumMember]
    Adapter = 0x0001,
    /// <summary>
    /// IPMac
    /// </summary>
    [EnumMember]
    IPMac = 0x0002,
    /// <summary>
    /// ComputerExtended
    /// </summary>
    [EnumMember]
    ComputerExtended = 0x0004,
    /// <summary>
    /// WlanBssid
    /// </summary>
    [EnumMember]
    WlanBssid = 0x0008,
    /// <summary>
    /// TR64Router
    /// </summary>
    [EnumMember]
    TR64Router = 0x0010,
    /// <summary>
    /// Verbindung
    /// </summary>
    [EnumMember]
    Connection = 0x0020,
    /// <summary>
    /// RAS
    /// </summary>
    [EnumMember]
    RASEntry = 0x0040,
    /// <summary>
    /// WLANProfile
    /// </summary>
    [EnumMember]
    WLANProfile = 0x0080,
    /// <summary>
    /// UPnP Device
    /// </summary>
    [EnumMember]
    UPnPDevice = 0x0100,
    /// <summary>
    /// UPnP MedienCenter
    /// </summary>
    [EnumMember]
    MedienCenter = 0x0200,
    /// <summary>
    /// Alive Request
    /// </summary>
    [EnumMember]
    RequestAlive = 0x0400,
    /// <summary>
    /// Service STATE
    /// </summary>
    [EnumMember]
    ServiceState = 0x0800,
    /// <summary>
    /// Firmware Update Speedport Services
    /// </summary>
    [EnumMember]
    SpFWUp = 0x1000,
    /// <summary>
    /// MultiBoot Device
    /// </summary>
    [EnumMember]
    MBDevice = 0x2000,
    /// <summary>
    /// IFVersion 1.0.0
    /// </summary>
    [EnumMember]
    IFVersionV100 = 0x1FFF,
    /// <summary>
    /// IFVersion 1.0.8
    /// </summary>
    [EnumMember]
    IFVersionV108 = 0x3FFF,
    /// <summary>
    /// alle
    /// </summary>
    [EnumMember]
    All = 0xFFFF
    }

  /// <summary>
  /// Client Typen, die die Auskunftsklasse benutzen können.
  /// </summary>
  [DataContract]
  public enum ClientType
    {
    /// <summary>
    /// Die NetSpy2 Home Anwendung LORRAVEX
    /// </summary>
    [EnumMember]
    LORRAVEX,                 // 0
    /// <summary>
    /// InfoView Anwendung
    /// </summary>
    [EnumMember]
    InfoView,          // 1
    /// <summary>
    /// Anwendung für Consumer Informationen (Navigationssystem des Router)
    /// </summary>
    [EnumMember]
    ClientInfoConsumer,// 2
    /// <summary>
    /// reserviert
    /// </summary>
    [EnumMember]
    SpareClient1,      // 3
    /// <summary>
    /// reserviert
    /// </summary>
    [EnumMember]
    SpareClient2,      // 4
    /// <summary>
    /// reserviert
    /// </summary>
    [EnumMember]
    SpareClient3,      // 5
    /// <summary>
    /// reserviert
    /// </summary>
    [EnumMember]
    SpareClient4,      // 6
    /// <summary>
    /// reserviert
    /// </summary>
    [EnumMember]
    SpareClient5,       // 7
    /// <summary>
    /// reserviert
    /// </summary>
    [EnumMember]
    SpareClient6        // 8
    }

  /// <summary>
  /// Rückgabewert funktion Register() - Fehlermeldungen
  /// </summary>
  [DataContract]
  public enum ClientRegisterReturn
    {
    /// <summary>
    /// OK
    /// </summary>
    [EnumMember]
    OK,
    /// <summary>
    /// Die Client-ID, welche angegeben wurde, ist bereits registriert.
    /// <para>Dies bedeutet, dass mehrere Fenster/Konsole der gleichen Applikation einer User Session (eingeloggter Benutzer) gestartet wurde.</para>
    /// </summary>
    [EnumMember]
    DuplicateInstance,
    /// <summary>
    /// Die Client-ID, welche angegeben wurde ist bereits registriert.
    /// <para>Dies bedeutet, dass ein einen andere eingeloggter Benutzer (User Session) das gleiche Applikation bereits gestartet hat.</para>
    /// </summary>
    [EnumMember]
    DuplicateInstanceOtherUser,
    /// <summary>
    /// der Client ist bereits mit einem anderen Register Aufruf (mit anderer Id) registriert.
    /// </summary>
    [EnumMember]
    AlreadyRegistered,
    /// <summary>
    /// die übergebene Guid war Invalid.
    /// </summary>
    [EnumMember]
    InvalidGuid,
    /// <summary>
    /// Annahme des Versionsstring - Version der Application wird nicht akzeptiert.
    /// </summary>
    [EnumMember]
    VersionNotSupported,
    /// <summary>
    /// die Version der Anwendung liegt nicht im akzeptierten Bereich.
    /// </summary>
    [EnumMember]
    VersionToOld,
    /// <summary>
    /// die Version der Anwendung erfordert ein Update.
    /// </summary>
    [EnumMember]
    VersionToOldNeedsUpdate,
    /// <summary>
    /// die Applikation ruft außerhalb der Client Session die Funktion.
    /// </summary>
    [EnumMember]
    InvalidCall,
    /// <summary>
    /// The call did not reach the service or failed there (set by the client).
    /// </summary>
    [EnumMember]
    ServerFault
    }

  /// <summary>
  /// Rückgabewert vieler Funktionsaufrufe - Fehlermeldungen
  /// </summary>
  [DataContract]
  public enum CommonReturn
    {
    /// <summary>
    /// OK
    /// </summary>
    [EnumMember]
    OK,
    /// <summary>
    /// Annahme des Versionsstring - Version der Application wird nicht akzeptiert.
    /// </summary>
    [EnumMember]
    VersionNotSupported,
    /// <summary>
    /// die Version der Anwendung liegt nicht im akzeptierten Bereich.
    /// </summary>
    [EnumMember]
    VersionToOld,
    /// <summary>
    /// die Version der Anwendung erfordert ein Update.
    /// </summary>
    [EnumMember]
    VersionToOldNeedsUpdate,
    /// <summary>
    /// die Applikation ruft außerhalb der Client Session die Funktion.
    /// </summary>
    [EnumMember]
    InvalidCall,
    /// <summary>
    /// The call did not reach the service or failed there (set by the client).
    /// </summary>
    [EnumMember]
    ServerFault
    }

  /// <summary>
  /// Command, welches an einen Client versendet werden kann.
  /// </summary>
  [DataContract]
  public enum ClientCommand
    {
    /// <summary>
    /// InfoView soll sich im Vordergrund darstellen
    /// </summary>
    [EnumMember]
    ShowInstance
    }
  #endregion

  #region Service
  /// <summary>
  /// Flag Enum (bit gesteuert), für Mask, ob alles, oder
  /// was bestimmtes von der Service angeboten werden muss.
  /// </summary>
  [DataContract]
  [Flags]
  public enum ActionMode
    {
    /// <summary>
    /// keine Filter auf die Aktionen werden angegeben.
    /// </summary>
    [EnumMember]
    ScanAll = 0x0000,
    /// <summary>
    /// StandardServer wird NICHTmehr den IP Mac Table durchsuchen.
    /// </summary>
    [EnumMember]
    BlockIPMacScan = 0x0001,
    /// <summary>
    /// StandardServer wird NICHT mehr den Wlan AP Table durchsuchen.
    /// </summary>
    [EnumMember]
    BlockWLanScan = 0x0002,
    /// <summary>
    /// StandardServer wird NICHT mehr LANRouter (TR64) suchen.
    /// </summary>
    [EnumMember]
    BlockRouterScan = 0x0004,
    /// <summary>
    /// StandardServer wird NICHT mehr die HomePlug-Schnittstellen suchen.
    /// </summary>
    [EnumMember]
    BlockHomePlugScan = 0x0008,
    /// <summary>
    /// es soll der IP Mac Table nur 1 mal abgefragt werden.
    /// </summary>
    [EnumMember]
    IPMacOnetime = 0x0010,
    /// <summary>
    /// StandardServer wird die in der Hardware und dem OS als Real ethernet card markierte markieren.
    /// </summary>
    [EnumMember]
    VolatileMarkAsVirtualAdapter = 0x0020,
    /// <summary>
    /// es wird KEIN Promiscous Mode auf den Adaptern gestartet.
    /// </summary>
    [EnumMember]
    BlockPktListen = 0x0040,
    /// <summary>
    /// es wird das Flag OSIsScanning überschrieben und sonst nichts getan
    /// (UI <-> Service schutz vor werte inkonsistenzen).
    /// </summary>
    [EnumMember]
    VolatileMarkAsScanning = 0x0080
    }
  #endregion
  }
