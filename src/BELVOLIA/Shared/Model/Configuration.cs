/*
 * Exposes the application's user preferences and stored credentials through IConfiguration by
 * forwarding each property to one of two stores: ConfigUser for ordinary preferences and UI state,
 * and SecureStore for user names, passwords, PINs, device keys and a few flags. Setting values are
 * not held in instance fields; the only instance state is the set of event subscriptions. Some
 * setters compare the incoming value with the stored one and raise change events, some before the
 * write and some after, so hotspot, visibility, notification and login-status subscribers can
 * react. It also keeps the user autostart link in line with the StartOnWindowsStart preference,
 * using a link name taken from the running application object.
 */
using System;
using System.Diagnostics;

using System.Windows;

using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;

using ObmeRia.Model;
using ObmeRia.View.Helper;
using LORRAVEX.Model;
using BELVOLIA.Pages;
using BELVOLIA.Shared.Settings;
using BELVOLIA.Shared.View.Helper;


namespace BELVOLIA.Shared.Model
{
    /// <summary>
    /// Setting values live in ConfigUser and SecureStore rather than in fields here, so a freshly
    /// constructed Configuration reads whatever those stores currently hold.
    /// </summary>
    public class Configuration : IConfiguration
    {
        public Configuration()
        {
        }

        /// <summary>
        /// Applies the saved StartOnWindowsStart preference to the actual autostart link, creating
        /// or deleting it as needed; for example, with the preference true and no valid link
        /// present, a link is created. The boolean returned is true whatever the link operation
        /// reports.
        /// </summary>
        public bool ValidateAndCorrectSettings()
        {
            bool startOnWindowsStartSettingApplied;
            startOnWindowsStartSettingApplied = StartOnWindowsStart;
            bool currentState;
            // The outcome of the link update is kept only in this local; whether the link now
            // matches can be checked afterwards with IsStartOnWindowsStartInUserAutostart.
            currentState = SetStartOnWindowsStartInUserAutostart(startOnWindowsStartSettingApplied);

            return true;
        }

        /// <summary>
        /// Reports whether the autostart link named by the running application exists and is valid
        /// for the executing program. Returns false when Application.Current does not implement
        /// ITAHMAppModelMain or when the link name is null or empty.
        /// </summary>
        public bool IsStartOnWindowsStartInUserAutostart()
        {
            bool result = false;
            string linkName = string.Empty;

            // The as cast yields null instead of throwing when the current application object is
            // of another type, and Application.Current itself is null when no WPF application
            // exists; in both cases linkName stays empty and the result is false.
            ITAHMAppModelMain app = Application.Current as ITAHMAppModelMain;
            if (app != null)
            {
                // The link data is queried on every call instead of being cached, so the name used
                // always comes from the app model at that moment.
                linkName = app.GetLorravexAutostartLinkData().LinkName;
            }

            if (!string.IsNullOrEmpty(linkName))
            {
                // Validity is judged by Autostart using the link name and
                // Misc.ExecutingShortFileNameWoExt; the same argument set is passed to CreateLink
                // in SetStartOnWindowsStartInUserAutostart, so both methods describe the link
                // identically.
                result = Autostart.IsValidLink(linkName, null, Misc.ExecutingShortFileNameWoExt, null, null);
            }

            return result;
        }

        /// <summary>
        /// Brings the autostart link into the state given by activate and returns true when it ends
        /// there. Activating an already valid link, or deactivating a missing one, succeeds without
        /// touching anything, so repeated calls are harmless. Without a link name the method
        /// returns false whichever way activate points.
        /// </summary>
        public bool SetStartOnWindowsStartInUserAutostart(bool activate)
        {
            bool result = false;

            string linkName = string.Empty;

            ITAHMAppModelMain app = Application.Current as ITAHMAppModelMain;
            if (app != null)
            {
                linkName = app.GetLorravexAutostartLinkData().LinkName;
            }

            if (!string.IsNullOrEmpty(linkName))
            {
                if (activate)
                {
                    // An existing but invalid link is not deleted first; CreateLink is called with
                    // true as its last argument in that case as well as when no link exists at
                    // all.
                    bool isValidLink = Autostart.IsValidLink(linkName, null, Misc.ExecutingShortFileNameWoExt, null, null);
                    if (!isValidLink)
                    {
                        // Only ERROR_SUCCESS counts as success; any other system error code from
                        // CreateLink makes the method return false.
                        result = Autostart.CreateLink(linkName, null, Misc.ExecutingShortFileNameWoExt, null, null, true) == SystemErrorCodes.ERROR_SUCCESS;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    // Deactivation checks only that a link with this name exists, not that it is
                    // valid, so even a link IsValidLink would reject is removed.
                    bool linkExists = Autostart.LinkExists(linkName);
                    if (linkExists)
                    {
                        result = Autostart.DeleteLink(linkName) == SystemErrorCodes.ERROR_SUCCESS;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the user preferences through ConfigUser.Reset and reports true without inspecting
        /// any outcome.
        /// </summary>
        public bool ResetConfigUser()
        {
            ConfigUser.Reset();
            return true;
        }

        public bool ResetSecureStore()
        {
            bool result = false;
            result = SecureStore.Reset();
            return true;
        }


        /// <summary>
        /// IConfiguration Members
        /// </summary>
        /// <value>The last active page ID app stack.</value>

        #region IConfiguration Members

        public PageIDApp[] LastActivePageIDAppStack
        {
            // The page stack is stored and returned as given; this class does not check its
            // contents.
            get { return ConfigUser.LastActivePageIDAppStack; }
            set { ConfigUser.LastActivePageIDAppStack = value; }
        }

        public bool IsFirstApplicationStart
        {
            get { return ConfigUser.IsFirstApplicationStart; }
            set { ConfigUser.IsFirstApplicationStart = value; }
        }

        #endregion


        /// <summary>
        /// IConfiguration SecureStore hotspot related Members
        /// </summary>
        /// <value>The medien center user.</value>

        #region IConfiguration Members

        public string MedienCenterUser
        {
            // The credential properties in this region read and write SecureStore directly and
            // raise no change event, unlike the hotspot credentials further down.
            get { return SecureStore.MedienCenterUser; }
            set { SecureStore.MedienCenterUser = value; }
        }

        public string MedienCenterPassword
        {
            get { return SecureStore.MedienCenterPassword; }
            set { SecureStore.MedienCenterPassword = value; }
        }

        public string MeineDiensteUser
        {
            get { return SecureStore.MeineDiensteUser; }
            set { SecureStore.MeineDiensteUser = value; }
        }

        public string MeineDienstePassword
        {
            get { return SecureStore.MeineDienstePassword; }
            set { SecureStore.MeineDienstePassword = value; }
        }

        public string BandbreitenAnalyseUser
        {
            get { return SecureStore.BandbreitenAnalyseUser; }
            set { SecureStore.BandbreitenAnalyseUser = value; }
        }

        public string BandbreitenAnalysePassword
        {
            get { return SecureStore.BandbreitenAnalysePassword; }
            set { SecureStore.BandbreitenAnalysePassword = value; }
        }

        public string EMailUser
        {
            get { return SecureStore.EMailUser; }
            set { SecureStore.EMailUser = value; }
        }

        public string EMailKennwort
        {
            get { return SecureStore.EMailKennwort; }
            set { SecureStore.EMailKennwort = value; }
        }

        #endregion

        /// IConfiguration SecureStore Speedport_Entry_1_Device related Members
        #region IConfiguration SecureStore Speedport_Entry_1_Device-related Members.

        /// <summary>To get a notification when the password changes, you can listen to this event.</summary>
        event EventHandler IConfiguration.Speedport_Entry_1_Device_PWDChanged
        {
            // The explicit interface event forwards add and remove to the public event, so
            // handlers attached through IConfiguration or through the class share one invocation
            // list and are all called by OnSpeedport_Entry_1_Device_PWDChanged.
            add { this.Speedport_Entry_1_Device_PWDChanged += value; }
            remove { this.Speedport_Entry_1_Device_PWDChanged -= value; }
        }

        /// <summary>To get a notification when the password changes, you can listen to this event.</summary>
        public event EventHandler Speedport_Entry_1_Device_PWDChanged;

        private void OnSpeedport_Entry_1_Device_PWDChanged()
        {
            // Copying the delegate to a local before the null check keeps the call working if
            // another thread removes the last handler between the check and the invocation.
            EventHandler handler = this.Speedport_Entry_1_Device_PWDChanged;
            if (handler != null) handler(this, new EventArgs());
        }

        public string Speedport_Entry_1_Device_PWD
        {
            get { return SecureStore.Speedport_Entry_1_Device_PWD; }
            // The event is raised after the new password is stored, so handlers reading this
            // property see the new value; it fires on every set, even when the value is unchanged.
            set { SecureStore.Speedport_Entry_1_Device_PWD = value; OnSpeedport_Entry_1_Device_PWDChanged(); }
        }

        public string Speedport_Entry_1_Device_MAC
        {
            get { return SecureStore.Speedport_Entry_1_Device_MAC; }
            // Setting the MAC raises the same password-changed event, so its subscribers also hear
            // about MAC updates, again on every set.
            set { SecureStore.Speedport_Entry_1_Device_MAC = value; OnSpeedport_Entry_1_Device_PWDChanged(); }
        }
        #endregion



        /// IConfiguration SecureStore Fritzbox_Entry_1_Device related Members
        #region IConfiguration SecureStore Fritzbox_Entry_1_Device-related Members.

        /// <summary>To get a notification when stuff changes, you can listen to this event.</summary>
        event EventHandler IConfiguration.Fritzbox_Entry_1_Device_Data_Changed
        {
            // Same forwarding as the Speedport event: interface and class subscribers share one
            // list.
            add { this.Fritzbox_Entry_1_Device_Data_Changed += value; }
            remove { this.Fritzbox_Entry_1_Device_Data_Changed -= value; }
        }

        /// <summary>To get a notification when stuff changes, you can listen to this event.</summary>
        public event EventHandler Fritzbox_Entry_1_Device_Data_Changed;

        private void OnFritzbox_Entry_1_Device_Data_Changed()
        {
            EventHandler handler = this.Fritzbox_Entry_1_Device_Data_Changed;
            if (handler != null) handler(this, new EventArgs());
        }

        public string Fritzbox_Entry_1_Device_MAC
        {
            get { return SecureStore.Fritzbox_Entry_1_Device_MAC; }
            // Each of the three Fritzbox setters stores first and then raises the shared
            // data-changed event unconditionally; setting MAC, password and user name in a row
            // raises it three times.
            set { SecureStore.Fritzbox_Entry_1_Device_MAC = value; OnFritzbox_Entry_1_Device_Data_Changed(); }
        }

        public string Fritzbox_Entry_1_Device_PWD
        {
            get { return SecureStore.Fritzbox_Entry_1_Device_PWD; }
            set { SecureStore.Fritzbox_Entry_1_Device_PWD = value; OnFritzbox_Entry_1_Device_Data_Changed(); }
        }

        public string Fritzbox_Entry_1_Device_Username
        {
            get { return SecureStore.Fritzbox_Entry_1_Device_Username; }
            set { SecureStore.Fritzbox_Entry_1_Device_Username = value; OnFritzbox_Entry_1_Device_Data_Changed(); }
        }
        #endregion



        #region IConfiguration SecureStore MeinSpeedport related Members

        public string MeinSpeedport_WLANSSID
        {
            get { return SecureStore.MeinSpeedport_WLANSSID; }
            // The WLAN values go to SecureStore without raising any event.
            set { SecureStore.MeinSpeedport_WLANSSID = value; }
        }

        public string MeinSpeedport_WLANPassword
        {
            get { return SecureStore.MeinSpeedport_WLANPassword; }
            set { SecureStore.MeinSpeedport_WLANPassword = value; }
        }

        #endregion

        #region IConfiguration Hotspot-related Members

        public bool HS_Using_Enabled
        {
            get { return ConfigUser.HS_Using_Enabled; }
            set
            {
                // The comparison and the event come before the write, so handlers run while
                // ConfigUser still holds the old value; a handler reading HS_Using_Enabled at that
                // moment sees the previous setting. Assigning the value already stored raises
                // nothing.
                if (value != ConfigUser.HS_Using_Enabled) OnGenericHotspotData_StatusChanged();
                ConfigUser.HS_Using_Enabled = value;
            }
        }

        public bool StartTMobVPN
        {
            // Although grouped with the hotspot settings, this flag is kept in SecureStore, not
            // ConfigUser.
            get { return SecureStore.StartTMobVPN; }
            set { SecureStore.StartTMobVPN = value; }
        }

        public bool Notif_StartupOnline
        {
            get { return ConfigUser.Notif_StartupOnline; }
            set
            {
                // The change is detected before the write but the event is raised only after the
                // store is updated, so handlers reading Notif_StartupOnline see the new value.
                bool changed = false;
                if (value != ConfigUser.Notif_StartupOnline) changed = true;
                ConfigUser.Notif_StartupOnline = value;
                if (changed) OnGen_Notif_StartupOnline_config_Changed();
            }
        }

        public DateTime Notif_HotSpotWithCredBlockedUntil
        {
            // The BlockedUntil timestamps are plain pass-throughs; any comparison with the current
            // time happens in the code that reads them.
            get { return ConfigUser.Notif_HotSpotWithCredBlockedUntil; }
            set { ConfigUser.Notif_HotSpotWithCredBlockedUntil = value; }
        }

        public DateTime Notif_HotSpotWithoutCredBlockedUntil
        {
            get { return ConfigUser.Notif_HotSpotWithoutCredBlockedUntil; }
            set { ConfigUser.Notif_HotSpotWithoutCredBlockedUntil = value; }
        }

        public DateTime Notif_HotSpotAutologinBlockedUntil
        {
            get { return ConfigUser.Notif_HotSpotAutologinBlockedUntil; }
            set { ConfigUser.Notif_HotSpotAutologinBlockedUntil = value; }
        }

        public DateTime Notif_UpdateAvailableBlockedUntil
        {
            get { return ConfigUser.Notif_UpdateAvailableBlockedUntil; }
            set { ConfigUser.Notif_UpdateAvailableBlockedUntil = value; }
        }

        public DateTime Notif_BrirenixFreeBlockedUntil
        {
            get { return ConfigUser.Notif_BrirenixFreeBlockedUntil; }
            set { ConfigUser.Notif_BrirenixFreeBlockedUntil = value; }
        }

        public string Mbn_saved_PIN
        {
            // The saved PIN and SIM identifier are kept in SecureStore, while the auto-connect
            // flag below lives in ConfigUser.
            get { return SecureStore.Mbn_saved_PIN; }
            set { SecureStore.Mbn_saved_PIN = value; }
        }

        public string Mbn_saved_SimIccID
        {
            get { return SecureStore.Mbn_saved_SimIccID; }
            set { SecureStore.Mbn_saved_SimIccID = value; }
        }

        public bool Mbn_Auto_Connect_Enabled
        {
            get { return ConfigUser.Mbn_Auto_Connect_Enabled; }
            set { ConfigUser.Mbn_Auto_Connect_Enabled = value; }
        }

        public DateTime WhenWasSELROLIAServicesShownToUser
        {
            get { return ConfigUser.WhenWasSELROLIAServicesShownToUser; }
            set { ConfigUser.WhenWasSELROLIAServicesShownToUser = value; }
        }

        public uint NumberOfOnlineManagerStarts
        {
            get { return ConfigUser.NumberOfOnlineManagerStarts; }
            set { ConfigUser.NumberOfOnlineManagerStarts = value; }
        }

        public bool MiniNMVisibility
        {
            get { return ConfigUser.MiniNMVisibility; }
            set
            {
                bool changed = false;
                // For example, assigning true while false is stored writes true and then raises
                // MiniNMVisibilityChanged with true; assigning true again raises nothing.
                if (value != ConfigUser.MiniNMVisibility) changed = true;
                ConfigUser.MiniNMVisibility = value;
                if (changed) OnMiniNMVisibilityChanged(value);
            }
        }

        public WINDOWPLACEMENTWrapper MiniNMWndPlacement
        {
            // Window placements are stored as the WINDOWPLACEMENTWrapper objects given, with no
            // check on their values here.
            get { return ConfigUser.MiniNMWndPlacement; }
            set { ConfigUser.MiniNMWndPlacement = value; }
        }

        public SELROLIAServicesLoginVerificationStatus MedienCenterLoginStatus
        {
            get
            {
                // Missing credentials override the stored status: with a user name set but a null
                // or empty password, the getter returns Invalid_no_login_data whatever ConfigUser
                // holds, and the stored status shows again once both values are non-empty.
                if (string.IsNullOrEmpty(MedienCenterUser) || string.IsNullOrEmpty(MedienCenterPassword))
                    return SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
                return ConfigUser.MedienCenterLoginStatus;
            }
            set
            {
                // The raw status is written even when credentials are missing, and
                // MedienCenterLoginStatusChanged fires on every assignment, including repeats; its
                // argument is the assigned value, which can differ from what the getter then
                // returns.
                ConfigUser.MedienCenterLoginStatus = value;
                OnMedienCenterLoginStatusChanged(value);
            }
        }

        public SELROLIAServicesLoginVerificationStatus MeineDiensteLoginStatus
        {
            get
            {
                if (string.IsNullOrEmpty(MeineDiensteUser) || string.IsNullOrEmpty(MeineDienstePassword))
                    return SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
                return ConfigUser.MeineDiensteLoginStatus;
            }
            set
            {
                // The MeineDienste and BandbreitenAnalyse status setters raise no event; only
                // MedienCenter status assignments are published.
                ConfigUser.MeineDiensteLoginStatus = value;
            }
        }

        public SELROLIAServicesLoginVerificationStatus BandbreitenAnalyseLoginStatus
        {
            get
            {
                if (string.IsNullOrEmpty(BandbreitenAnalyseUser) || string.IsNullOrEmpty(BandbreitenAnalysePassword))
                    return SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
                return ConfigUser.BandbreitenAnalyseLoginStatus;
            }
            set
            {
                ConfigUser.BandbreitenAnalyseLoginStatus = value;
            }
        }

        public DateTime LastBandbreitenAnalyse
        {
            get { return ConfigUser.LastBandbreitenAnalyse; }
            set { ConfigUser.LastBandbreitenAnalyse = value; }
        }

        public string LastAccessType
        {
            get { return ConfigUser.LastAccessType; }
            set { ConfigUser.LastAccessType = value; }
        }

        public bool LastFastPathEnabled
        {
            get { return ConfigUser.LastFastPathEnabled; }
            set { ConfigUser.LastFastPathEnabled = value; }
        }

        public long LastUpstream
        {
            get { return ConfigUser.LastUpstream; }
            set { ConfigUser.LastUpstream = value; }
        }

        public long LastDownstream
        {
            get { return ConfigUser.LastDownstream; }
            set { ConfigUser.LastDownstream = value; }
        }

        public bool UsageDataReportingEnabled
        {
            get { return ConfigUser.UsageDataReportingEnabled; }
            set
            {
                bool oldValue = value;
                bool newValue = ConfigUser.UsageDataReportingEnabled;
                // The value is stored without raising any change event.
                ConfigUser.UsageDataReportingEnabled = value;
            }
        }

        public bool StartOnWindowsStart
        {
            // Assigning this preference only stores it; the autostart link itself is adjusted when
            // ValidateAndCorrectSettings runs or SetStartOnWindowsStartInUserAutostart is called.
            get { return ConfigUser.StartOnWindowsStart; }
            set { ConfigUser.StartOnWindowsStart = value; }
        }

        public bool ShowDeskbandOnStart
        {
            get { return ConfigUser.ShowDeskbandOnStart; }
            set { ConfigUser.ShowDeskbandOnStart = value; }
        }

        public bool ShowProgramUpdateInfo
        {
            get { return ConfigUser.ShowProgramUpdateInfo; }
            set { ConfigUser.ShowProgramUpdateInfo = value; }
        }

        public uint UpdateNextLoadInterval
        {
            get { return ConfigUser.UpdateNextLoadInterval; }
            set { ConfigUser.UpdateNextLoadInterval = value; }
        }

        public bool ShowFAQUpdateInfo
        {
            get { return ConfigUser.ShowFAQUpdateInfo; }
            set { ConfigUser.ShowFAQUpdateInfo = value; }
        }

        public bool MinimizeAfterStart
        {
            get { return ConfigUser.MinimizeAfterStart; }
            set { ConfigUser.MinimizeAfterStart = value; }
        }

        public bool ShowWarnings
        {
            get { return ConfigUser.ShowWarnings; }
            set { ConfigUser.ShowWarnings = value; }
        }

        public bool MinimizeOnClose
        {
            get { return ConfigUser.MinimizeOnClose; }
            set { ConfigUser.MinimizeOnClose = value; }
        }

        public bool ShowInactiveNetworkDevices
        {
            get { return ConfigUser.ShowInactiveNetworkDevices; }
            set
            {
                // The event is raised before the write, so handlers get the new value in the event
                // arguments while ShowInactiveNetworkDevices still returns the old one.
                if (value != ConfigUser.ShowInactiveNetworkDevices)
                    OnShowInactiveNetworkDevicesChanged(value);

                ConfigUser.ShowInactiveNetworkDevices = value;
            }
        }

        public bool ShowHotSpotAvailableNotification
        {
            get { return ConfigUser.ShowHotSpotAvailableNotification; }
            set { ConfigUser.ShowHotSpotAvailableNotification = value; }
        }

        public WINDOWPLACEMENTWrapper GuiWndPlacement
        {
            get { return ConfigUser.GuiWndPlacement; }
            set { ConfigUser.GuiWndPlacement = value; }
        }

        public bool ShowConnectInfoHint
        {
            get { return ConfigUser.ShowConnectInfoHint; }
            set { ConfigUser.ShowConnectInfoHint = value; }
        }

        public bool ShowPushNotifications
        {
            get { return ConfigUser.ShowPushNotifications; }
            set { ConfigUser.ShowPushNotifications = value; }
        }

        public bool OpenDefaultBrowserAfterStart
        {
            get { return ConfigUser.OpenDefaultBrowserAfterStart; }
            set { ConfigUser.OpenDefaultBrowserAfterStart = value; }
        }

        public bool OpenDefaultWebsiteAfterStart
        {
            get { return ConfigUser.OpenDefaultWebsiteAfterStart; }
            set { ConfigUser.OpenDefaultWebsiteAfterStart = value; }
        }

        public bool OpenMailProgramAfterStart
        {
            get { return ConfigUser.OpenMailProgramAfterStart; }
            set { ConfigUser.OpenMailProgramAfterStart = value; }
        }

        public bool OpenCustomProgramAfterStart
        {
            get { return ConfigUser.OpenCustomProgramAfterStart; }
            set { ConfigUser.OpenCustomProgramAfterStart = value; }
        }

        public string CustomProgramExecutionPath
        {
            // The path is stored as given; this class neither checks that it exists nor launches
            // it.
            get { return ConfigUser.CustomProgramExecutionPath; }
            set { ConfigUser.CustomProgramExecutionPath = value; }
        }

        public DateTime LasobleNorUpdateCheck
        {
            get { return ConfigUser.LasobleNorUpdateCheck; }
            set { ConfigUser.LasobleNorUpdateCheck = value; }
        }

        public StartAppMode StartAppMode
        {
            get { return ConfigUser.StartAppMode; }
            set { ConfigUser.StartAppMode = value; }
        }


        public StartAppState StartAppState
        {
            get { return ConfigUser.StartAppState; }
            set { ConfigUser.StartAppState = value; }
        }


        public bool StartAppMenu
        {
            get { return ConfigUser.StartAppMenu; }
            set { ConfigUser.StartAppMenu = value; }
        }

        public ScanMode ServiceScanMode
        {
            get { return ConfigUser.ServiceScanMode; }
            set { ConfigUser.ServiceScanMode = value; }

        }


        public StatusViewMode StatusViewMode
        {
            get { return ConfigUser.StatusViewMode; }
            set { ConfigUser.StatusViewMode = value; }

        }

        public DateTime LastProgramUsedDorroLor
        {
            get { return ConfigUser.LastProgramUsedDorroLor; }
            set { ConfigUser.LastProgramUsedDorroLor = value; }
        }

        public DateTime LastalvoZoOnline
        {
            get { return ConfigUser.LastalvoZoOnline; }
            set { ConfigUser.LastalvoZoOnline = value; }
        }

        public bool HotSpotSettingsAutoUpdate
        {
            get { return ConfigUser.HotSpotSettingsAutoUpdate; }
            set { ConfigUser.HotSpotSettingsAutoUpdate = value; }
        }

        public bool HotSpotSettingsWantRoamingpartners
        {
            get { return ConfigUser.HotSpotSettingsWantRoamingpartners; }
            set { ConfigUser.HotSpotSettingsWantRoamingpartners = value; }
        }

        public string[] HotSpotSettingsCountrySelection
        {
            get { return ConfigUser.HotSpotSettingsCountrySelection; }
            set { ConfigUser.HotSpotSettingsCountrySelection = value; }
        }

        public DateTime HotSpotSettingsLastUpdateCheck
        {
            get { return ConfigUser.HotSpotSettingsLastUpdateCheck; }
            set { ConfigUser.HotSpotSettingsLastUpdateCheck = value; }
        }

        /// <summary>
        /// Implemented explicitly, this interval is reachable only through an IConfiguration
        /// reference, not through a variable typed as Configuration.
        /// </summary>
        uint IConfiguration.HSDBUpdateNextLoadInterval
        {
            get { return ConfigUser.HSDBUpdateNextLoadInterval; }
            set { ConfigUser.HSDBUpdateNextLoadInterval = value; }
        }

        /// <summary>
        /// Page visual states are stored through ConfigUser as given.
        /// </summary>
        public Pages.PageConnCnfNetw2.VisualStateConnCnfNetw2 VisualStateConnCnfNetw2
        {
            get { return ConfigUser.VisualStateConnCnfNetw2; }
            set { ConfigUser.VisualStateConnCnfNetw2 = value; }
        }

        public IVisualStateNetworkOverview VisualStateNetworkOverview
        {
            get { return ConfigUser.VisualStateNetworkOverview; }
            set { ConfigUser.VisualStateNetworkOverview = value; }
        }

        public Pages.PageShares.VisualStateShares VisualStateShares
        {
            get { return ConfigUser.VisualStateShares; }
            set { ConfigUser.VisualStateShares = value; }
        }

        /// <summary>
        /// Nested delegate used by the two bool change events below; the event arguments carry the
        /// newly assigned value.
        /// </summary>
        public delegate void ConfigurationBoolHandler(object sender, ConfigurationChangedEventArgs<bool> e);

        #endregion

        /// <summary>
        /// IConfiguration Generic Local Access entries
        /// </summary>

        #region IConfiguration Members

        public event ConfigurationBoolHandler ShowInactiveNetworkDevicesChanged;

        private void OnShowInactiveNetworkDevicesChanged(bool newValue)
        {
            // Raised only from the ShowInactiveNetworkDevices setter, and only when the value
            // differs from the stored one.
            if (ShowInactiveNetworkDevicesChanged != null)
                ShowInactiveNetworkDevicesChanged(this, new ConfigurationChangedEventArgs<bool>(newValue));
        }


        public event ConfigurationBoolHandler MiniNMVisibilityChanged;

        /// <summary>
        /// Called from the MiniNMVisibility setter after the write, and only when the value
        /// actually changed.
        /// </summary>
        private void OnMiniNMVisibilityChanged(bool newValue)
        {
            if (MiniNMVisibilityChanged != null)
                MiniNMVisibilityChanged(this, new ConfigurationChangedEventArgs<bool>(newValue));
        }


        /// <summary>To get a notification when this value changes, you can listen to this event.</summary>
        event EventHandler IConfiguration.Notif_StartupOnline_config_Changed
        {
            // The interface event Notif_StartupOnline_config_Changed maps onto the differently
            // named public event Gen_Notif_StartupOnline_config_Changed, so subscribers under
            // either name are called together.
            add { this.Gen_Notif_StartupOnline_config_Changed += value; }
            remove { this.Gen_Notif_StartupOnline_config_Changed -= value; }
        }

        /// <summary>To get a notification when this value changes, you can listen to this event.</summary>
        public event EventHandler Gen_Notif_StartupOnline_config_Changed;

        private void OnGen_Notif_StartupOnline_config_Changed()
        {
            EventHandler handler = this.Gen_Notif_StartupOnline_config_Changed;
            if (handler != null) handler(this, new EventArgs());
        }


        /// <summary>
        /// Handler type whose arguments carry the newly assigned login status.
        /// </summary>
        public delegate void ConfigurationMedienCenterLoginStatusHandler(object sender, ConfigurationChangedEventArgs<SELROLIAServicesLoginVerificationStatus> e);

        public event ConfigurationMedienCenterLoginStatusHandler MedienCenterLoginStatusChanged;

        private void OnMedienCenterLoginStatusChanged(SELROLIAServicesLoginVerificationStatus value)
        {
            if (MedienCenterLoginStatusChanged != null)
                MedienCenterLoginStatusChanged(this, new ConfigurationChangedEventArgs<SELROLIAServicesLoginVerificationStatus>(value));
        }

        #endregion


        #region HotSpot ACCESS CONFIG treatment

        public IHotspotDefaultConfiguration HotspotDefaultConfig
        {
            // Each read builds a new HotspotDefaultConfiguration from this instance, so two reads
            // return two distinct objects.
            get { return new HotspotDefaultConfiguration(this); }
            // The setter needs the concrete HotspotDefaultConfiguration type: any other
            // IHotspotDefaultConfiguration implementation makes the cast throw
            // InvalidCastException, and null passes the cast but throws NullReferenceException on
            // the SerializeToConfig call.
            set { ((HotspotDefaultConfiguration)value).SerializeToConfig(this); }
        }


        public string UsernameTalvoZo
        {
            get { return SecureStore.UsernameTalvoZo; }
            set
            {
                // Each hotspot credential and auto-login setter in this region follows the same
                // order: compare with the stored value, raise GenericHotspotData_StatusChanged if
                // it differs, then store. String inequality is ordinal and case-sensitive, so
                // changing only the letter case counts as a change.
                if (value != SecureStore.UsernameTalvoZo) OnGenericHotspotData_StatusChanged();
                SecureStore.UsernameTalvoZo = value;
            }
        }

        public string PasswordTalvoZo
        {
            get { return SecureStore.PasswordTalvoZo; }
            set
            {
                if (value != SecureStore.PasswordTalvoZo) OnGenericHotspotData_StatusChanged();
                SecureStore.PasswordTalvoZo = value;
            }
        }

        public bool AutoLoginTalvoZo
        {
            get { return ConfigUser.AutoLoginTalvoZo; }
            set
            {
                if (value != ConfigUser.AutoLoginTalvoZo) OnGenericHotspotData_StatusChanged();
                ConfigUser.AutoLoginTalvoZo = value;
            }
        }


        public string UsernameObleNor
        {
            get { return SecureStore.UsernameObleNor; }
            set
            {
                if (value != SecureStore.UsernameObleNor) OnGenericHotspotData_StatusChanged();
                SecureStore.UsernameObleNor = value;
            }
        }

        public string PasswordObleNor
        {
            get { return SecureStore.PasswordObleNor; }
            set
            {
                if (value != SecureStore.PasswordObleNor) OnGenericHotspotData_StatusChanged();
                SecureStore.PasswordObleNor = value;
            }
        }

        public bool AutoLoginObleNor
        {
            get { return ConfigUser.AutoLoginObleNor; }
            set
            {
                if (value != ConfigUser.AutoLoginObleNor) OnGenericHotspotData_StatusChanged();
                ConfigUser.AutoLoginObleNor = value;
            }
        }


        public string UsernameHotSpotPass
        {
            get { return SecureStore.UsernameHotSpotPass; }
            set
            {
                if (value != SecureStore.UsernameHotSpotPass) OnGenericHotspotData_StatusChanged();
                SecureStore.UsernameHotSpotPass = value;
            }
        }

        public string PasswordHotSpotPass
        {
            get { return SecureStore.PasswordHotSpotPass; }
            set
            {
                if (value != SecureStore.PasswordHotSpotPass) OnGenericHotspotData_StatusChanged();
                SecureStore.PasswordHotSpotPass = value;
            }
        }

        public bool AutoLoginHotSpotPass
        {
            get { return ConfigUser.AutoLoginHotSpotPass; }
            set
            {
                if (value != ConfigUser.AutoLoginHotSpotPass) OnGenericHotspotData_StatusChanged();
                ConfigUser.AutoLoginHotSpotPass = value;
            }
        }


        public StandardHotSpots StandardHotSpot
        {
            get { return ConfigUser.StandardHotSpot; }
            set
            {
                // StandardHotSpot uses the same compare-then-raise order; assigning the value
                // already stored leaves subscribers silent.
                if (value != ConfigUser.StandardHotSpot) OnGenericHotspotData_StatusChanged();
                ConfigUser.StandardHotSpot = value;
            }
        }

        public bool HotSpotDataChanged
        {
            get { return ConfigUser.HotSpotDataChanged; }
            // Unlike the other hotspot setters, this one raises the event on every assignment,
            // before storing, even when the flag does not change; assigning false still notifies.
            set { OnGenericHotspotData_StatusChanged(); ConfigUser.HotSpotDataChanged = value; }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to either DebugOut overload are removed at
        /// compile time unless the calling code defines DEBUG_OUT, and their argument expressions
        /// are then not evaluated either.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        protected void DebugOut(string str, params object[] args)
        {
        }

        [Conditional("DEBUG_OUT")]
        protected void DebugOut(string str)
        {
            // Prefixes each message so output from Configuration can be told apart from other
            // writers.
            OutputHelper.WriteLine("Configuration: " + str);
        }

        /// <summary>To get a notification when some hotspot data changes, you can listen to this event.</summary>
        event EventHandler IConfiguration.HotspotData_StatusChanged
        {
            // The interface event HotspotData_StatusChanged forwards to
            // GenericHotspotData_StatusChanged, which is fed by the hotspot setters in this region
            // and by HS_Using_Enabled.
            add { this.GenericHotspotData_StatusChanged += value; }
            remove { this.GenericHotspotData_StatusChanged -= value; }
        }

        /// <summary>To get a notification when some hotspot data changes, you can listen to this event.</summary>
        public event EventHandler GenericHotspotData_StatusChanged;

        private void OnGenericHotspotData_StatusChanged()
        {
            // EventArgs carry no data, so handlers must read the properties themselves; every
            // caller of this method raises it before writing the new value, so a handler reading
            // the changed property still gets the old one.
            EventHandler handler = this.GenericHotspotData_StatusChanged;
            if (handler != null) handler(this, new EventArgs());
        }

        #endregion
    }
}
