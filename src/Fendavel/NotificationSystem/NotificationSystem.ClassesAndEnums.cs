/*
 * Declares the contracts, callbacks and value types of a notification system. The queue manager
 * interface covers two areas: a push-notification queue with a topmost item, and network
 * notifications grouped by category. Each area has a change event typed by a delegate declared
 * here. Push generation is started with an IPushinfoDataCallback, and that callback is how the
 * manager in this interface gets system state such as OS, bandwidth and usage facts. The remaining
 * enums give the shared numeric vocabulary: filter levels, missing-data bit flags, icon ids,
 * notification kinds, queue priorities and database states.
 */
using System;

namespace NotificationSystem {
    /// <summary>
    /// Interface defining all methods any notification queue manager may offer.
    /// </summary>
    public interface INotificationQueueManager
    {
        #region pushinfo support
        /// <summary>
        /// This is the only member here that receives an IPushinfoDataCallback, so the callback
        /// handed in is the manager's route to every value that interface returns.
        /// </summary>
        void StartPushNotificationGenerator(IPushinfoDataCallback cbPushinfoData, bool bStartPaused);
        void StopPushNotificationGenerator();
        void SignalINetAvailabilityChange(bool bOnline);
        /// <summary>
        /// Lock and Unlock take no argument or token, so pairing each Lock with its Unlock is left
        /// entirely to the caller.
        /// </summary>
        void Lock();
        void Unlock();
        /// <summary>
        /// Subscribers receive NotificationChangedEventArgs through the delegate declared further
        /// down.
        /// </summary>
        event NotificationChangedEventHandler TopmostNotificationChanged;
        Notification PeekNotification();
        Notification DequeueNotification();
        void EnqueueNotification(Notification notif);
        /// <summary>
        /// Clicked, Closed and PulledBack each hand a Notification back to the manager, so an
        /// implementation can tell which queued item a user action refers to.
        /// </summary>
        void NotificationClicked(Notification notif);
        void NotificationClosed(Notification notif);
        void NotificationPulledBack(Notification notif);
        void PullBackAllPushNotifications();

        /// <summary>
        /// Both versions are plain strings, so the signature enforces no format on them.
        /// </summary>
        void StartPushNotificationUpdate(string newPushNotifVersion, string newIconsVersion);
        #endregion pushinfo support

        #region network notifications
        event NetworkNotificationChangedEventHandler NetworkNotificationChanged;
        /// <summary>
        /// The result is keyed by NetworkNotificationType, so notifications come back in up to
        /// three groups: Device, Share and Printer.
        /// </summary>
        Fendavel.MSystemHlp.Container.GroupedList<NetworkNotificationType, NetworkNotification> GetAllNetworkNotifications();
        void AddNetworkNotification(NetworkNotification notif);
        /// <summary>
        /// This removes a single category and returns the removed items as a List, whereas
        /// RemoveAllNetworkNotifications returns nothing.
        /// </summary>
        System.Collections.Generic.List<NetworkNotification> RemoveNetworkNotifications(NetworkNotificationType notifType);
        void RemoveAllNetworkNotifications();
        #endregion network notifications
    }
    /// <summary>
    /// Interface defining all methods any PushInfoDataConsumer (= entity requesting PushInfoData generation) must offer.
    /// </summary>
    public interface IPushinfoDataCallback
    {
        #region basic system data(NeedFilterNumerical)
        NotificationSystem.SystemStateOS GetOS();
        /// <summary>
        /// The version is returned as a decimal and compares numerically, so 2.10 equals 2.1 and
        /// sorts below 2.9, unlike a dotted version string.
        /// </summary>
        decimal GeobleNorManagerVersion();
        string GetCurrentUser();
        bool ShowMasterNotifOnly();
        #endregion  //#region basic system data(NeedFilterNumerical)

        #region system services data(NeedFilterBinaryUsingNumbers)
        bool MedienCenterLoginStatusValidated();
        bool MeineDiensteLoginStatusValidated();
        bool HotspotLoginDataExists();
        #endregion //#region system services data(NeedFilterBinaryUsingNumbers)

        #region OM system data(NeedFilterNumerical)
        /// <summary>
        /// The count is a ulong, so it can never be negative.
        /// </summary>
        ulong NumberOfOnlineManagerStarts();
        #endregion //#region OM system data(NeedFilterNumerical))

        #region OM system data(NeedFilterBinaryUsingNumbers)
        bool IsFirstUse();
        bool UserCreatedWLanProfileExists();
        bool UserCreatedHotspotProfileExists();
        bool ActiveLANConnectionExists();
        bool NetworkShareExists();
        bool LocalShareExists();
        bool UserCreatedLocalShareExists();
        #endregion //#region OM system data(NeedFilterBinaryUsingNumbers)

        #region HW data(NeedFilterBinaryUsingNumbers)
        bool SpeedportRouterExists();
        bool SpeedportBridgeExists();
        bool SpeedportPowerlanExists();
        bool NetworkPrinterExists();
        /// <summary>
        /// The result may be any SystemStateBandwidth member, including _Hi or _Undef, which lie
        /// far above the consecutive 0 to 4 rates.
        /// </summary>
        SystemStateBandwidth GetBookedBandwidth();
        #endregion 
    }

    /// <summary>
    /// handler for changes of the network notifications
    /// </summary>
    public delegate void NetworkNotificationChangedEventHandler(object sender, NetworkNotificationChangedEventArgs args);
    /// <summary>
    /// handler for changes of the topmost notification
    /// </summary>
    public delegate void NotificationChangedEventHandler(object sender, NotificationChangedEventArgs args);

    /// <summary>
    /// current windows version os, used as filter flags
    /// </summary>
    public enum SystemStateOS : uint
    {
        /// <summary>
        /// Members are consecutive integers starting at 0, not single bits, so they work as ordered
        /// levels (e.g. os &gt;= Win7). ORing two gives another member: WinVista | Win7 = 3 = Win8.
        /// </summary>
        WinXP = UInt32.MinValue+0,
        WinVista = UInt32.MinValue+1,
        Win7 = UInt32.MinValue+2,
        Win8 = UInt32.MinValue+3,
        Win10 = UInt32.MinValue+4,
        /// <summary>
        /// WinFut at UInt32.MaxValue sorts above every listed version.
        /// </summary>
        WinFut = UInt32.MaxValue
    };
    /// <summary>
    /// available booked bandwidth at mobile connection, used as filter flags
    /// </summary>
    public enum SystemStateBandwidth : uint
    {
        /// <summary>
        /// The rates map to 0 through 4 in ascending order, so a larger booked rate compares
        /// greater.
        /// </summary>
        _1M = UInt32.MinValue+0,
        _6M = UInt32.MinValue+1,
        _16M = UInt32.MinValue+2,
        _25M = UInt32.MinValue+3,
        _50M = UInt32.MinValue+4,
        /// <summary>
        /// _Hi is UInt16.MaxValue, i.e. 65535, which sits above _50M (4) and below _Undef
        /// (4294967295), keeping the numeric order intact.
        /// </summary>
        _Hi = UInt16.MaxValue,
        _Undef = UInt32.MaxValue
    };
    /// <summary>
    /// indicates which data is still missing, calling code is supposed to request and provide missing data through IPushInfoDataConsumer
    /// </summary>
    [Flags]//bit pos to use with OR, AND etc.
    public enum SystemStateMissingData : uint
    {
        /// <summary>
        /// The literal 00000000 is decimal zero. Enum.HasFlag(None) is true for any value, so test
        /// for "nothing missing" with equality instead.
        /// </summary>
        None = 00000000,//no data missing

        //// level 1
        NMVersion = 1,
        CurrentOS = 2,

        //// level 2
        UsageFirst = 4,
        UsageCnt = 8,

        ServiceMC = 16,
        ServiceMD = 32,
        ServiceHS = 64,

        ConTypWlan = 128,
        ConTypHS = 256,
        ConTypLAN = 512,

        ShareNW = 1024,
        ShareLO = 2048,
        ShareLOA = 4096,

        BookedBW = 8192,

        HWRouter = 16384,
        HWBridge = 32768,
        HWPowerl = 65536,
        HWPrint = 131072
    }

    /// <summary>
    /// enum defining different network notification categories to support different dharstellung elements in GUI
    /// </summary>
    public enum NetworkNotificationType : uint
    {
        /// <summary>
        /// These three values, 0 to 2, are the group keys used by GetAllNetworkNotifications.
        /// </summary>
        Device = UInt32.MinValue+0,
        Share = UInt32.MinValue+1,
        Printer = UInt32.MinValue+2
    }

    /// <summary>
    /// icons available for notifications
    /// </summary>
    public enum NotificationIconType : ulong
    {
        /// <summary>
        /// Built-in icon ids lie in 0 to 499. Named members jump from 130 to 140, and 147 to 498
        /// have no names.
        /// </summary>
        NMImageMin = 0,
        VerbUebersicht = 1,
        Netzwerkuebersicht = 2,
        Freigabe = 3,
        Netzwerkfreigabe = 4,
        RouterEinst = 5,
        Infos = 6,
        Hilfe = 7,
        Einstellungen = 8,
        VerbEinrichten = 9,
        MediaCenter = 10,
        Webcam = 11,
        MeineDienste = 12,
        EasySupport = 13,
        WlanChannel = 14,
        BandbreitenAnalyse = 15,
        StatusCheck = 16,
        Computer = 17,
        ModemRouter = 18,
        WLANRouter = 19,
        HotSpot = 20,
        Settopbox = 21,
        Konsole = 22,
        Scanner = 23,
        Drucker = 24,
        Kamera = 25,
        CDLaufwerk = 26,
        PowerLan = 27,
        Verbunden = 28,
        GerHinzufue = 29,
        GemeinDateien = 30,
        Ordner = 31,
        NuetzLinks = 32,
        Ferndiagnose = 33,
        TV = 34,
        Radio = 35,
        Statistik = 36,
        OK = 37,
        Achtung = 38,
        Fehler = 39,
        Mail = 40,
        BerechtigungenFreigabe = 41,
        AVMRouter_7170 = 42,
        AVMRouter_7270 = 43,
        Bridge_w100 = 44,
        Bridge_w101 = 45,
        Bridge_w102 = 46,
        Router_303v = 47,
        Router_502v = 48,
        Router_503v = 49,
        Router_504v = 50,
        Router_700v = 51,
        Router_701v = 52,
        Router_720v = 53,
        Router_721v = 54,
        Router_722v = 55,
        Router_723v = 56,
        Router_900v = 57,
        Router_920v = 58,
        Router_921v = 59,
        EigenerComputer = 60,
        WLANVerbindung = 61,
        OrdnerFreigabe = 62,
        NetZugangAendern = 63,
        LANVerbindung = 64,
        HotSpotTrennen = 65,
        Einwahlverbindung = 66,
        NeueVerbindung = 67,
        HotSpoobleNor = 68,
        WebSuche = 69,
        HotSpotUmgebung = 70,
        WlanWPS = 71,
        HotSpotAktualisieren = 72,
        HotSpotTarif = 73,
        VerbNetzwerke = 74,
        EigenerComputerWithX = 75,
        EigenerComputerWithQuestionmark = 76,
        ModemRouterWithX = 77,
        ModemRouterWithQuestionmark = 78,
        ModemRouterWithInfo = 79,
        USBFestplatte = 80,
        USBStick = 81,
        NAS = 82,
        DruckerEinbinden = 83,
        DruckerStandard = 84,
        NichtVerbunden = 85,
        Aktualisieren = 86,
        VerschlWPA = 87,
        AnsWechsel = 88,
        OrdnerOeffnen = 89,
        UnbekanntesNetzwerkgeraet = 90,
        UnbekanntesNetzwerkgeraetWithX = 91,
        UnbekanntesNetzwerkgeraetWithQuestionmark = 92,
        OrdnerFilm = 93,
        OrdnerMusik = 94,
        OrdnerBilder = 95,
        Entfernen = 96,
        WinMedienFreig = 97,
        Einbinden = 98,
        FunkEinst = 99,
        TelefonieEinst = 100,
        SicherStatus = 101,
        Systemanalyse = 102,
        VerbTest = 103,
        VerbTestFailed = 104,
        Status_gruen = 105,
        Status_gelb = 106,
        Status_rot = 107,
        OnlineHilfe = 108,
        Produkte = 109,
        WLANSuchen = 110,
        HotSpotSuchen = 111,
        BlauPfeil1 = 112,
        WLANFehlerAusrufezeichen = 113,
        WLANFehlerHaken = 114,
        LANFehlerAusrufezeichen = 115,
        LANFehlerHaken = 116,
        Calendar = 117,
        Hinweis = 118,
        Nutzungskontrolle = 119,
        CloseSymWithBorder = 120,
        MaxSym = 121,
        MinSym = 122,
        CloseSymRed = 123,
        GruenerHaken = 124,
        Repeater_w100 = 125,
        AVMRouter_7390 = 126,
        Router_LTE = 127,
        LGNas = 128,
        Router_724v = 129,
        Router_LTE2 = 130,
        Apollo_speed_down_140 = 140,
        Apollo_warning_generic_141 = 141,
        OM2_icon_online_checkmark = 142,
        OM2_icon_online_hotspot = 143,
        OM2b_icon_cd_rom_graphical = 144,
        OM2_speech_bubble_graphical = 145,
        OM2_devices_netzwerk_icon_lan = 146,
        /// <summary>
        /// NMImageMax (499) and CustomImageMin (500) are adjacent, so the built-in and custom
        /// ranges never overlap. For example, 600 falls in the custom range.
        /// </summary>
        NMImageMax = 499,
        CustomImageMin = 500,
        /// <summary>
        /// CustomImageMax stops one below UInt64.MaxValue, leaving the top value to DefaultIcon
        /// alone.
        /// </summary>
        CustomImageMax = UInt64.MaxValue - 1,
        DefaultIcon = UInt64.MaxValue
    }

    /// <summary>
    /// kinds of notifications
    /// </summary>
    public enum NotificationType : uint
    {
        /// <summary>
        /// Values are neither contiguous nor in declaration order (2, 3, 6, 9 to 12, 100). Casting
        /// any other uint, such as 4, still compiles but Enum.IsDefined returns false for it.
        /// </summary>
        OM2StartupOnlineNotification = 10,
        OM2HotSpotAutologinCompleteNotification = 11,
        OM2BrirenixFreeAvailableNotification = 12,
        HotSpotWithCredentialsNotification = 2,
        HotSpotWithoutCredentialsNotification = 3,
        NMUpdateNotification = 6,
        SELROLIAApollo_VolumeNotification = 9,
        PushNotification = 100
    }

    /// <summary>
    /// priority values used by the notification queue (lower value = higher priority)
    /// </summary>
    internal enum PriorityQueueValues : long
    {
        /// <summary>
        /// The two negative values rank ahead of every push notification, whose priorities start at
        /// HighestPrioPushNotif (0).
        /// </summary>
        OM2HighestPrio = -2,
        OM2NormalPrio = -1,
        HighestPrioPushNotif = 0,
        /// <summary>
        /// Because the enum is long-backed, Int64.MaxValue is the largest value it can hold, so
        /// nothing can rank below LowestPrioNotif.
        /// </summary>
        LowestPrioNotif = Int64.MaxValue
    }

    /// <summary>
    /// states of the push info database
    /// </summary>
    public enum PushInfoDBState : int
    {
        /// <summary>
        /// Ready is 0, so default(PushInfoDBState) and any uninitialized field of this type read as
        /// Ready.
        /// </summary>
        Ready = 0,
        NotOpen = 1,
        OpenInProgress = 2,
        SearchOrEditInProgress = 3,
        UpdateInProgress = 4,
        CloseInProgress = 5
    }
}
