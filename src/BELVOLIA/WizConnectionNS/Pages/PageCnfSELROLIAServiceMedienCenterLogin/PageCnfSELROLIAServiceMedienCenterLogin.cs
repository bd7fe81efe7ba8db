/*
 * Runs the wizard page that collects the media-center login (an e-mail address and a password),
 * checks it online and stores it in the application configuration. The page logic first checks the
 * syntax. If the internet is reachable, it checks the login on a BackgroundWorker inside a
 * cancellable progress dialog, and a successful check also mounts the WebDAV share as a drive. If
 * the internet is not reachable, the data is saved as not yet verified and a later check is
 * hooked. The page logic and the view model reference each other through vm and vml and share the
 * bound MViewType values. LoginDataDialogueNotifications supplies the error descriptions that the
 * view shows through Error.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DlgManagerNS;
using DlgMisc;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.OS;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using LORRAVEX.Model;
using WizConnectionNS.Shared.MView;
using static ObmeRia.MView.BaseClasses.VMLPageManagBase;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfSELROLIAServiceMedienCenterLogin
{
    /// <summary>
    /// Page logic. It reads and writes the configured credentials, drives verification from OnNext,
    /// and reports results through vm.Error.
    /// </summary>
    public class VMLPageCnfSELROLIAServiceMedienCenterLogin : VMLPageBaseEx<VMPageCnfSELROLIAServiceMedienCenterLogin, WizConnectionParameter>
    {
        /// <summary>
        /// The "as" cast leaves this null when the running Application does not implement
        /// ITAHMAppModelMain; every later use assumes it does.
        /// </summary>
        public ITAHMAppModelMain _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

        #region interface to the wtahmapp functions:
        /// <summary>
        /// Gives access to the media-center check, the login query and the deferred-check hook; it
        /// is null under the same condition as the field above.
        /// </summary>
        IDTAGServicesAccess _selroliaServicesAccess = Application.Current as IDTAGServicesAccess;
        #endregion

        /// <summary>
        /// Holds the result of the most recent is_inet_available call, which rewrites it on every
        /// call.
        /// </summary>
        bool _is_inet_available = false;

        /// <summary>
        /// Set by the view model whenever the bound password changes, so _hasLoginDataChanged only
        /// compares passwords the user actually touched.
        /// </summary>
        public bool passwdChangedInUi = false;

        /// <summary>
        /// Fetched again on every OnSetActive; until then it is null, and the credential properties
        /// fall back to empty strings.
        /// </summary>
        IConfiguration _config = null;
        private string _MedienCenterLoginUser = null;
        /// <summary>
        /// Lazily cached configured user name; a null cache means "reload from _config on the next
        /// read".
        /// </summary>
        private string MedienCenterLoginUser
        {
            get
            {
                if (_MedienCenterLoginUser == null)
                {
                    // Without a configuration the user reads as "" rather than null, so the
                    // comparisons in _hasLoginDataChanged never see null from this side.
                    _MedienCenterLoginUser = _config == null ? "" : _config.MedienCenterUser;
                }
                return _MedienCenterLoginUser;
            }
            set
            {
                // Writes go to the configuration and mirror into the bound view model field; the
                // cache field is left untouched, and OnSetActive clears it so the next read
                // reloads.
                if (_config != null)
                {
                    _config.MedienCenterUser = value;
                    vm.MedienCenterLoginUser.Value = value;
                }
            }
        }

        private string _MedienCenterLoginPassword = null;
        private string MedienCenterLoginPassword
        {
            get
            {
                // The first read after the cache is cleared loads the stored password and sets
                // hasValidPassword. For example, a stored "abc" gives true, and an empty store or
                // no configuration gives false.
                if (_MedienCenterLoginPassword == null)
                {
                    _MedienCenterLoginPassword = _config == null ? "" : _config.MedienCenterPassword;
                    vm.hasValidPassword.Value = _config == null ? false : 0 < _MedienCenterLoginPassword.Length;
                }
                return _MedienCenterLoginPassword;
            }
            set
            {
                // Stores the new password in the configuration and recomputes hasValidPassword;
                // without a configuration nothing happens.
                if (_config != null)
                {
                    _config.MedienCenterPassword = value;
                    vm.hasValidPassword.Value = _config == null ? false : 0 < _MedienCenterLoginPassword.Length;
                }
            }
        }

        /// <summary>
        /// Result of the latest online check, written from the service callback on the worker path.
        /// It starts as Invalid_reentrance, which TranslateErrorEnums turns into UnknownError.
        /// </summary>
        private SELROLIAServicesLoginVerificationStatus _MedienCenterLoginValidity = SELROLIAServicesLoginVerificationStatus.Invalid_reentrance;

        // Helper class Login and password only for LoginDialogueBackgroundWorker()
        class LoginAndPassword
        {
            public string Login;
            public string Password;

            /// <summary>
            /// Bundles both credentials into the single DoWorkEventArgs.Argument the worker
            /// receives.
            /// </summary>
            public LoginAndPassword(string l, string p)
            {
                Login = l;
                Password = p;
            }

            /// <summary>
            /// Being private, this constructor rules out building the pair without values.
            /// </summary>
            private LoginAndPassword()
            {
                //implicitly disabled
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread started by verify_login_data_against_mc. It starts
        /// the asynchronous media-center query, polls until the callback arrives or the user
        /// cancels, and on success mounts the share.
        /// </summary>
        private void LoginDataDialogueBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;

            // The argument is always the LoginAndPassword created in verify_login_data_against_mc;
            // any other type would throw here and be caught below.
            LoginAndPassword lp = (LoginAndPassword)e.Argument;

            worker.ReportProgress(10, "Versuche Mediencenter-Zugriff zur Überprüfung der Zugangsdaten");
            try
            {
                bool callIsFinished = false;

                // The callback may run on another thread; it records the status and sets the flag
                // that ends the polling loop below.
                GetMedienCenterInfoAbortCall cancel = _selroliaServicesAccess.GetMedienCenterInfo(lp.Login, lp.Password,
                    delegate(SELROLIAServicesLoginVerificationStatus v, WebDAVDriveInfo info)
                    {
                        callIsFinished = true;
                        _MedienCenterLoginValidity = v;
                    }
                );

                // Sleeps 1 ms per turn, so the loop ends within about a millisecond of either the
                // callback or a cancellation request.
                while (!callIsFinished && !worker.CancellationPending)
                {
                    System.Threading.Thread.Sleep(1);
                }

                // The returned abort delegate is called only when the user cancelled before the
                // service answered.
                if (worker.CancellationPending && !callIsFinished)
                    cancel();

                // On successful verification map the Medien-Center as a drive using provided login and password.
                worker.ReportProgress(70, "Versuche das Mediencenter als Laufwerk einzubinden");
                // Mounting runs only when the stored status is NoError; any other status leaves
                // the drive alone.
                if (_MedienCenterLoginValidity != SELROLIAServicesLoginVerificationStatus.NoError)
                {
                    return;
                }
                // Uses the same credentials that were just verified, plus the default share name.
                DoMapDrive(lp.Login, lp.Password, MapDrive.GetDefaultShellName(), worker);
            }
            catch (Exception ex)
            {
                // Any exception from the query or mount is only logged, so the dialog still ends
                // and the caller reads _MedienCenterLoginValidity.
                OutputHelper.WriteLine("Catched Exception: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Mounts the default WebDAV location under newName, trying the default drive-letter
        /// choices. A failing status or an ArgumentException is only logged, so a failed mount
        /// never changes the login result.
        /// </summary>
        private void DoMapDrive(String username, String password, String newName, BackgroundWorker worker)
        {
            try
            {
                SystemErrorCodes status = MapDrive.MountSELROLIAWebDAVShare(username, password, MapDrive.GetDefaultSELROLIAWebDAVLocation(), newName, MapDrive.GetDefaultWebDAVDriveLetterChoices(), OutputHelper.WriteLine);
                if (status != SystemErrorCodes.ERROR_SUCCESS)
                {
                    OutputHelper.WriteLine("Error: Mapping WebDAV to drive, reason: {0} ", status);
                }
            }
            catch (ArgumentException)
            {
                OutputHelper.WriteLine("Catched Argument exception");
            }
        }

        bool _is_matched_terminally;
        /// <summary>
        /// Called from outside to say whether the e-mail text fully matched; until it is called
        /// with true, verify_login_data_syntax reports EMailNonMatching.
        /// </summary>
        public void set_matched_terminally(bool b)
        {
            _is_matched_terminally = b;
        }

        /// <summary>
        /// Offline checks, applied in order so that only the first problem is reported: an empty
        /// login, then a non-matching or invalid e-mail, then an empty password.
        /// </summary>
        NewErrorDescription verify_login_data_syntax(String username, String password)
        {
            if (username.Length == 0)
            {
                return LoginDataDialogueNotifications.InvalidEmptyLogin;
            }

            // For example, a well-formed address still yields EMailNonMatching while
            // _is_matched_terminally is false; username must not be null, since Length is read
            // first.
            if (!_is_matched_terminally || !DataValidation.IsValidEMailAddress(username))
            {
                return LoginDataDialogueNotifications.EMailNonMatching;
            }
            if (password.Length == 0)
            {
                return LoginDataDialogueNotifications.InvalidEmptyPassword;
            }

            return LoginDataDialogueNotifications.NoError;
        }

        /// <summary>
        /// Shows the progress dialog modally-style with the worker attached and maps the outcome.
        /// It returns VerificationCanceled if the user aborted, otherwise the translated status.
        /// </summary>
        NewErrorDescription verify_login_data_against_mc(String username, String password)
        {
            // Zugangsdaten am Medien-Center überprüfen:

            // Dem User wird in seiner GUI die Möglichkeit eingeräumt, die Überprüfung abzubrechen
            DlgTProgress dialog_progress = new DlgTProgress();
            // The dialog is owned by the wizard window while it runs and released right after, so
            // it carries no reference once it closes.
            dialog_progress.Owner = _PM.wndOwnable;
            dialog_progress.DialogText = "Zugangsdaten werden überprüft.";
            // The code reads Cancelled and _MedienCenterLoginValidity right after this call, so it
            // relies on RunWorkerThread returning only after the worker has ended.
            dialog_progress.RunWorkerThread(new LoginAndPassword(username, password), LoginDataDialogueBackgroundWorker);
            dialog_progress.Owner = null;

            // Der User hat der Abbruch des Prüfungsvorgangs gewählt
            if (dialog_progress.Cancelled)
            {
                return LoginDataDialogueNotifications.VerificationCanceled;
            }

            // Der Prüfungsvorgang wurde ordnungsgemäß abgeschlossen. Das Ergebnis ist
            // in _MedienCenterLoginValidity abgelegt.
            return TranslateErrorEnums(_MedienCenterLoginValidity);

        } // verify_login_data_against_mc()

        /// <summary>
        /// Maps service statuses to page notifications. For example, Invalid_not_booked gives
        /// InvalidLoginNotBooked, while the three listed "break" cases and any unlisted value all
        /// fall through to UnknownError.
        /// </summary>
        NewErrorDescription TranslateErrorEnums(SELROLIAServicesLoginVerificationStatus err)
        {
            switch (err)
            {
                case SELROLIAServicesLoginVerificationStatus.NoError:
                    return LoginDataDialogueNotifications.NoError;

                case SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data:
                    return LoginDataDialogueNotifications.InvalidLogin;

                case SELROLIAServicesLoginVerificationStatus.Invalid_not_booked:
                    return LoginDataDialogueNotifications.InvalidLoginNotBooked;

                case SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet:
                case SELROLIAServicesLoginVerificationStatus.Invalid_unknown_error:
                case SELROLIAServicesLoginVerificationStatus.Invalid_reentrance:
                    break;
            }
            return LoginDataDialogueNotifications.UnknownError;
        }

        /// <summary>
        /// The password is written before the user name; both go through the property setters,
        /// which do nothing when _config is null. Only then is the last check status stored, which
        /// requires _config to be set.
        /// </summary>
        void save_login_data(String username, String password)
        {
            MedienCenterLoginPassword = password;
            MedienCenterLoginUser = username;
            _config.MedienCenterLoginStatus = _MedienCenterLoginValidity;
        }

        /// <summary>
        /// Asks the application model each time and caches the answer in _is_inet_available.
        /// </summary>
        bool is_inet_available()
        {
            _is_inet_available = false;

            if (_lorravexAppModelMain.IsINetAvailable() == true)
            {
                _is_inet_available = true;
            }
            return _is_inet_available;
        }

        /// <summary>
        /// Offline path: saves what the user entered, marks it unverified, tells the user, and asks
        /// the services layer to check later.
        /// </summary>
        void defer_check()
        {
            save_login_data(vm.MedienCenterLoginUser.Value, _getCurrentPassword());

            // This overwrites the status that save_login_data just copied from
            // _MedienCenterLoginValidity, so the order of these two lines matters.
            _config.MedienCenterLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet;

            DlgManagerNS.MessageBox.Show(this.SafeOwner()
                , "Keine Verbindung mit dem Internet gefunden"
                , "Ihr Computer ist zur Zeit nicht mit dem Internet verbunden. Die Überprüfung der Zugangsdaten findet nach dem nächsten erfolgreichen Verbindungsaufbau statt."
                , MessageBoxButton.OK, MessageBoxImage.Asterisk);

            // Registers the deferred media-center check with the services layer after the user has
            // acknowledged the message.
            _selroliaServicesAccess.HookMedienCenterCheck();
        }

        /// -------------------------------------------------------------
        public override void OnInitPage()
        {
            #region This page has to be called
            // The base call and the PageCalled notification must both run for the page to take
            // part in the page manager's lifecycle.
            base.OnInitPage();
            PageCalledOnInitPage(this);
            #endregion
        }

        /// <summary>
        /// Prepares buttons and the abort button, reloads configuration, and refills the bound
        /// fields from stored values. Any NullReferenceException during setup makes the page refuse
        /// activation by returning false.
        /// </summary>
        public override bool OnSetActive()
        {
            SetupButtons();
            _PM.SetWizardButtons(PageManagWizButtonsFlags.wbuttFinish |
                                 PageManagWizButtonsFlags.wbuttNone); // deactivate help button

            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavAbort,
                                      new NavigBottomParameter("Abbrechen", Visibility.Visible,
                                                               true, false, true));

            try
            {
                // On Windows XP a separate resource entry supplies the dialog title; a missing
                // entry would throw here and land in the catch below.
                vm.DialogTitle = new MViewType<string>( OSInfo.IsOSWinXP() ? VMPageCnfSELROLIAServiceMedienCenterLogin.GetRDEntry( "WindowsXPDialogTitle" ).ToString() : VMPageCnfSELROLIAServiceMedienCenterLogin.GetRDEntry( "DialogTitle" ).ToString() );
                _config = _lorravexAppModelMain.GetIConfiguration();

                // Clearing both caches forces the property getters below to reload from the
                // configuration just fetched.
                _MedienCenterLoginUser = _MedienCenterLoginPassword = null;

                vm.Error.Value = LoginDataDialogueNotifications.NoError;

                vm.MedienCenterLoginUser.Value = MedienCenterLoginUser;
                vm.existingPasswordHasChanged.Value = false;
                // hasValidPassword is reset to null and then recomputed by reading
                // MedienCenterLoginPassword, whose getter also sets it on the reload.
                vm.hasValidPassword.Value = null;

                vm.hasValidPassword.Value = MedienCenterLoginPassword != String.Empty;
                return PageCalledOnSetActive(this);
            }
            catch (NullReferenceException)
            {
            }

            return false;
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            // Clears the notification text when the page is cleaned up, so a later visit does not
            // show a stale message.
            vm.Error.Value = LoginDataDialogueNotifications.CleanupNotification;

            PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        #region Helper:
        /// <summary>
        /// Offers only the Next button; OnSetActive calls this before setting its own button flags.
        /// </summary>
        private void SetupButtons()
        {
            _PM.SetWizardButtons(PageManagWizButtonsFlags.wbuttNext |
                                 PageManagWizButtonsFlags.wbuttNone);
        }
        #endregion

        public override void OnCancel()
        {
            PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        /// <summary>
        /// Decides whether the wizard may leave the page: true only when PageCalledOnNext agrees
        /// after a successful or deferred login. Staying on the page, and closing the wizard
        /// directly, both return false.
        /// </summary>
        public override bool OnNext()
        {
            bool isLoginSuccessful = false;

            // syntax check first:
            NewErrorDescription errDesc = verify_login_data_syntax(vm.MedienCenterLoginUser.Value, _getCurrentPassword());
            // A syntax error is shown and blocks navigation before any network access.
            if (LoginDataDialogueNotifications.NoError != errDesc)
            {
                vm.Error.Value = errDesc;
                vm.Error.ForcePropertyUpdate();
                return false;
            }

            // Online path. NoError saves and proceeds; InvalidLogin shows the error and stays; any
            // other result shows the error and then re-checks the connection.
            if (is_inet_available() == true)
            {
                errDesc = verify_login_data_against_mc(vm.MedienCenterLoginUser.Value, _getCurrentPassword());

                if (LoginDataDialogueNotifications.NoError == errDesc)
                {
                    save_login_data(vm.MedienCenterLoginUser.Value, _getCurrentPassword());
                    isLoginSuccessful = true;
                }
                else if (LoginDataDialogueNotifications.InvalidLogin == errDesc)
                {
                    vm.Error.Value = errDesc;
                    vm.Error.ForcePropertyUpdate();
                }
                else
                {
                    // For example, a cancelled or unknown result while the connection has
                    // meanwhile dropped is treated like the offline case: the data is saved
                    // unverified and the page proceeds.
                    vm.Error.Value = errDesc;

                    if (is_inet_available() == false)
                    {
                        defer_check();
                        isLoginSuccessful = true;
                    }
                    else
                    {
                        isLoginSuccessful = false;
                    }
                }
            }
            else // no inet at all
            {
                defer_check();
                isLoginSuccessful = true;
            }

            // After a successful or deferred login, going back is no longer possible.
            if (isLoginSuccessful == true)
            {
                _PM.ClearBackStack();
                // Started only to configure the media center, the wizard closes with Ok here
                // instead of moving to a next page.
                if (param._startMode == WizConnectionStartMode.CnfSELROLIAServicesMedienCenter)
                {
                    _PM.CloseWizWithCleanup(WizCloseState.Ok);
                }
                else
                {
                    return PageCalledOnNext(this);
                }
            }
            return false;
        }

        /// <summary>
        /// Unsaved edits ask for confirmation first; answering No keeps the page open, and only Yes
        /// lets the base back handling run.
        /// </summary>
        public override bool OnBack()
        {
            if (_hasLoginDataChanged())
            {
                MessageBoxResult result = DlgManagerNS.MessageBox.Show(
                    this.SafeOwner(),
                    "Online Manager",
                    "Ihre Änderungen gehen verloren, wenn Sie den Dialog verlassen." + Environment.NewLine + Environment.NewLine +
                    "Wollen Sie wirklich abbrechen?", MessageBoxButton.YesNo, MessageBoxImage.Question);

                return MessageBoxResult.Yes == result && PageCalledOnBack(this);
            }

            return PageCalledOnBack(this);
        }

        /// <summary>
        /// Compares the bound user name with the configured one. The password counts only once the
        /// user edited it, so merely opening the page never reports a change.
        /// </summary>
        private Boolean _hasLoginDataChanged()
        {
            return (vm.MedienCenterLoginUser.Value != MedienCenterLoginUser) ||
                   (passwdChangedInUi && (vm.MedienCenterPassword.Value != MedienCenterLoginPassword));
        }

        /// <summary>
        /// Uses the stored password while the user has not marked it as changed and one exists,
        /// otherwise the typed one. For example, stored "abc" with existingPasswordHasChanged false
        /// gives "abc"; stored "" gives the bound field's text.
        /// </summary>
        private String _getCurrentPassword()
        {
            return (!vm.existingPasswordHasChanged.Value && (String.Empty != MedienCenterLoginPassword) ? MedienCenterLoginPassword : vm.MedienCenterPassword.Value);
        }

        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }
    } // class VMLPageCnfSELROLIAServiceMedienCenterLogin

    /// <summary>
    /// Static, shared error descriptions that the view applies through Error. Each one names the
    /// field to focus ("email_address", "password" or none) and the settings for the notification
    /// text, the image and the field highlight brushes.
    /// </summary>
    public class LoginDataDialogueNotifications
    {
        #region localization
        /// <summary>
        /// This page ID must match the one used in
        /// VMPageCnfSELROLIAServiceMedienCenterLogin.GetRDEntry, or the texts come from another
        /// page's resources.
        /// </summary>
        static int? _pageID = (int)PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin;
        private static object GetRDEntry(string key)
        {
            return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(_pageID, key);
        }
        #endregion

        /// <summary>
        /// Base description that clears the text and image and removes both highlights; the
        /// descriptions below pass it as their first argument. It must stay first, because static
        /// initializers run in textual order and the later fields would otherwise see null.
        /// </summary>
        public static NewErrorDescription Nothing = new NewErrorDescription(
            null,
            "",
            new ErrorSetting[]{
                    new ErrorSetting("notification", null),
                    new ErrorSetting("notification_image", null),
                    new ErrorSetting("password_brush", false),
                    new ErrorSetting("email_address_brush", false)
            }
        );

        /// <summary>
        /// Success state: a localized text and a check image, with no highlighted field.
        /// </summary>
        public static NewErrorDescription NoError = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "",
            new ErrorSetting[]{
                new ErrorSetting("notification", GetRDEntry("NoError")),
                new ErrorSetting("notification_image", ImagesEnum.imgCheckedRedCheck) //small green hook
            }
        );

        public static NewErrorDescription EMailWrongInputCharacter = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "",
             new ErrorSetting[]{
                    new ErrorSetting("email_address_brush", false),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedTriangleExclamation), //small red triangle yellow "!"
                    new ErrorSetting("notification", GetRDEntry("EMailWrongCharacterInput"))
            }
        );

        /// <summary>
        /// Highlights the e-mail field; used by verify_login_data_syntax when the address is
        /// invalid or not fully matched.
        /// </summary>
        public static NewErrorDescription EMailNonMatching = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "email_address",
            new ErrorSetting[]{
                    new ErrorSetting("email_address_brush", true),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedX), //small red triangle red "X"
                    new ErrorSetting("notification", GetRDEntry("EMailNonMatching"))
            }
        );

        public static NewErrorDescription VerificationCanceled = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "",
            new ErrorSetting[]{
                    new ErrorSetting("email_address_brush", false),
                    new ErrorSetting("password_brush", false),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedTriangleExclamation), //small red triangle yellow exclamation
                    new ErrorSetting("notification", GetRDEntry("VerificationCanceled"))
            }
        );

        public static NewErrorDescription InvalidLogin = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "email_address",
            new ErrorSetting[]{
                    new ErrorSetting("email_address_brush", true),
                    new ErrorSetting("password_brush", true),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedX), // small red triangle red "X"
                    new ErrorSetting("notification", GetRDEntry("InvalidLogin"))
            }
        );

        // entspricht:
        // HTTP 401 & REALM
        public static NewErrorDescription InvalidLoginNotBooked = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "email_address",
            new ErrorSetting[]{
                    new ErrorSetting("email_address_brush", true),
                    new ErrorSetting("password_brush", true),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedX), // small red triangle red "X"
                    new ErrorSetting("notification", GetRDEntry("InvalidLoginNotBooked"))
            }
        );

        public static NewErrorDescription InvalidEmptyPassword = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "password",
            new ErrorSetting[]{
                    new ErrorSetting("password_brush", true),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedX), // small red triangle red "X"
                    new ErrorSetting("notification", GetRDEntry("InvalidLoginEmptyPassword"))
            }
        );

        public static NewErrorDescription InvalidEmptyLogin = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "email_address",
            new ErrorSetting[]{
                    new ErrorSetting("email_address_brush", true),
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedX), // small red triangle red "X"
                    new ErrorSetting("notification", GetRDEntry("InvalidEmptyLogin"))
            }
        );

        /// <summary>
        /// Clears only the notification text; OnCleanupPage assigns it.
        /// </summary>
        public static NewErrorDescription CleanupNotification = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "",
            new ErrorSetting[]{
                    new ErrorSetting("notification", null)
            }
        );

        /// <summary>
        /// Fallback from TranslateErrorEnums for every status it does not map explicitly.
        /// </summary>
        public static NewErrorDescription UnknownError = new NewErrorDescription(
            LoginDataDialogueNotifications.Nothing,
            "",
            new ErrorSetting[]{
                    new ErrorSetting("notification_image", ImagesEnum.imgErrorRedTriangleExclamation), //small red triangle yellow "!"
                    new ErrorSetting("notification", GetRDEntry("UnknownError"))
            }
        );
    } // class LoginDataDialogueNotifications

    /// <summary>
    /// View model bound by the page. It holds the MViewType fields shared with the page logic and
    /// handles the view's input events and its routed command.
    /// </summary>
    public class VMPageCnfSELROLIAServiceMedienCenterLogin : VMPageBaseEx<VMLPageCnfSELROLIAServiceMedienCenterLogin, WizConnectionParameter>
    {
        #region localization
        public static object GetRDEntry(string key)
        {
            return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)PageIDWizConnection.PageCnfSELROLIAServiceMedienCenterLogin, key);
        }
        #endregion

        /// <summary>
        /// Creates every bound field with an empty or neutral value before binding. DialogTitle is
        /// left unset here and is first assigned in OnSetActive.
        /// </summary>
        public VMPageCnfSELROLIAServiceMedienCenterLogin()
            : base()
        {
            InfoText = new MViewType<string>( "" );
            InfoImage = new MViewType<Image>( null );

            // Starts as false; the page logic later sets null and then the real value on
            // activation.
            hasValidPassword = new MViewType<bool?>(false);

            MedienCenterPassword = new MViewType<string>("");
            // Every change of the password text, including the one the view makes while editing,
            // marks the password as edited and clears a shown error.
            MedienCenterPassword.PropertyChanged += MedienCenterPassword_PropertyChanged;
            MedienCenterLoginUser = new MViewType<string>("");
            existingPasswordHasChanged = new MViewType<bool>(false);

            EmailBackgroundBrush = new MViewType<Brush>(Brushes.White);
            PasswordBackgroundBrush = new MViewType<Brush>(Brushes.White);

            // Starts as NoError so the view initially shows the success state and no highlights.
            Error = new MViewType<NewErrorDescription>(LoginDataDialogueNotifications.NoError);

            // Pairs the static routed command with this instance's handler so the view can
            // register the binding.
            BindingCMDOpenNewEMailHomepage = new CommandBinding(CMDOpenNewEMailHomepage, HandleExecutedCMDOpenNewEMailHomepage);
        }

        #region Properties => UI-Elements!
        public MViewType<String> InfoText
        {
            set;
            get;
        }

        public MViewType<Image> InfoImage
        {
            set;
            get;
        }

        public MViewType<NewErrorDescription> Error
        {
            set;
            get;
        }

        public MViewType<String> MedienCenterPassword
        {
            set;
            get;
        }

        public MViewType<bool?> hasValidPassword
        {
            set;
            get;
        }

        public MViewType<bool> existingPasswordHasChanged
        {
            set;
            get;
        }

        public MViewType<String> MedienCenterLoginUser
        {
            set;
            get;
        }

        public MViewType<Brush> EmailBackgroundBrush
        {
            set;
            get;
        }

        public MViewType<Brush> PasswordBackgroundBrush
        {
            set;
            get;
        }

        public MViewType<string> DialogTitle
        {
            set;
            get;
        }
        #endregion // Properties

        /// <summary>
        /// Called by the view when the e-mail input contains a character that is not allowed.
        /// </summary>
        public void WrongTextInputEventHandler()
        {
            Error.Value = LoginDataDialogueNotifications.EMailWrongInputCharacter;
        }

        /// <summary>
        /// Called by the view once the e-mail input is acceptable again; it replaces any shown
        /// error with NoError.
        /// </summary>
        public void MatchingTextInputEventHandler()
        {
            Error.Value = LoginDataDialogueNotifications.NoError;
        }

        /// <summary>
        /// Runs on each password text change. It tells the page logic that the user edited the
        /// password, and only writes Error when something other than NoError is shown.
        /// </summary>
        void MedienCenterPassword_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            vml.passwdChangedInUi = true; // passwort stars erscheinen, sobald der user das feld modifiziert

            if (LoginDataDialogueNotifications.NoError != Error.Value)
            {
                Error.Value = LoginDataDialogueNotifications.NoError;
            }
        } // MedienCenterPassword_PropertyChanged()

        /// <summary>
        /// Ein per HTMLContainer angezeigter Link wurde von der Oberfläche ausgelöst.
        /// </summary>
        /// <param name="tag">String zur Identifikation des ausgewählten Links</param>
        public void HyperLinkClicked(string tag)
        {
        } // HyperLinkClicked()

        #region Routed Commands -------- Opening Links in the Browser ---------------------
        public CommandBinding BindingCMDOpenNewEMailHomepage
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so a single command object serves every instance; the binding created in the
        /// constructor attaches the per-instance handler.
        /// </summary>
        public static readonly RoutedCommand CMDOpenNewEMailHomepage =
            new RoutedCommand("CMDOpenNewEMailHomepage", typeof(VMPageCnfSELROLIAServiceMedienCenterLogin));

        public void HandleExecutedCMDOpenNewEMailHomepage(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null && this.vml._PM != null)
            {
                ITAHMAppModelMain _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            }
        }
        #endregion // Routed Commands
    } // class VMPageCnfSELROLIAServiceMedienCenterLogin
} // namespace
