/*
 * Backs a WPF settings page by exposing most settings as MViewType values the view binds to. A
 * PropertyChanged handler on each such value passes the new value to the page logic object reached
 * through vml. Routed commands and custom command targets cover actions that are not plain values:
 * the update check, the program file picker, deleting service logins and choosing one start mode.
 * Some handlers also derive enable flags for dependent options, keep the three start-mode flags
 * mutually exclusive and keep at most one of five expanders open. The constructor must create
 * every MViewType before a handler is attached to it and before any method that reads it runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;

using MWindowsFormsHlp;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Helper;
using LORRAVEX.Model;
using ObmeRia.MView.Helper;



namespace BELVOLIA.Pages.PageSettings
{
    /// <summary>
    /// View model for the settings page; it keeps no settings storage of its own, and persisted
    /// effects go through the VMLPageSettings object returned by vml.
    /// </summary>
    internal class VMPageSettings : VMPageBase
    {
        /// <summary>
        /// Each routed command is static and owned by this type so the view can refer to it; the
        /// matching per-instance CommandBinding, set up in the constructor, connects it to a
        /// handler on this object.
        /// </summary>
        public static readonly RoutedCommand CMDConfSELROLIAServices = new RoutedCommand(A.R.B(62956), typeof(VMPageSettings));
        public CommandBinding BindingCMDConfSELROLIAServices { get; private set; }

        public static readonly RoutedCommand CMDProgramUpdateCheck = new RoutedCommand(A.R.B(62995), typeof(VMPageSettings));
        public CommandBinding BindingCMDProgramUpdateCheck { get; set; }

        /// <summary>
        /// Its binding, BindingCMDSearchProgram, is declared in the Programsearch region together
        /// with its handler.
        /// </summary>
        public static readonly RoutedCommand CMDSearchProgram = new RoutedCommand(A.R.B(63032), typeof(VMPageSettings));
        
        public static readonly RoutedCommand CMDNewBandbreitenAnalyseLogin = new RoutedCommand(A.R.B(63065), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDDeleteBandbreitenAnalyseLogin = new RoutedCommand(A.R.B(63124), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDNewMediencenterLogin = new RoutedCommand(A.R.B(63189), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDDeleteMedienCenterLogin = new RoutedCommand(A.R.B(63236), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDNewMeineDiensteLogin = new RoutedCommand(A.R.B(63289), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDDeleteMeineDiensteLogin = new RoutedCommand(A.R.B(63336), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDWhatIsMedienCenter = new RoutedCommand(A.R.B(63389), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDHyperLinkClicked = new RoutedCommand(A.R.B(63432), typeof(VMPageSettings));
        public static readonly RoutedCommand CMDWhatIsMeineDienste = new RoutedCommand(A.R.B(63471), typeof(VMPageSettings));



        /// <summary>
        /// Targets for the three start-mode menu choices; each Executed handler sets one
        /// StartAppWith flag and clears the other two.
        /// </summary>
        public CustomCommandTarget CCTStartAppWithMainView { get; set; }
        public CustomCommandTarget CCTStartAppWithMiniNM { get; set; }
        public CustomCommandTarget CCTStartAppWithLastState { get; set; }

        public MViewType<bool> StartOnWindowsStart { get; set; }
        public MViewType<bool> ShowProgramUpdateInfo { get; set; }

        public MViewType<bool> ProgramUpdateCheckIsEnabled { get; set; }
        /// <summary>
        /// Label, enabled state and visibility of the update-check button;
        /// HandleExecutedProgramUpdateCheck and ResetBtnProgramUpdateCheck switch them between the
        /// idle and the running state.
        /// </summary>
        public MViewType<string> BtnProgramUpdateCheckText { get; set; }
        public MViewType<Visibility> BtnProgramUpdateCheckVisibility { get; set; }
        /// <summary>
        /// Label shown while no check is running; HandleExecutedProgramUpdateCheck replaces it with
        /// the next constant, and ResetBtnProgramUpdateCheck restores it.
        /// </summary>
        private const string _btnProgramUpdateCheckTextEnabled = "Jetzt prüfen";
        private const string _btnProgramUpdateCheckTextDisabled = "Prüfung gestartet...";

        public MViewType<bool> MinimizeOnClose { get; set; }
        /// <summary>
        /// Has no PropertyChanged handler; it is changed and forwarded only through
        /// ShowDeskbandChanged.
        /// </summary>
        public MViewType<bool> ShowDeskband { get; set; }
		public MViewType<bool> ShowInactiveNetworkDevices { get; set; }
        public MViewType<bool> ShowHotSpotAvailableNotification { get; set; }
        public MViewType<bool> ShowConnectInfoHint { get; set; }
        public MViewType<bool> ShowPushNotifications { get; set; }

        /// <summary>
        /// Radio-style start mode flags; the CCT handlers keep exactly one of them true once one
        /// has been chosen.
        /// </summary>
        public MViewType<bool> StartAppWithMainView { get; set; }
        public MViewType<bool> StartAppWithMiniNM { get; set; }
        public MViewType<bool> StartAppWithLastState { get; set; }
        /// <summary>
        /// Copy of StartOnWindowsStart, so the start-mode options can only be used while autostart
        /// is on.
        /// </summary>
        public MViewType<bool> StartAppOptionsIsEnabled { get; set; }
        public MViewType<bool> StartAppMenu { get; set; }

        public MViewType<bool> MinimizeAfterStart { get; set; }
        public MViewType<bool> OpenDefaultBrowserAfterStart { get; set; }
        public MViewType<bool> OpenDefaultWebsiteAfterStart { get; set; }
        public MViewType<bool> OpenMailProgramAfterStart { get; set; }
        public MViewType<bool> OpenCustomProgramAfterStart { get; set; }
        /// <summary>
        /// Path of the program to open after start; filled by typing or by
        /// HandleExecutedSearchProgram, and every change is passed to vml.
        /// </summary>
        public MViewType<string> CustomProgramExecutionPath { get; set; }
        /// <summary>
        /// Copy of OpenDefaultBrowserAfterStart, so the website choice is only usable while the
        /// browser option is on.
        /// </summary>
        public MViewType<bool> OpenDefaultWebsiteIsEnabled { get; set; }
        /// <summary>
        /// Copy of OpenCustomProgramAfterStart, so the program path controls are only usable while
        /// that option is on.
        /// </summary>
        public MViewType<bool> OpenProgramIsEnabled { get; set; }

        /// <summary>
        /// Open state of five expanders; when one of them opens, the handlers close the other four.
        /// </summary>
        public MViewType<bool> IsExpandedExp1 { get; set; }
        public MViewType<bool> IsExpandedExp2 { get; set; }
        public MViewType<bool> IsExpandedExp3 { get; set; }
        public MViewType<bool> IsExpandedExp4 { get; set; }
        public MViewType<bool> IsExpandedExp5 { get; set; }

        /// <summary>
        /// Starts as Invalid_not_verified_yet; this class only sets it in the constructor.
        /// </summary>
        public MViewType<SELROLIAServicesLoginVerificationStatus> MedienCenterLoginStatus { get; set; }
        public MViewType<string> MedienCenterLoginUserComment { get; set; }
        private string _MedienCenterLoginName;
        public string MedienCenterLoginName
        {
            get { return _MedienCenterLoginName; }
            // Storing the name also rebuilds MedienCenterLoginUserComment by formatting a resource
            // string with the name as its argument, so the name and the shown comment stay in
            // step; the comment MViewType is created in the constructor before this setter can be
            // used.
            set
            {
                this._MedienCenterLoginName = value;
                this.MedienCenterLoginUserComment.Value = string.Format(A.R.B(62526), value);
            }
        }
        
        /// <summary>
        /// Starts Collapsed and is not changed anywhere in this class.
        /// </summary>
        public MViewType<Visibility> VisibleOnVistaWin7Visibility { get; set; }

        public MViewType<SELROLIAServicesLoginVerificationStatus> MeineDiensteLoginStatus { get; set; }
        public MViewType<string> MeineDiensteLoginUserComment { get; set; }
        private string _MeineDiensteLoginName;
        public string MeineDiensteLoginName
        {
            get { return _MeineDiensteLoginName; }
            // Same pattern as MedienCenterLoginName: the new name is formatted into its own
            // resource string and written to MeineDiensteLoginUserComment.
            set
            {
                this._MeineDiensteLoginName = value;
                this.MeineDiensteLoginUserComment.Value = string.Format(A.R.B(62611), value);
            }
        }

        public MViewType<SELROLIAServicesLoginVerificationStatus> BandbreitenAnalyseLoginStatus { get; set; }
        public MViewType<string> BandbreitenAnalyseLoginUserComment { get; set; }
        private string _BandbreitenAnalyseLoginName;
        public string BandbreitenAnalyseLoginName
        {
            get { return _BandbreitenAnalyseLoginName; }
            // Same pattern again, writing the formatted text to
            // BandbreitenAnalyseLoginUserComment.
            set
            {
                this._BandbreitenAnalyseLoginName = value;
                this.BandbreitenAnalyseLoginUserComment.Value = string.Format(A.R.B(62698), value);
            }
        }
        /// <summary>
        /// Starts at ScanMode.Auto; every change is passed on to vml.ServiceScanMode.
        /// </summary>
        public MViewType<ScanMode> ServiceScanMode { get; set; }

        /// <summary>
        /// Each MViewType is created with its starting value before its handler is subscribed, so
        /// these starting values are not passed on to vml. The options that start true are
        /// OpenDefaultWebsiteAfterStart, ShowPushNotifications, StartAppWithMiniNM and
        /// ProgramUpdateCheckIsEnabled.
        /// </summary>
        public VMPageSettings()
        {
            this.MinimizeAfterStart = new MViewType<bool>(false);
            this.MinimizeAfterStart.PropertyChanged += new PropertyChangedEventHandler(MinimizeAfterStart_PropertyChanged);

            this.OpenDefaultBrowserAfterStart = new MViewType<bool>(false);
            this.OpenDefaultBrowserAfterStart.PropertyChanged += new PropertyChangedEventHandler(OpenDefaultBrowserAfterStart_PropertyChanged);

            this.OpenDefaultWebsiteAfterStart = new MViewType<bool>(true);
            this.OpenDefaultWebsiteAfterStart.PropertyChanged += new PropertyChangedEventHandler(OpenDefaultWebsiteAfterStart_PropertyChanged);

            this.OpenMailProgramAfterStart = new MViewType<bool>(false);
            this.OpenMailProgramAfterStart.PropertyChanged += new PropertyChangedEventHandler(OpenMailProgramAfterStart_PropertyChanged);

            this.OpenCustomProgramAfterStart = new MViewType<bool>(false);
            this.OpenCustomProgramAfterStart.PropertyChanged += new PropertyChangedEventHandler(OpenCustomProgramAfterStart_PropertyChanged);

            this.CustomProgramExecutionPath = new MViewType<string>("");
            this.CustomProgramExecutionPath.PropertyChanged += new PropertyChangedEventHandler(CustomProgramExecutionPath_PropertyChanged);

            this.BindingCMDSearchProgram = new CommandBinding(CMDSearchProgram, this.HandleExecutedSearchProgram);

            // Both enable flags start false, matching their source options
            // OpenDefaultBrowserAfterStart and OpenCustomProgramAfterStart, which are also created
            // false.
            this.OpenDefaultWebsiteIsEnabled = new MViewType<bool>(false);
            this.OpenProgramIsEnabled = new MViewType<bool>(false);

            // The three login blocks each start unverified with an empty comment; the comments
            // only get text when a login name is assigned.
            this.MedienCenterLoginStatus = new MViewType<SELROLIAServicesLoginVerificationStatus>(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet);
            this.MedienCenterLoginUserComment = new MViewType<string>("");
            this.VisibleOnVistaWin7Visibility = new MViewType<Visibility>(Visibility.Collapsed);

            this.MeineDiensteLoginStatus = new MViewType<SELROLIAServicesLoginVerificationStatus>(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet);
            this.MeineDiensteLoginUserComment = new MViewType<string>("");

            this.BindingCMDNewMediencenterLogin = new CommandBinding(CMDNewMediencenterLogin, this.HandleExecutedNewMediencenterLogin);
            this.BindingCMDDeleteMedienCenterLogin = new CommandBinding(CMDDeleteMedienCenterLogin, this.HandleExecutedCMDDeleteMedienCenterLogin);

            this.BindingCMDNewMeineDiensteLogin = new CommandBinding(CMDNewMeineDiensteLogin, this.HandleExecutedCMDNewMeineDiensteLogin);
            this.BindingCMDDeleteMeineDiensteLogin = new CommandBinding(CMDDeleteMeineDiensteLogin, this.HandleExecutedCMDDeleteMeineDiensteLogin);

            this.BindingCMDWhatIsMedienCenter = new CommandBinding(CMDWhatIsMedienCenter, this.HandleExecutedCMDWhatIsMedienCenter);
            this.BindingCMDWhatIsMeineDienste = new CommandBinding(CMDWhatIsMeineDienste, this.HandleExecutedCMDWhatIsMeineDienste);

            this.BindingCMDHyperLinkClicked = new CommandBinding(CMDHyperLinkClicked, this.HandleExecutedCMDHyperLinkClicked);
            
            this.BandbreitenAnalyseLoginStatus = new MViewType<SELROLIAServicesLoginVerificationStatus>(SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet);
            this.BandbreitenAnalyseLoginUserComment = new MViewType<string>("");

            this.BindingCMDNewBandbreitenAnalyseLogin = new CommandBinding(CMDNewBandbreitenAnalyseLogin, HandleExecutedNewBandbreitenAnalyseLogin);
            this.BindingCMDDeleteBandbreitenAnalyseLogin = new CommandBinding(CMDDeleteBandbreitenAnalyseLogin, HandleExecutedDeleteBandbreitenAnalyseLogin);

            this.IsExpandedExp1 = new MViewType<bool>(false);
            this.IsExpandedExp1.PropertyChanged += new PropertyChangedEventHandler(IsExpandedExp1_PropertyChanged);

            this.IsExpandedExp2 = new MViewType<bool>(false);
            this.IsExpandedExp2.PropertyChanged += new PropertyChangedEventHandler(IsExpandedExp2_PropertyChanged);

            this.IsExpandedExp3 = new MViewType<bool>(false);
            this.IsExpandedExp3.PropertyChanged += new PropertyChangedEventHandler(IsExpandedExp3_PropertyChanged);

            this.IsExpandedExp4 = new MViewType<bool>(false);
            this.IsExpandedExp4.PropertyChanged += new PropertyChangedEventHandler(IsExpandedExp4_PropertyChanged);

            this.IsExpandedExp5 = new MViewType<bool>(false);
            this.IsExpandedExp5.PropertyChanged += new PropertyChangedEventHandler(IsExpandedExp5_PropertyChanged);
         
            this.StartOnWindowsStart = new MViewType<bool>(false);
            this.StartOnWindowsStart.PropertyChanged += new PropertyChangedEventHandler(StartOnWindowsStart_PropertyChanged);

            this.ShowProgramUpdateInfo = new MViewType<bool>(false);
            this.ShowProgramUpdateInfo.PropertyChanged += new PropertyChangedEventHandler(ShowProgramUpdateInfo_PropertyChanged);

            this.BindingCMDProgramUpdateCheck = new CommandBinding(CMDProgramUpdateCheck, this.HandleExecutedProgramUpdateCheck);
            this.ProgramUpdateCheckIsEnabled = new MViewType<bool>(true);
            this.BtnProgramUpdateCheckText = new MViewType<string>(_btnProgramUpdateCheckTextEnabled);
            this.BtnProgramUpdateCheckVisibility = new MViewType<Visibility>(Visibility.Visible);
            // Must run after the three button values above exist. It writes the same enabled state
            // and idle label they were created with, so the button starts ready.
            this.ResetBtnProgramUpdateCheck();

            this.MinimizeOnClose = new MViewType<bool>(false);
            this.MinimizeOnClose.PropertyChanged += new PropertyChangedEventHandler(MinimizeOnClose_PropertyChanged);

            // Created without a handler, unlike its neighbours; see ShowDeskbandChanged.
            this.ShowDeskband = new MViewType<bool>(false);
			
			this.ShowInactiveNetworkDevices = new MViewType<bool>(false);
            this.ShowInactiveNetworkDevices.PropertyChanged += new PropertyChangedEventHandler(ShowInactiveNetworkDevices_PropertyChanged);

            this.ShowHotSpotAvailableNotification = new MViewType<bool>(false);
            this.ShowHotSpotAvailableNotification.PropertyChanged += new PropertyChangedEventHandler(ShowHotSpotAvailableNotification_PropertyChanged);

            this.ShowConnectInfoHint = new MViewType<bool>(false);
            this.ShowConnectInfoHint.PropertyChanged += new PropertyChangedEventHandler(ShowConnectInfoHint_PropertyChanged);

            this.ShowPushNotifications = new MViewType<bool>(true);
            this.ShowPushNotifications.PropertyChanged += new PropertyChangedEventHandler(ShowPushNotifications_PropertyChanged);

            // Built with the command alone, with the Executed handler attached afterwards; the
            // effect matches the two-argument constructor used for the other bindings.
            this.BindingCMDConfSELROLIAServices = new CommandBinding(VMPageSettings.CMDConfSELROLIAServices);
            this.BindingCMDConfSELROLIAServices.Executed += new ExecutedRoutedEventHandler(BindingCMDConfSELROLIAServices_Executed);

            this.StartAppWithMainView = new MViewType<bool>(false);
            this.StartAppWithMainView.PropertyChanged += new PropertyChangedEventHandler(StartAppWithMainView_PropertyChanged);

            // MiniNM is the only start mode created true, so the three flags begin with exactly
            // one selected.
            this.StartAppWithMiniNM = new MViewType<bool>(true);
            this.StartAppWithMiniNM.PropertyChanged += new PropertyChangedEventHandler(StartAppWithMiniNM_PropertyChanged);

            this.StartAppWithLastState = new MViewType<bool>(false);
            this.StartAppWithLastState.PropertyChanged += new PropertyChangedEventHandler(StartAppWithLastState_PropertyChanged);
            
            this.StartAppOptionsIsEnabled = new MViewType<bool>(false);
            this.StartAppMenu = new MViewType<bool>(false);
            this.StartAppMenu.PropertyChanged += new PropertyChangedEventHandler(StartAppMenu_PropertyChanged);
            // The scan mode handler is attached after the Auto default is set, so that default is
            // not sent to vml.
            this.ServiceScanMode = new MViewType<ScanMode>(ScanMode.Auto);
			this.ServiceScanMode.PropertyChanged += new PropertyChangedEventHandler(ServiceScanMode_PropertyChanged);

            this.CCTStartAppWithMainView = new CustomCommandTarget();
            this.CCTStartAppWithMainView.Executed += 
                new CustomMenuItemEventHandler(CCTStartAppWithMainView_Executed);

            this.CCTStartAppWithMiniNM = new CustomCommandTarget();
            this.CCTStartAppWithMiniNM.Executed += 
                new CustomMenuItemEventHandler(CCTStartAppWithMiniNM_Executed);

            this.CCTStartAppWithLastState = new CustomCommandTarget();
            this.CCTStartAppWithLastState.Executed += 
                new CustomMenuItemEventHandler(CCTStartAppWithLastState_Executed);

            // In the designer the autostart option is shown as checked.
            if (HelperDesignTime.IsInDesignTime)
            {
                StartOnWindowsStart.Value = true;
            }
        }
        /// <summary>
        /// Looked up through GetVML on every access, so the result can be null; the command
        /// handlers test for that before use.
        /// </summary>
        public VMLPageSettings vml { get { return GetVML<VMLPageSettings>(); } }
        
        /// <summary>
        /// Passes the service configuration command to vml when vml is available; otherwise the
        /// command does nothing.
        /// </summary>
        private void BindingCMDConfSELROLIAServices_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.CMDConfSELROLIAServices();
            }
        }

        /// <summary>
        /// Disables the button and shows the running label before asking vml to start the check.
        /// The button stays disabled until ResetBtnProgramUpdateCheck runs, because nothing else in
        /// this class turns it back on.
        /// </summary>
        public void HandleExecutedProgramUpdateCheck(object sender, ExecutedRoutedEventArgs e)
        {
            this.ProgramUpdateCheckIsEnabled.Value = false;
            this.BtnProgramUpdateCheckText.Value = _btnProgramUpdateCheckTextDisabled;

            if (vml != null)
            {
                vml.CMDExecutedProgramUpdateCheck();
            }
        }
        //
        // view command targets
        //
        private void StartAppMenu_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Passes the menu state straight to vml each time StartAppMenu changes.
            this.vml.StartAppMenu(this.StartAppMenu.Value);
        }

        /// <summary>
        /// Sets LastState first and then clears the other two flags. The handlers of the cleared
        /// flags act only on true, so only the LastState handler can call vml.StartAppMode.
        /// </summary>
        private void CCTStartAppWithLastState_Executed(object sender, object parameter)
        {
            this.StartAppWithLastState.Value = true;
            this.StartAppWithMainView.Value = false;
            this.StartAppWithMiniNM.Value = false;
        }

        /// <summary>
        /// Same order as the LastState target: MiniNM is set first and the other two are cleared,
        /// so only StartAppMode.MiniNM is reported.
        /// </summary>
        private void CCTStartAppWithMiniNM_Executed(object sender, object parameter)
        {
            this.StartAppWithMiniNM.Value = true;
            this.StartAppWithMainView.Value = false;
            this.StartAppWithLastState.Value = false;
        }

        /// <summary>
        /// Same order for the main view: MainView is set first and LastState and MiniNM are
        /// cleared, so only StartAppMode.MainView is reported.
        /// </summary>
        private void CCTStartAppWithMainView_Executed(object sender, object parameter)
        {
            this.StartAppWithMainView.Value = true;
            this.StartAppWithLastState.Value = false;
            this.StartAppWithMiniNM.Value = false;
        }
        //
        //  PropertyChangedHandler
        //
        void StartOnWindowsStart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The dependent flag is updated before vml hears about the change. For example,
            // turning autostart off sets StartAppOptionsIsEnabled to false and then calls
            // StartOnWindowsStartChanged(false).
            this.StartAppOptionsIsEnabled.Value = this.StartOnWindowsStart.Value;
            this.vml.StartOnWindowsStartChanged(this.StartOnWindowsStart.Value);
        }
        
        void ShowProgramUpdateInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.ShowProgramUpdateInfoChanged(this.ShowProgramUpdateInfo.Value);
        }

        void ShowInactiveNetworkDevices_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.ShowInactiveNetworkDevicesChanged(this.ShowInactiveNetworkDevices.Value);
        }

        void MinimizeOnClose_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.MinimizeOnCloseChanged(this.MinimizeOnClose.Value);
        }

        /// <summary>
        /// Toggles instead of taking a value. If ShowDeskband is false, it becomes true and
        /// vml.ShowDeskbandChanged receives true; a second call turns it back to false and sends
        /// false.
        /// </summary>
        public void ShowDeskbandChanged()
        {
            this.ShowDeskband.Value = !ShowDeskband.Value;

            this.vml.ShowDeskbandChanged(this.ShowDeskband.Value);
        }

        private void ShowHotSpotAvailableNotification_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.ShowHotSpotAvailableNotificationChanged(ShowHotSpotAvailableNotification.Value);
        }

        private void ShowConnectInfoHint_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
           this.vml.ShowConnectInfoHint(ShowConnectInfoHint.Value);
        }

        private void ShowPushNotifications_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.ShowPushNotifications(ShowPushNotifications.Value);
        }

        /// <summary>
        /// Only a flag that turns true is passed on. The CCT handlers clear the other two flags,
        /// and passing those changes on would report modes that are being deselected.
        /// </summary>
        void StartAppWithMainView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.StartAppWithMainView.Value)
            {
                this.vml.StartAppMode(StartAppMode.MainView);
            }
        }

        void StartAppWithMiniNM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.StartAppWithMiniNM.Value)
            {
                this.vml.StartAppMode(StartAppMode.MiniNM);
            }
        }

        void StartAppWithLastState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this.StartAppWithLastState.Value)
            {
                this.vml.StartAppMode(StartAppMode.LastState);
            }
        }

        void CustomProgramExecutionPath_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs both for typed edits and after a file is chosen in HandleExecutedSearchProgram.
            this.vml.CustomProgramExecutionPath(this.CustomProgramExecutionPath.Value);
        }

        void OpenCustomProgramAfterStart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The program path controls follow this checkbox before vml is told about the change.
            this.OpenProgramIsEnabled.Value = this.OpenCustomProgramAfterStart.Value;
            this.vml.OpenCustomProgramAfterStart(this.OpenCustomProgramAfterStart.Value);
        }

        void OpenMailProgramAfterStart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.OpenMailProgramAfterStart(this.OpenMailProgramAfterStart.Value);
        }

        void OpenDefaultWebsiteAfterStart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.OpenDefaultWebsiteAfterStart(this.OpenDefaultWebsiteAfterStart.Value);
        }

        void OpenDefaultBrowserAfterStart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The website option follows the browser checkbox before vml is told about the change.
            this.OpenDefaultWebsiteIsEnabled.Value = this.OpenDefaultBrowserAfterStart.Value;
            this.vml.OpenDefaultBrowserAfterStart(this.OpenDefaultBrowserAfterStart.Value);
        }

        void MinimizeAfterStart_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.MinimizeAfterStart(this.MinimizeAfterStart.Value);
        }

        private void ServiceScanMode_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.vml.ServiceScanMode(this.ServiceScanMode.Value);
        }
        //
        // Expander Management
        //
        private void IsExpandedExp1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.DisableExpansionExceptOnOne(IsExpandedExp1);
        }
        private void IsExpandedExp2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.DisableExpansionExceptOnOne(IsExpandedExp2);
        }
        private void IsExpandedExp3_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.DisableExpansionExceptOnOne(IsExpandedExp3);
        }
        private void IsExpandedExp4_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.DisableExpansionExceptOnOne(IsExpandedExp4);
        }
        private void IsExpandedExp5_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.DisableExpansionExceptOnOne(IsExpandedExp5);
        }
        /// <summary>
        /// Accordion rule. When the given expander has just opened, the other four are set to
        /// false; when it has just closed, the method returns at once. For example, opening Exp3
        /// sets Exp1, Exp2, Exp4 and Exp5 to false. Their own handlers then reach this false check
        /// and return, so the calls do not recurse.
        /// </summary>
        public void DisableExpansionExceptOnOne(MViewType<bool> theOneExpandedProp)
        {
            if (theOneExpandedProp.Value == false)
            { 
                return; 
            }
            CollapseExpander(theOneExpandedProp, this.IsExpandedExp1);
            CollapseExpander(theOneExpandedProp, this.IsExpandedExp2);
            CollapseExpander(theOneExpandedProp, this.IsExpandedExp3);
            CollapseExpander(theOneExpandedProp, this.IsExpandedExp4);
            CollapseExpander(theOneExpandedProp, this.IsExpandedExp5);
        }
        /// <summary>
        /// Leaves the expander that just opened untouched. Any other expander is set to false, and
        /// ForcePropertyUpdate is called on it whether or not it was already closed.
        /// </summary>
        private void CollapseExpander(MViewType<bool> theOneExpandedProp, MViewType<bool> expanderProp)
        {
            if (expanderProp != theOneExpandedProp)
            {
                expanderProp.Value = false;
                expanderProp.ForcePropertyUpdate();
            }
        }
        #region Programsearch
        public CommandBinding BindingCMDSearchProgram { get; set; }
        /// <summary>
        /// Opens a file dialog that starts in the Program Files folder and is preset with the
        /// stored path, or with an empty string if no path is stored.
        /// </summary>
        public void HandleExecutedSearchProgram(object sender, ExecutedRoutedEventArgs e)
        {
            // Any exception from the folder lookup, the owner lookup or the dialog is caught here
            // and leaves the stored path unchanged.
            try
            {
                string current = "";
                if (!String.IsNullOrEmpty(this.CustomProgramExecutionPath.Value))
                {
                    current = this.CustomProgramExecutionPath.Value;
                }

                string initialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                string title = A.R.B(62795);

                // The dialog writes the chosen file back into current through ref. Only a true
                // result replaces the stored path, which fires
                // CustomProgramExecutionPath_PropertyChanged and passes the path to vml.
                if (OpenFileDialog.ShowWithOwner(this.vml._PM.wndOwnable, title, initialDirectory, ref current, A.R.B(62852)))
                {
                    this.CustomProgramExecutionPath.Value = current;
                    this.CustomProgramExecutionPath.ForcePropertyUpdate();
                }
            }
            catch (Exception )
            {

            }
        }
        #endregion
        #region
        public CommandBinding BindingCMDNewBandbreitenAnalyseLogin { get; set; }
        public void HandleExecutedNewBandbreitenAnalyseLogin(object sender, ExecutedRoutedEventArgs e)
        {
        }

        public CommandBinding BindingCMDDeleteBandbreitenAnalyseLogin { get; set; }
        /// <summary>
        /// Deletes only when both vml and its _PM are present; otherwise the command does nothing.
        /// </summary>
        public void HandleExecutedDeleteBandbreitenAnalyseLogin(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                if (this.vml._PM != null)
                {
                    this.vml.DeleteBandbreitenAnalyseLogin();
                }
            }
        }

        public CommandBinding BindingCMDNewMediencenterLogin { get; set; }
        public void HandleExecutedNewMediencenterLogin(object sender, ExecutedRoutedEventArgs e)
        {
        }
        
        public CommandBinding BindingCMDDeleteMedienCenterLogin { get; set; }
        /// <summary>
        /// Same guard as the bandwidth delete: both vml and _PM must be non-null before
        /// DeleteMedienCenterLogin is called.
        /// </summary>
        public void HandleExecutedCMDDeleteMedienCenterLogin(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                if (this.vml._PM != null)
                {
                    this.vml.DeleteMedienCenterLogin();
                }
            }
        }

        public CommandBinding BindingCMDNewMeineDiensteLogin { get; set; }
        public void HandleExecutedCMDNewMeineDiensteLogin(object sender, ExecutedRoutedEventArgs e)
        {
        }

        public CommandBinding BindingCMDDeleteMeineDiensteLogin { get; set; }
        /// <summary>
        /// Same guard again before DeleteMeineDiensteLogin is called.
        /// </summary>
        public void HandleExecutedCMDDeleteMeineDiensteLogin(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                if (this.vml._PM != null)
                {
                    this.vml.DeleteMeineDiensteLogin();
                }
            }
        }

        public CommandBinding BindingCMDWhatIsMedienCenter { get; set; }
        public void HandleExecutedCMDWhatIsMedienCenter(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                if (this.vml._PM != null)
                {
                    ITAHMAppModelMain app = System.Windows.Application.Current as ITAHMAppModelMain;
                }
            }
            
        }
        public CommandBinding BindingCMDHyperLinkClicked { get; set; }
        public void HandleExecutedCMDHyperLinkClicked(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                if (this.vml._PM != null)
                {
                    ITAHMAppModelMain app = System.Windows.Application.Current as ITAHMAppModelMain;
                }
            }
        }
        public CommandBinding BindingCMDWhatIsMeineDienste { get; set; }
        public void HandleExecutedCMDWhatIsMeineDienste(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null)
            {
                if (this.vml._PM != null)
                {
                    ITAHMAppModelMain app = System.Windows.Application.Current as ITAHMAppModelMain;
                }
            }
        }
        #endregion


        #region Backtrack online check management cmd

        /// <summary>
        /// Puts the update-check button back into its idle state: enabled, with the idle label. The
        /// constructor also calls it once, and it is the only place in this class that re-enables
        /// the button after HandleExecutedProgramUpdateCheck.
        /// </summary>
        public void ResetBtnProgramUpdateCheck()
        {          
            this.ProgramUpdateCheckIsEnabled.Value = true;
            this.BtnProgramUpdateCheckText.Value = _btnProgramUpdateCheckTextEnabled;            
        }

       
        #endregion Backtrack online check management cmd
    }

    
}
