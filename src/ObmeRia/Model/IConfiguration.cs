/*
 * Declares the settings store the program reads and writes: per-service logins with a verification
 * status, hotspot credentials for each standard hotspot kind, window placements, start behaviour,
 * notification block times and values saved from the last internet status. All members but four
 * events and one method are get/set properties, so where a value persists is up to the
 * implementing class. The autostart setting has both a property and a separate method that reports
 * success as a bool.
 */
using System;
using LORRAVEX.Model;
using System.Windows;
using ObmeRia.View.Helper;

namespace ObmeRia.Model
{
    public interface IConfiguration
    {
        // MEdienCenter
        string MedienCenterUser { get; set; }
        /// <summary>
        /// Each service keeps the same triple of user, password and
        /// SELROLIAServicesLoginVerificationStatus side by side.
        /// </summary>
        string MedienCenterPassword { get; set; }
        SELROLIAServicesLoginVerificationStatus MedienCenterLoginStatus { get; set; }

        // MeineDienste
        string MeineDiensteUser { get; set; }
        string MeineDienstePassword { get; set; }
        SELROLIAServicesLoginVerificationStatus MeineDiensteLoginStatus { get; set; }

        // BandbreitenAnalyse
        string BandbreitenAnalyseUser { get; set; }
        string BandbreitenAnalysePassword { get; set; }
        SELROLIAServicesLoginVerificationStatus BandbreitenAnalyseLoginStatus { get; set; }

        // Hotspot
        IHotspotDefaultConfiguration HotspotDefaultConfig { get; set; }

        /// <summary>
        /// Credentials are held as one user, password and auto-login set per hotspot kind; TalvoZo,
        /// ObleNor and HotSpotPass match the same-named members of StandardHotSpots.
        /// </summary>
        string UsernameTalvoZo { get; set; }
        string UsernameObleNor { get; set; }
        string UsernameHotSpotPass { get; set; }
        string PasswordTalvoZo { get; set; }
        string PasswordObleNor { get; set; }
        string PasswordHotSpotPass { get; set; }
        bool AutoLoginTalvoZo { get; set; }
        bool AutoLoginObleNor { get; set; }
        bool AutoLoginHotSpotPass { get; set; }
        /// <summary>
        /// StandardHotSpots.None is 2, so an unset value here is TalvoZo (0), not None.
        /// </summary>
        StandardHotSpots StandardHotSpot { get; set; }
        bool HotSpotDataChanged { get; set; }
        event EventHandler HotspotData_StatusChanged;


        /// <summary>
        /// Each device entry declares an event next to its strings; which property changes raise it
        /// is decided by the implementation.
        /// </summary>
        event EventHandler Speedport_Entry_1_Device_PWDChanged;
        string Speedport_Entry_1_Device_MAC { get; set; }
        string Speedport_Entry_1_Device_PWD { get; set; }

        event EventHandler Fritzbox_Entry_1_Device_Data_Changed;
        string Fritzbox_Entry_1_Device_MAC { get; set; }
        string Fritzbox_Entry_1_Device_PWD { get; set; }
        string Fritzbox_Entry_1_Device_Username { get; set; }

        // User changes in main view
        string MeinSpeedport_WLANSSID { get; set; }
        string MeinSpeedport_WLANPassword { get; set; }
        string EMailKennwort { get; set; }
        string EMailUser { get; set; }

        // Using Hotspot Button allowed
        bool HS_Using_Enabled { get; set; }

        // TMobHS Settings
        bool StartTMobVPN { get; set; }

        // Sonstige Settings
        bool Notif_StartupOnline { get; set; }
        event EventHandler Notif_StartupOnline_config_Changed;
        /// <summary>
        /// These are DateTime values; an unset one holds DateTime.MinValue, which compares earlier
        /// than any other DateTime.
        /// </summary>
        DateTime Notif_HotSpotWithCredBlockedUntil { get; set; }
        DateTime Notif_HotSpotWithoutCredBlockedUntil { get; set; }
        DateTime Notif_HotSpotAutologinBlockedUntil { get; set; }
        DateTime Notif_UpdateAvailableBlockedUntil { get; set; }
        DateTime Notif_BrirenixFreeBlockedUntil { get; set; }
        StatusViewMode StatusViewMode { get; set; }

        // Mobile
        string Mbn_saved_PIN { get; set; }
        string Mbn_saved_SimIccID { get; set; }
        bool Mbn_Auto_Connect_Enabled { get; set; }

        bool IsFirstApplicationStart { get; set; }

        // Einstellungspunkt im Hauptfenster
        bool MinimizeAfterStart { get; set; }
        bool MinimizeOnClose { get; set; }
        bool OpenCustomProgramAfterStart { get; set; }
        bool OpenDefaultBrowserAfterStart { get; set; }
        bool OpenDefaultWebsiteAfterStart { get; set; }
        bool OpenMailProgramAfterStart { get; set; }
        string CustomProgramExecutionPath { get; set; }
        bool ShowConnectInfoHint { get; set; }
        bool ShowPushNotifications { get; set; }
        bool ShowFAQUpdateInfo { get; set; }
        bool ShowProgramUpdateInfo { get; set; }
        /// <summary>
        /// Typed uint, so the interval cannot be negative and 0 is its smallest value.
        /// </summary>
        uint UpdateNextLoadInterval { get; set; }

        // Warnungen
        bool ShowWarnings { get; set; }

        bool StartOnWindowsStart { get; set; }
        /// <summary>
        /// Unlike the StartOnWindowsStart property, this takes the wanted state as activate and
        /// returns whether it succeeded.
        /// </summary>
        bool SetStartOnWindowsStartInUserAutostart(bool activate);
        bool UsageDataReportingEnabled { get; set; }

        // Advanced
        // Who = Service (not in GUI)
        ScanMode ServiceScanMode { get; set; }
        bool ShowDeskbandOnStart { get; set; }

        // Infoportal
        uint NumberOfOnlineManagerStarts { get; set; }
        DateTime WhenWasSELROLIAServicesShownToUser { get; set; }
        DateTime LasobleNorUpdateCheck { get; set; }
        DateTime LastProgramUsedDorroLor { get; set; }
        DateTime LastalvoZoOnline { get; set; }

        bool ShowHotSpotAvailableNotification { get; set; }
        bool ShowInactiveNetworkDevices { get; set; }

        /// <summary>
        /// Placement is kept through WINDOWPLACEMENTWrapper, one here and a second one in
        /// MiniNMWndPlacement.
        /// </summary>
        WINDOWPLACEMENTWrapper GuiWndPlacement { get; set; }
        /// <summary>
        /// StartAppMode and StartAppState share the names for 0 and 1 but differ at 2, so a numeric
        /// cast turns LastState into Iconized.
        /// </summary>
        StartAppMode StartAppMode { get; set; }
        StartAppState StartAppState { get; set; }
        bool StartAppMenu { get; set; }

        bool HotSpotSettingsAutoUpdate { get; set; }
        bool HotSpotSettingsWantRoamingpartners { get; set; }
        string[] HotSpotSettingsCountrySelection { get; set; }
        DateTime HotSpotSettingsLastUpdateCheck { get; set; }
        uint HSDBUpdateNextLoadInterval { get; set; }



        // savings bei __updateInetStatus
        DateTime LastBandbreitenAnalyse { get; set; }// SELROLIA specific
        string LastAccessType { get; set; }
        bool LastFastPathEnabled { get; set; }
        Int64 LastUpstream { get; set; }
        Int64 LastDownstream { get; set; }

        bool MiniNMVisibility { get; set; }
        WINDOWPLACEMENTWrapper MiniNMWndPlacement { get; set; }
    }

    /// <summary>
    /// Main is 0, so an unset StatusViewMode reads as Main.
    /// </summary>
    public enum StatusViewMode
    {
        Main,
        Details
    }
}
