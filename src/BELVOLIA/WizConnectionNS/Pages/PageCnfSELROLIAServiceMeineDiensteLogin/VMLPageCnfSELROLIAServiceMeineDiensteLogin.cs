/*
 * Runs a connection-wizard page where the user enters a Meine Dienste e-mail login and password,
 * and the page checks and stores them in the application configuration. The page logic class
 * fetches an IConfiguration in OnSetActive. It reads the stored values lazily from that
 * configuration and copies them into the view model's MViewType properties. The view model sets
 * passwdChangedInUi back on the page logic when the password field is edited. On Next the page
 * checks syntax first. If the internet is reachable, it runs the service check on a background
 * worker inside a progress dialog and maps the returned status to one of the shared
 * NewErrorDescription objects. If not, it saves the data and defers the check. Those static
 * descriptions are built from language resources when the notifications class is first touched.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Fendavel.CommonUtils;

using ObmeRia.Model;
using ObmeRia.View;
using ObmeRia.View.Helper;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;

using LORRAVEX.Model;


using WizConnectionNS.Shared.MView;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin
{
    /// <summary>
    /// WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMLPageCnfSELROLIAServiceMeineDiensteLogin 
    /// </summary>
    public class VMLPageCnfSELROLIAServiceMeineDiensteLogin : VMLPageBaseEx<VMPageCnfSELROLIAServiceMeineDiensteLogin, WizConnectionParameter>
    {
        // Proxy Objects
        private ITAHMAppModelMain _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
        /// <summary>
        /// Both proxies are casts of the running Application, so each is null unless the
        /// application object implements that interface.
        /// </summary>
        private IDTAGServicesAccess _selroliaServicesAccess = Application.Current as IDTAGServicesAccess;

        // using  _PM as reference to ParentManager
        // using   vm as reference to view model
        bool _is_inet_available = false;  //// Wird nicht wirklich verwendet

        /// <summary>
        /// Set to true by the view model's password change handler. _hasLoginDataChanged uses it so
        /// that the UI password field is compared only after the user has edited it.
        /// </summary>
        public bool passwdChangedInUi;		//// public for multiple use in vml and viewmodel

#region properties

        /// <summary>
        /// Fetched again on every OnSetActive. While it is null, the lazy getters below fall back
        /// to empty strings and the setters write nothing.
        /// </summary>
        private IConfiguration _config;

        /// <summary>
        /// A null backing value means "not read yet". The getter then loads it from _config on
        /// first access, and OnSetActive resets it to null to force a fresh read.
        /// </summary>
        private string _MeineDiensteLoginUser = null;
        private string MeineDiensteLoginUser { get {
            if (_MeineDiensteLoginUser == null)
                _MeineDiensteLoginUser = ( _config != null) ?  _config.MeineDiensteUser : "";
            return _MeineDiensteLoginUser;
        } 
        set { 
            if ( _config != null) {
                _config.MeineDiensteUser = value;
#pragma warning disable
                vm.MeineDiensteLoginUser.Value = value;
#pragma warning restore
            }
        } }

        /// <summary>
        /// Written by the background worker with the service's answer and read after the progress
        /// dialog returns. save_login_data also copies it into the configuration.
        /// </summary>
        private SELROLIAServicesLoginVerificationStatus _MeineDiensteLoginValidity = SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;

        private string _MeineDiensteLoginPassword = null;
        /// <summary>
        /// Same lazy pattern as the user name, but the first read also updates the view model's
        /// hasValidPassword flag. For example, a stored password "abc" sets it to true and an empty
        /// one sets it to false.
        /// </summary>
        private string MeineDiensteLoginPassword { get {
            if (_MeineDiensteLoginPassword == null) {
                _MeineDiensteLoginPassword = ( _config != null) ?  _config.MeineDienstePassword : "";
                // has also changed the vm.valid_password
#pragma warning disable
                vm.hasValidPassword.Value = (_config != null) ?  (0 < _MeineDiensteLoginPassword.Length) : false;
#pragma warning restore
            }
            return _MeineDiensteLoginPassword;
        } 
        set { 
            if (_config != null) {
                _config.MeineDienstePassword = value;
#pragma warning disable
                vm.hasValidPassword.Value = (_config != null) ?  (0 < _MeineDiensteLoginPassword.Length) : false;
#pragma warning restore
            }
        } }

#endregion

        #region callbacks
        /// <summary>
        /// Runs on the worker thread started by the progress dialog. It receives the credentials
        /// packed in e.Argument and leaves its result only in _MeineDiensteLoginValidity, which
        /// verify_login_data_against_mc reads afterwards.
        /// </summary>
        private void LoginDataDialogueBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            /* Verify in a BackgroundWorker Thread. If a backgroundworker is running, then the main thread of the DlgTProgress \ 
             * can still react on show/hide events! The VerifyDialogueProgress triggers here, as it should, while the online \
             * manager is hidden. */

            // Get the BackgroundWorker that raised this event.
            BackgroundWorker worker = sender as BackgroundWorker;
            var loginAndPass = (LoginAndPassword) e.Argument;
            // Reports 50 percent together with a status text, so the progress dialog can show a
            // message while the service call blocks this thread.
            worker.ReportProgress(50, "Verifiziere Meine Dienste Login Daten.");
            // Verify
            _MeineDiensteLoginValidity = _selroliaServicesAccess.verifyMeineDiensteStatus(loginAndPass.Login, loginAndPass.Password);
        }

        /// <summary>
        /// The only writer of _is_matched_terminally in this class. Until it is called with true,
        /// every login fails the syntax check with EMailNonMatching.
        /// </summary>
        public void set_matched_terminally(bool b)
        {
            _is_matched_terminally = b;
        }

        // _is_matched_terminally is the information, supplied by the viewmodel wheter or not the userselected email address input is fully matching the correct email address syntax convention
        private bool _is_matched_terminally = false;

        /// <summary>
        /// Checks are made in a fixed order and the first failure wins. For example, an empty user
        /// name with an empty password yields InvalidEmptyLogin, not InvalidEmptyPassword. A
        /// non-empty user name is rejected with EMailNonMatching when either the view model's match
        /// flag is false or DataValidation rejects the address, before the password is looked at.
        /// </summary>
        private NewErrorDescription verify_login_data_syntax(string username, string password)
        { 
            // No Pass/UserName------
            if (username.Length == 0)
                return LoginDataDialogueNotifications.InvalidEmptyLogin;
            // invalid Syntax: User name is no valid AD Username --
            if ( ! _is_matched_terminally || ! DataValidation.IsValidEMailAddress(username))
                return LoginDataDialogueNotifications.EMailNonMatching;
            // invalid Syntax: No user selected password --
            if (password.Length == 0)
                return LoginDataDialogueNotifications.InvalidEmptyPassword;

            return LoginDataDialogueNotifications.NoError;
        }

        /// <summary>
        /// Blocks behind a progress dialog owned by the wizard window while
        /// LoginDataDialogueBackgroundWorker contacts the service. Cancel takes precedence over
        /// whatever status the worker may have stored.
        /// </summary>
        private NewErrorDescription verify_login_data_against_mc(string username, string password)
        {
            // create and setup the Progress Dialog
            DlgMisc.DlgTProgress dlg = new DlgMisc.DlgTProgress() { Owner = _PM.wndOwnable, DialogText = "Zugangsdaten werden überprüft." };
            // The worker needs both strings but receives one argument object, so they travel
            // together in a LoginAndPassword instance.
            var fargument = new LoginAndPassword(username, password);
            dlg.RunWorkerThread(fargument, LoginDataDialogueBackgroundWorker);
                
            // Set the owner of the progress dialog to null, so the next modal \
            // dialogs are closed properly and are not recognized as child windows of the online manager dialog.
            // In newer dotnet versions, the owner ~never seems~ to be deleted properly , so its of great value to close this connection
            dlg.Owner = null; // this strange procedure desperately protects us from a bug in .net framework, which does not erase the ownership relation upon window close

            if (dlg.Cancelled)
                return LoginDataDialogueNotifications.VerificationCanceled;

            // Reached only when the dialog was not cancelled, so the status read here is the one
            // the worker wrote during this run.
            return TranslateErrorEnums(_MeineDiensteLoginValidity);
        }

        /// <summary>
        /// Maps the service status to a page notification. NoError, Invalid_not_booked and
        /// Invalid_unauthorized_login_data each get a dedicated description. The connection-error,
        /// not-verified-yet and no-login-data cases fall through to UnknownError. For example,
        /// Invalid_connection_error returns UnknownError, which OnNext then treats as "re-check the
        /// internet".
        /// </summary>
        private NewErrorDescription TranslateErrorEnums(SELROLIAServicesLoginVerificationStatus err)
        {
            switch (err)
            {
            case  SELROLIAServicesLoginVerificationStatus.NoError:
                return LoginDataDialogueNotifications.NoError;
            case SELROLIAServicesLoginVerificationStatus.Invalid_not_booked:
                return LoginDataDialogueNotifications.InvalidLoginNotBooked;
            case SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data:
                return LoginDataDialogueNotifications.InvalidLogin;
            case SELROLIAServicesLoginVerificationStatus.Invalid_connection_error:
                break;
            case SELROLIAServicesLoginVerificationStatus.Invalid_not_verified_yet:
                break;
            case SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data:
                break;

            }
            return LoginDataDialogueNotifications.UnknownError;
        }
        #endregion

        #region action handlers

        /// <summary>
        /// Writes the password and then the user through the property setters, so the view model is
        /// updated together with the configuration. It then stores the most recent verification
        /// status as the login status.
        /// </summary>
        private void save_login_data(string username, string password)
        {
            MeineDiensteLoginPassword = password; 
            MeineDiensteLoginUser= username;
            _config.MeineDiensteLoginStatus = _MeineDiensteLoginValidity;
        }

        /// <summary>
        /// Asks the application model on each call rather than caching the answer, so the second
        /// call in OnNext sees the current state.
        /// </summary>
        private bool is_inet_available()
        {
            _is_inet_available = false;
            _is_inet_available = true == _lorravexAppModelMain.IsINetAvailable();
            return _is_inet_available;
        }

        /// <summary>
        /// Used when no check is possible. It saves the entered credentials, then overwrites the
        /// status written by save_login_data with Invalid_connection_error. It tells the user the
        /// check will happen after the next connection and registers that pending check with the
        /// services access object.
        /// </summary>
        private void defer_check()
        {
            save_login_data(vm.MeineDiensteLoginUser.Value, _getCurrentPassword());
            
            _config.MeineDiensteLoginStatus = SELROLIAServicesLoginVerificationStatus.Invalid_connection_error;
            DlgManagerNS.MessageBox.Show(SafeOwner(), "Keine Verbindung mit dem Internet gefunden",
                                             "Ihr Computer ist zur Zeit nicht mit dem Internet verbunden. Die Überprüfung der Zugangsdaten findet nach dem nächsten erfolgreichen Verbindungsaufbau statt.",
                                             MessageBoxButton.OK,
                                             MessageBoxImage.Asterisk);
            _selroliaServicesAccess.HookMeineDiensteCheck();
        }
        #endregion

        #region Eventhandler

        /*-------------------------------------
        * Eigenfunktionen
        *-------------------------------------*/

        #region OnInitPage
        public override void OnInitPage()
        {
            // Like the other lifecycle overrides below, it ends by forwarding to the matching
            // PageCalledOn… method with this page.
            base.OnInitPage();
            PageCalledOnInitPage(this);

        }

        #endregion OnInitPage

        #region OnSetActive
        /// <summary>
        /// Loads fresh configuration values into the view model each time the page becomes active.
        /// If any NullReferenceException is thrown during this, for example from a missing
        /// application model or view model, the page reports false instead of activating.
        /// </summary>
        public override bool OnSetActive()
        {

            SetupButtons();

            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack | VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
            _PM.OnRealizeBottomButton(NavigBottomBtnID.NavAbort, new NavigBottomParameter("Abbrechen", Visibility.Visible, true, false, true));

            
            // Read _config here and set the vm
            try
            {
                _config = _lorravexAppModelMain.GetIConfiguration();
                // have to destroy these old values, get valid ones ... just for safety
                _MeineDiensteLoginUser = _MeineDiensteLoginPassword = null;
                vm.Error.Value = LoginDataDialogueNotifications.NoError;
                vm.MeineDiensteLoginUser.Value = MeineDiensteLoginUser;
                vm.existingPasswordHasChanged.Value = false;
                // Setting null first means the next assignment is always a change away from null,
                // even when the new boolean equals the previous one.
                vm.hasValidPassword.Value = null;
                // Reading MeineDiensteLoginPassword here also runs its lazy getter, which sets
                // hasValidPassword once. This line then sets it again from the same non-empty
                // test.
                vm.hasValidPassword.Value = (String.Empty != MeineDiensteLoginPassword);
                return PageCalledOnSetActive(this);
            }
            catch(NullReferenceException)
            {
            }
            return false;
        }


        #endregion OnSetActive

        #region OnShowPage
        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        #endregion OnShowPage

        #region OnKillActive
        public override bool OnKillActive()
        {
            return PageCalledOnKillActive(this);
        }

        #endregion OnKillActive

        #region OnHidePage
        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        #endregion OnHidePage

        #region OnCleanupPage
        public override void OnCleanupPage()
        {
            // Clear possible status message
            vm.Error.Value = LoginDataDialogueNotifications.CleanupNotification;

            PageCalledOnCleanupPage(this);
        }

        #endregion OnCleanupPage

        #region OnQueryIsModified
        public override bool OnQueryIsModified()
        {

            return PageCalledOnQueryIsModified(this);
        }

        #endregion OnQueryIsModified

        #region OnQueryCancel
        public override bool OnQueryCancel()
        {
            return PageCalledOnQueryCancel(this);
        }

        #endregion OnQueryCancel

        /// <summary>
        /// Offers Back and Finish on the wizard.
        /// </summary>
        private void SetupButtons()
        {
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack | VMLPageManagBase.PageManagWizButtonsFlags.wbuttFinish);
        }

        #region OnCancel
        public override void OnCancel()
        {

            PageCalledOnCancel(this);

        }

        #endregion OnCancel

        #region OnApply
        public override bool OnApply()
        {
            return PageCalledOnApply(this);
        }

        #endregion OnApply

        #region OnOK
        public override void OnOK()
        {
            PageCalledOnOK(this);
        }

        #endregion OnOK
        #region OnNext
        /// <summary>
        /// Order matters here: syntax first, then the online check, and only then saving and
        /// navigation. A syntax error shows its description and keeps the page without contacting
        /// the service. Each password used here comes from _getCurrentPassword, so an unchanged
        /// stored password is checked again.
        /// </summary>
        public override bool OnNext()
        {
            bool is_next_possible = false;
            NewErrorDescription error;
            
            error = verify_login_data_syntax(vm.MeineDiensteLoginUser.Value, _getCurrentPassword());
            if (LoginDataDialogueNotifications.NoError != error)
            {
                vm.Error.Value = error;
                // Forces a property update after setting Error, so the same description shown
                // twice in a row is still pushed to the view.
                vm.Error.ForcePropertyUpdate();
                return false;
            }

            // Only do verification if the internet is available
            if (is_inet_available())
            {
                error = verify_login_data_against_mc(vm.MeineDiensteLoginUser.Value, _getCurrentPassword());
                if (LoginDataDialogueNotifications.NoError == error)
                {
                    save_login_data(vm.MeineDiensteLoginUser.Value, _getCurrentPassword());
                    is_next_possible = true;
                }
                else if (LoginDataDialogueNotifications.InvalidLogin == error)
                {
                    // Wrong credentials keep the user on the page with both fields marked. Nothing
                    // is saved.
                    vm.Error.Value = error;
                    vm.Error.ForcePropertyUpdate();
                }
                else
                {
                    vm.Error.Value = error;
                    // Any other failure, such as cancel or an unknown status, leads to a second
                    // internet check. If the connection has dropped meanwhile, the data is saved
                    // and deferred like the offline path. If it is still up, the page stays with
                    // the error shown.
                    if (false == is_inet_available()) 
                    {
                        defer_check();
                        is_next_possible = true;
                    }
                    else 
                        is_next_possible = false;
                }
            }
            else
            {
                // save credentials
                // Show Message that check will be performed when internet connection is available
                defer_check();
                is_next_possible = true;
            }

            // Goto next page if everything is OK
            if (is_next_possible)
            {
                // Clears the wizard's back stack before moving on, once credentials were either
                // verified or saved for later.
                _PM.ClearBackStack();

                // Wenn die Seite aus dem Schritt für Dienste Einstellungen aufgerufen wurde,
                // dann soll nach dem speichern der Login-Daten immer den Wizard beendet werden
                if (param._startMode == WizConnectionStartMode.CnfSELROLIAServicesMeineDienste)
                {
                    // When the wizard was started in the Meine Dienste settings mode, it is closed
                    // as OK here. PageCalledOnNext is still called afterwards.
                    _PM.CloseWizWithCleanup(WizCloseState.btfOK);
                }

                return PageCalledOnNext(this);
            }
                
            return false;
        }

        /// <summary>
        /// Reports a change when the view model's user differs from the cached configuration value.
        /// The password counts only after a UI edit: with passwdChangedInUi false, a different text
        /// in the password field is ignored.
        /// </summary>
        private bool _hasLoginDataChanged()
        {
            if (vm.MeineDiensteLoginUser.Value != MeineDiensteLoginUser)
                return true;

            if (passwdChangedInUi && vm.MeineDienstePassword.Value != MeineDiensteLoginPassword)
                return true;

            return false;
        }

        /// Determine if the user has changed its password inside the UI or not.
        /// Return the appropriate password for saving
        private string _getCurrentPassword()
        {
#pragma warning disable
            // Keeps the stored password when the view model says it was not changed and one
            // exists. Example: stored "abc" with existingPasswordHasChanged false returns "abc"
            // whatever the field holds. If the stored value is empty, the field's text is returned
            // instead.
            if (false == vm.existingPasswordHasChanged.Value && ! (String.Empty == MeineDiensteLoginPassword))
                return MeineDiensteLoginPassword;
            else
                return vm.MeineDienstePassword.Value;
#pragma warning restore
        }

        #endregion OnNext

        #region OnBack
        /// <summary>
        /// Leaves freely when nothing changed. Otherwise it asks with a Yes/No box and leaves only
        /// on Yes, discarding the unsaved edits.
        /// </summary>
        public override bool OnBack()
        {

            // Check if something has changed, if so ask for abortachtion
            if (_hasLoginDataChanged())
            {

                MessageBoxResult result;
                result = DlgManagerNS.MessageBox.Show(SafeOwner(), "Online Manager", "Ihre Änderungen gehen verloren, wenn Sie den Dialog verlassen." + Environment.NewLine + Environment.NewLine + "Wollen Sie wirklich abbrechen?", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if(result == MessageBoxResult.Yes)
                {
                    return PageCalledOnBack(this);
                }
                else
                {
                    return false;
                }
            }

            return PageCalledOnBack(this);
        }

        #endregion OnBack

        #region OnFinish
        public override bool OnFinish()
        {
            return PageCalledOnFinish(this);
        }

        #endregion OnFinish

        #endregion Eventhandler

        /// <summary>
        /// Carries the credentials through the worker's single object argument. The private
        /// parameterless constructor leaves the two-argument one as the only way to create it from
        /// outside the class.
        /// </summary>
        private class LoginAndPassword
        {
            public string Login;
            public string Password;
            public LoginAndPassword(string l, string p) { Login = l; Password = p; }
            private LoginAndPassword() { }
        }
    }

    /// <summary>
    /// WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin.LoginDataDialogueNotifications
    /// </summary>
    public class LoginDataDialogueNotifications 
    {
        /* Page Identification - Section ------------------------------------*/
        private static int? _pageID = (int)PageIDWizConnection.PageCnfSELROLIAServiceMeineDiensteLogin;

        /// <summary>
        /// Looks up a localized entry for this page's ID through the view model factory. Because
        /// the static fields below call it in their initializers, that factory must be set before
        /// this class is first used.
        /// </summary>
        private static object GetRDEntry(string key)
        {
            var model = WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory;
            return model.LanguageResourceManager.GetRDEntry(_pageID, key);
        }
        /*-------------------------------------------------------------------*/

        public static NewErrorDescription Nothing = new NewErrorDescription(null, "",
            new ErrorSetting[]{new ErrorSetting("notification", null),
                          new ErrorSetting("notification_image", null),
                          new ErrorSetting("password_brush", false),
                          new ErrorSetting("email_address_brush", false)
                      });

        /// <summary>
        /// Every description below passes Nothing as its first argument. Nothing must therefore
        /// stay declared above them, since static initializers run in text order and it would still
        /// be null otherwise.
        /// </summary>
        public static NewErrorDescription NoError = new NewErrorDescription(Nothing, "",
            new ErrorSetting[]{new ErrorSetting("notification", GetRDEntry("NoError")),
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_SUCCESS_TICK)
                      });

        /// <summary>
        /// Shown by the view model's wrong-input handler. It clears both field markings and shows
        /// an information image.
        /// </summary>
        public static ObmeRia.View.Helper.NewErrorDescription EMailWrongInputCharacter = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "",
            new ErrorSetting[]{new ErrorSetting("email_address_brush", false),
                          new ErrorSetting("password_brush", false),
                         new ErrorSetting("notification_image", ImagesEnum.BUTTON1_INFORMATION_RED),
                          new ErrorSetting("notification", GetRDEntry("EMailWrongCharacterInput"))
            });

        /// <summary>
        /// Marks only the e-mail field, and its second argument names the e-mail address, as for
        /// the other login-field errors.
        /// </summary>
        public static ObmeRia.View.Helper.NewErrorDescription EMailNonMatching = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "email_address",
            new ErrorSetting[]{new ErrorSetting("email_address_brush", true),
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_RETRIEVED_FAILURE_ERROR),
                          new ErrorSetting("notification", GetRDEntry("EMailNonMatching"))
            });

        /// <summary>
        /// Returned when the user cancels the progress dialog. OnNext then re-checks the internet
        /// before deciding whether to defer.
        /// </summary>
        public static ObmeRia.View.Helper.NewErrorDescription VerificationCanceled = new ObmeRia.View.Helper.NewErrorDescription(Nothing, "",
            new ErrorSetting[]{new ErrorSetting("email_address_brush", false),
                          new ErrorSetting("password_brush", false),
                         new ErrorSetting("notification_image", ImagesEnum.BUTTON1_INFORMATION_RED),
                          new ErrorSetting("notification", GetRDEntry("VerificationCanceled"))
                      });
        /// <summary>
        /// Marks both fields, since the service cannot tell which of the two was wrong.
        /// </summary>
        public static NewErrorDescription InvalidLogin = new NewErrorDescription(Nothing, "email_address",
            new ErrorSetting[]{new ErrorSetting("email_address_brush", true),
                          new ErrorSetting("password_brush", true),
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_RETRIEVED_FAILURE_ERROR),
                          new ErrorSetting("notification", GetRDEntry("InvalidLogin"))
                      });
        public static NewErrorDescription InvalidLoginNotBooked = new NewErrorDescription(Nothing, "email_address",
            new ErrorSetting[]{new ErrorSetting("email_address_brush", true),
                          new ErrorSetting("password_brush", true),
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_RETRIEVED_FAILURE_ERROR),
                          new ErrorSetting("notification", GetRDEntry("InvalidLoginNotBooked"))
                      });
        /// <summary>
        /// The only description that names the password as its second argument, matching the
        /// empty-password syntax check.
        /// </summary>
        public static NewErrorDescription InvalidEmptyPassword = new NewErrorDescription(Nothing, "password",
            new ErrorSetting[]{new ErrorSetting("password_brush", true),
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_RETRIEVED_FAILURE_ERROR),
                          new ErrorSetting("notification", GetRDEntry("InvalidLoginEmptyPassword"))
                      });
        public static NewErrorDescription InvalidEmptyLogin = new NewErrorDescription(Nothing, "email_address",
            new ErrorSetting[]{new ErrorSetting("email_address_brush", true),
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_RETRIEVED_FAILURE_ERROR),
                          new ErrorSetting("notification", GetRDEntry("InvalidEmptyLogin"))
                      });
        /// <summary>
        /// Sets only the notification to null, used when the page is cleaned up.
        /// </summary>
        public static NewErrorDescription CleanupNotification = new NewErrorDescription(Nothing, "",
            new ErrorSetting[]{new ErrorSetting("notification", null)
                      });
        /// <summary>
        /// The fallback for service statuses without a dedicated message and for other unmapped
        /// results.
        /// </summary>
        public static NewErrorDescription UnknownError = new NewErrorDescription(Nothing, "",
            new ErrorSetting[]{
                          new ErrorSetting("notification_image", ImagesEnum.BUTTON1_INFORMATION_RED),
                          new ErrorSetting("notification", GetRDEntry("UnknownError"))
                      });
    }


/// <summary>
/// WizConnectionNS.Pages.PageCnfSELROLIAServiceMeineDiensteLogin.VMPageCnfSELROLIAServiceMeineDiensteLogin
/// </summary>
public class VMPageCnfSELROLIAServiceMeineDiensteLogin : VMPageBaseEx<VMLPageCnfSELROLIAServiceMeineDiensteLogin, WizConnectionParameter>
    {
#region EXPLICIT_COMMANDS
        /// <summary>
        /// A routed command owned by the view model type, made available to the view through
        /// BindingCMDOpenNewEMailHomepage.
        /// </summary>
        public static readonly RoutedCommand CMDOpenNewEMailHomepage = new RoutedCommand("CMDOpenNewEMailHomepage", typeof(VMPageCnfSELROLIAServiceMeineDiensteLogin));
#endregion EXPLICIT_COMMANDS

#region public properties
        public MViewType<string> InfoText { get; set; }
        public MViewType<System.Windows.Controls.Image> InfoImage { get; set; }

        /// <summary>
        /// Holds the description currently shown. The page logic compares it with
        /// LoginDataDialogueNotifications.NoError to decide whether to reset it.
        /// </summary>
        public MViewType<NewErrorDescription> Error { get; set; }

        public MViewType<string> MeineDienstePassword { get; set; }
        /// <summary>
        /// Nullable so OnSetActive can pass it through null before setting the real flag.
        /// </summary>
        public MViewType<bool?> hasValidPassword { get; set; }
        /// <summary>
        /// Read by _getCurrentPassword. While false, a non-empty stored password wins over the
        /// field's text.
        /// </summary>
        public MViewType<bool> existingPasswordHasChanged { get; set; }
        public MViewType<string> MeineDiensteLoginUser { get; set; }
        public MViewType<System.Windows.Media.Brush> EmailBackgroundBrush { get; set; }

        public MViewType<System.Windows.Media.Brush> PasswordBackgroundBrush { get; set; }
        #endregion

#region event handlers
        /// <summary>
        /// Replaces any current message with the wrong-input-character notice.
        /// </summary>
        public void WrongTextInputEventHandler()
        {
            Error.Value = LoginDataDialogueNotifications.EMailWrongInputCharacter;
        }

        /// <summary>
        /// Resets the message to NoError once the typed text matches again.
        /// </summary>
        public void MatchingTextInputEventHandler()
        {
            Error.Value = LoginDataDialogueNotifications.NoError;
        }


        /// <summary>
        /// Any edit of the password field marks the password as changed on the page logic. It also
        /// clears a shown error, but only sets Error when it is not already NoError, which avoids
        /// redundant change notifications.
        /// </summary>
        private void MeineDienstePassword_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // mark that the existing password has been changed
            vml.passwdChangedInUi = true;

            if (LoginDataDialogueNotifications.NoError != Error.Value)
                Error.Value = (LoginDataDialogueNotifications.NoError);
        }

        public CommandBinding BindingCMDOpenNewEMailHomepage { get; set; }
        public void HandleExecutedCMDOpenNewEMailHomepage(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null && vml._PM != null)
            {
                ITAHMAppModelMain s = (Application.Current) as ITAHMAppModelMain;
            }
        }

#endregion

#region ctor
        /// <summary>
        /// Starts every field empty or white with no error shown. Creating Error with NoError here
        /// is the first use of LoginDataDialogueNotifications, so its resource lookups run during
        /// this constructor.
        /// </summary>
        public VMPageCnfSELROLIAServiceMeineDiensteLogin()
        {
            InfoText = new MViewType<string>("");
            InfoImage = new MViewType<System.Windows.Controls.Image>(null);

            hasValidPassword = new MViewType<bool?>(false);
            MeineDienstePassword = new MViewType<string>("");
            // Subscribed after the property is created with "", so the initial value does not
            // count as a UI edit. Only later changes set passwdChangedInUi.
            MeineDienstePassword.PropertyChanged += new PropertyChangedEventHandler(MeineDienstePassword_PropertyChanged);
            MeineDiensteLoginUser = new MViewType<string>("");
            
            existingPasswordHasChanged = new MViewType<bool>(false);

            EmailBackgroundBrush = new MViewType<System.Windows.Media.Brush>(System.Windows.Media.Brushes.White);
            PasswordBackgroundBrush = new MViewType<System.Windows.Media.Brush>(System.Windows.Media.Brushes.White);

            Error = new MViewType<NewErrorDescription>(LoginDataDialogueNotifications.NoError);

            // Links the routed command to its handler. The view must register this binding for the
            // command to reach the view model.
            BindingCMDOpenNewEMailHomepage = new CommandBinding(CMDOpenNewEMailHomepage, HandleExecutedCMDOpenNewEMailHomepage);
        }
        #endregion
    }
}
