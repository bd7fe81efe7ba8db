/*
 * Wizard page that collects and verifies the bandwidth-analysis login (an e-mail address and a
 * password) and stores it in the application's IConfiguration. OnSetActive fetches the
 * configuration and loads the stored user and password into the view model. OnNext first checks
 * the syntax. If the internet is reachable, it then verifies the credentials through the services
 * interface on a background worker behind a progress dialog, and saves them on success. Without a
 * connection, the data is saved with a connection-error status, a later check is hooked, and the
 * page still advances. The cached user and password fields are reset on each activation, so their
 * getters reread the configuration.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Fendavel.CommonUtils;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using DlgMisc;

using LORRAVEX.Model;
using ObmeRia.Model;

namespace WizConnectionNS.Pages.PageCnfBandbreitenAnalyseLogin {
	public class VMLPageCnfBandbreitenAnalyseLogin : VMLPageBaseEx<VMPageCnfBandbreitenAnalyseLogin, WizConnectionNS.Shared.MView.WizConnectionParameter>{
		/// <summary>
		/// Both interfaces come from casting Application.Current, and either is null if the
		/// application does not implement it.
		/// </summary>
		private ITAHMAppModelMain _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
		private IDTAGServicesAccess _selroliaServicesAccess = Application.Current as IDTAGServicesAccess;
		/// <summary>
		/// Set by the view model whenever the password box changes, and read only by
		/// _hasLoginDataChanged.
		/// </summary>
		public bool passwdChangedInUi = false;//not reflected in vm !!!

		private bool _is_inet_available = false;

		/// <summary>
		/// Written on the worker thread and read after the progress dialog returns. save_login_data
		/// also copies it into the configuration.
		/// </summary>
		SELROLIAServicesLoginVerificationStatus _BandbreitenAnalyseLoginValidity = SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
		private IConfiguration _config = null;
		
		/// <summary>
		/// Null means not yet read. The getter then loads the value from the configuration, or an
		/// empty string when there is none.
		/// </summary>
		private string _BandbreitenAnalyseLoginUser = null;
		private string BandbreitenAnalyseLoginUser {
			get {
				if (_BandbreitenAnalyseLoginUser == null) {
					_BandbreitenAnalyseLoginUser = _config != null ? _config.BandbreitenAnalyseUser : "";
				}
				return _BandbreitenAnalyseLoginUser;
			}
			// Writes go to the configuration and the view model only while a configuration is
			// loaded. The cached field keeps the value read at activation.
			set {
				if (_config != null) {
					_config.BandbreitenAnalyseUser = value;
					this.vm.BandbreitenAnalyseLoginUser.Value=value;
				}
			}
		}

		private string _BandbreitenAnalyseLoginPassword = null;
		private string BandbreitenAnalyseLoginPassword {
			get {
				// The first read also sets hasValidPassword, which is true only when a
				// configuration exists and the stored password is non-empty.
				if(_BandbreitenAnalyseLoginPassword == null) {
					_BandbreitenAnalyseLoginPassword = _config != null ? _config.BandbreitenAnalysePassword: "" ;
					vm.hasValidPassword.Value=(_config != null ? 0 < _BandbreitenAnalyseLoginPassword.Length: false);
				}
				return _BandbreitenAnalyseLoginPassword;
			}
			set {
				if (_config != null) 
				{
					_config.BandbreitenAnalysePassword = value;
					vm.hasValidPassword.Value=(_config != null ? 0 < _BandbreitenAnalyseLoginPassword.Length: false);
				}
			}
		}

		//their execution time may vary a lot but we cannot always show the progress dialog -> 
		//we run them on thread in any case.
		private class LoginAndPassword {
			public string Login;
			public string Password;
			/// <summary>
			/// Bundles both credentials into the single argument the worker receives. The private
			/// parameterless constructor forces callers to supply both.
			/// </summary>
			public LoginAndPassword(string l, string p) { Login = l; Password = p; }
			private LoginAndPassword() { }
		}
		/// <summary>
		/// Reports 50 percent with a status text, then stores the service's verdict in
		/// _BandbreitenAnalyseLoginValidity for verify_login_data_against_mc to read.
		/// </summary>
		private void LoginDataDialogueBackgroundWorker(object sender, DoWorkEventArgs e) {
			BackgroundWorker worker = (BackgroundWorker)sender;
			LoginAndPassword loginAndPassword = (LoginAndPassword)e.Argument;
			worker.ReportProgress(50, "Verifiziere Bandbreitenanalyse Login Daten.");
			this._BandbreitenAnalyseLoginValidity = _selroliaServicesAccess.verifyBandbreitenAnalyseDaten(loginAndPassword.Login, loginAndPassword.Password);
		}

		bool _is_matched_terminally=false;
		/// <summary>
		/// Unless this is set to true before OnNext, the syntax check returns EMailNonMatching for
		/// every non-empty login.
		/// </summary>
		public void set_matched_terminally(bool b) { this._is_matched_terminally=b; }

		/// <summary>
		/// Returns the first failure found: empty login, then the _is_matched_terminally flag
		/// together with e-mail syntax, then empty password. Example: with the flag unset, a valid
		/// address and an empty password yield EMailNonMatching, not InvalidEmptyPassword.
		/// </summary>
		ObmeRia.View.Helper.NewErrorDescription verify_login_data_syntax(string username, string password) {
			// an empty login is a user notification rather than a verification error
			if (username.Length == 0) {
				return LoginDataDialogueNotifications.InvalidEmptyLogin;
			}
			if (!_is_matched_terminally || !DataValidation.IsValidEMailAddress(username)) {
				return LoginDataDialogueNotifications.EMailNonMatching;
			}
			// an empty password is a user notification rather than a verification error
			if (password.Length == 0) {
				return LoginDataDialogueNotifications.InvalidEmptyPassword;
			}

			return LoginDataDialogueNotifications.NoError;
		}

		/// <summary>
		/// The dialog is owned by the page manager's window while the worker runs. The result field
		/// is read only after RunWorkerThread returns, and a cancelled dialog gives
		/// VerificationCanceled whatever the field holds.
		/// </summary>
		ObmeRia.View.Helper.NewErrorDescription verify_login_data_against_mc(string username, string password) {
			DlgTProgress d = new DlgTProgress() {
				Owner = _PM.wndOwnable,
				DialogText = "Zugangsdaten werden überprüft."
			};
			LoginAndPassword arg = new LoginAndPassword(username, password);

			d.RunWorkerThread(arg,LoginDataDialogueBackgroundWorker);

			// As both the progress dialogue and the login panel are what the user perceives
			// as "the application" we want them to "not" get hidden behind each others.
			d.Owner = null;

			//this._BandbreitenAnalyseLoginValidity is set in background worker above!!!
			if (d.Cancelled) {
				return LoginDataDialogueNotifications.VerificationCanceled;
			}

			return TranslateErrorEnums(this._BandbreitenAnalyseLoginValidity);
		}

		/// <summary>
		/// Only NoError and unauthorized data have their own notifications. Every other status,
		/// including connection errors, becomes UnknownError, which OnNext may turn into a deferred
		/// check.
		/// </summary>
		ObmeRia.View.Helper.NewErrorDescription TranslateErrorEnums(SELROLIAServicesLoginVerificationStatus err) {
			switch (err) 
			{
				case SELROLIAServicesLoginVerificationStatus.NoError:
					return LoginDataDialogueNotifications.NoError;
				case SELROLIAServicesLoginVerificationStatus.Invalid_unauthorized_login_data:
					return LoginDataDialogueNotifications.InvalidLogin;
				default:
					return LoginDataDialogueNotifications.UnknownError;
			}
		}

		/// <summary>
		/// Stores the values through the property setters and then records the last verification
		/// status. defer_check overwrites that status right afterwards.
		/// </summary>
		private void save_login_data(string username, string password) {

			BandbreitenAnalyseLoginPassword = password;
			BandbreitenAnalyseLoginUser = username;
			_config.BandbreitenAnalyseLoginStatus = _BandbreitenAnalyseLoginValidity;
		}

		/// <summary>
		/// Queries the model on every call and caches the answer in _is_inet_available.
		/// </summary>
		bool is_inet_available() {
			_is_inet_available = false;
			this._is_inet_available = true == ((IOM2b_ModelMain)_lorravexAppModelMain).IsINetAvailable();
			return _is_inet_available;
		}
		/// <summary>
		/// Saves the entered data, replaces its status with a connection error, tells the user, and
		/// registers a later check with the services interface.
		/// </summary>
		void defer_check() {
			save_login_data(vm.BandbreitenAnalyseLoginUser.Value, _getCurrentPassword());//will check this against changed flag
			_config.BandbreitenAnalyseLoginStatus=SELROLIAServicesLoginVerificationStatus.Invalid_connection_error;
			// it was discovered that the task that waits for inet avail gets deleted when serialized and loaded.
			// thus a fresh task ets started when we store the deferred status.
			DlgManagerNS.MessageBox.Show(this.SafeOwner(), "Keine Verbindung mit dem Internet gefunden", "Ihr Computer ist zur Zeit nicht mit dem Internet verbunden. " +
						"Die Überprüfung der Zugangsdaten findet nach dem nächsten erfolgreichen Verbindungsaufbau statt.", MessageBoxButton.OK, MessageBoxImage.Information);
			_selroliaServicesAccess.HookBandbreitenAnalyseDatenCheck();
		}

		#region Overrides
		public override void OnInitPage() {
			base.OnInitPage();
			base.PageCalledOnInitPage(this);
		}
		public override bool OnSetActive() {
			this.SetupButtons();

			// After SetupButtons enables Next and Back, the flags are replaced by none, and the
			// Next button is relabelled with a cancel text.
			_PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
			_PM.OnRealizeBottomButton(ObmeRia.View.Helper.NavigBottomBtnID.NavNext, new ObmeRia.MView.Helper.NavigBottomParameter("Abbrechen", System.Windows.Visibility.Visible, true, false, true));

			// Any NullReferenceException in this block, for example from a missing model or view
			// model, makes activation return false.
			try {
				this._config = ((IOM2b_ModelMain)_lorravexAppModelMain).GetIConfiguration();
				// Clearing both caches makes the getter reads below reload from the freshly
				// fetched configuration.
				this._BandbreitenAnalyseLoginUser=this._BandbreitenAnalyseLoginPassword = null;
				vm.Error.Value=LoginDataDialogueNotifications.NoError;
				vm.BandbreitenAnalyseLoginUser.Value=this.BandbreitenAnalyseLoginUser;
				vm.existingPasswordHasChanged.Value=false;
				// Set to null first, so the following boolean assignment always differs from the
				// current value.
				vm.hasValidPassword.Value=null;
				vm.hasValidPassword.Value=(this.BandbreitenAnalyseLoginPassword!=string.Empty);
				return base.PageCalledOnSetActive(this);
			}
			catch (System.NullReferenceException) { }
			return false;
		}
		public override void OnShowPage() {
			base.PageCalledOnShowPage(this);
		}
		public override bool OnKillActive() {
			return base.PageCalledOnKillActive(this);
		}

		public override void OnHidePage() {
			base.PageCalledOnHidePage(this);
		}

		public override void OnCleanupPage() {
			// Clears the notification text before the base cleanup runs.
			vm.Error.Value=LoginDataDialogueNotifications.CleanupNotification;
			base.PageCalledOnCleanupPage(this);
		}
		public override bool OnQueryIsModified() {
			return base.PageCalledOnQueryIsModified(this);
		}
		public override bool OnQueryCancel() {
			return base.PageCalledOnQueryCancel(this);
		}
		private void SetupButtons() {
					_PM.SetWizardButtons(ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext|ObmeRia.MView.BaseClasses.VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack);
		}
		public override void OnCancel() {
			// notify others that with closing the page the user wanted to abandon /revert.
			base.PageCalledOnCancel(this);
		}
		public override bool OnApply() {
			return base.PageCalledOnApply(this);
		}
		public override void OnOK() {
			base.PageCalledOnOK(this);
		}

		/// <summary>
		/// Syntax errors are shown and block advancing. With internet, success saves and advances,
		/// and InvalidLogin is shown and blocks. Any other error defers the check and advances if
		/// the connection has meanwhile dropped; otherwise it blocks. Without internet, the check
		/// is deferred and the page advances.
		/// </summary>
		public override bool OnNext() {
			bool verified = false;
			ObmeRia.View.Helper.NewErrorDescription errorDesc = this.verify_login_data_syntax(vm.BandbreitenAnalyseLoginUser.Value, _getCurrentPassword());
			if(LoginDataDialogueNotifications.NoError!=errorDesc) {
				vm.Error.Value=errorDesc;
				vm.Error.ForcePropertyUpdate();
				return false;
			}

			//is there network?
			if(this.is_inet_available()) {
				errorDesc=this.verify_login_data_against_mc(vm.BandbreitenAnalyseLoginUser.Value, _getCurrentPassword());
				if(LoginDataDialogueNotifications.NoError==errorDesc) {
					// save
					save_login_data(vm.BandbreitenAnalyseLoginUser.Value, _getCurrentPassword());
					verified=true;
				}
				else {
					if(LoginDataDialogueNotifications.InvalidLogin==errorDesc) {//update UI
						vm.Error.Value=errorDesc;
						vm.Error.ForcePropertyUpdate();
					}
					else {//persist invalid data, defer check
						vm.Error.Value=errorDesc;
						// Re-queries the connection. A lost connection turns the failure into a
						// deferred check, while a live one keeps the user on the page.
						if (!is_inet_available()) {
							defer_check();
							//quit the dialogue
							verified = true;
						} else {
							verified = false;
						}
					}
				}
			} 
			else { // defer check for non present network
				defer_check();
				//quit the dialogue
				verified=true;
			}

			if (verified) {

				// On success the back stack is cleared. If the wizard was started directly for
				// this configuration, it is closed as finished before the base next handling runs.
				_PM.ClearBackStack();
				// if we are modally running the dialogue (get's also called by settings connectivity wizard page)
				// we need to tell the WizController.
				if (param._startMode == WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfBandbreitenAnalyse) {
					_PM.CloseWizWithCleanup(ObmeRia.MView.Helper.WizCloseState.FinishedSuccess);
				}
				return base.PageCalledOnNext(this);
			} else {
				return false;
			}
		}
		/// <summary>
		/// Confirmation is asked only when the login, or a password the user typed, differs from
		/// what was loaded. Answering No keeps the page.
		/// </summary>
		public override bool OnBack() {
			// ask user is data was changed
			if (_hasLoginDataChanged()) {
				MessageBoxResult retVal = DlgManagerNS.MessageBox.Show(this.SafeOwner(),
					"Online Manager", "Ihre Änderungen gehen verloren, wenn Sie den Dialog verlassen." + System.Environment.NewLine + System.Environment.NewLine + "Wollen Sie wirklich abbrechen?",
					MessageBoxButton.YesNo, MessageBoxImage.Question);
				return (MessageBoxResult.Yes == retVal) && base.PageCalledOnBack(this);
			}
			return base.PageCalledOnBack(this);
		}

		/// <summary>
		/// Compares view-model values with the values cached at activation. The password counts
		/// only after the user has typed in the password box.
		/// </summary>
		bool _hasLoginDataChanged() {

			if (vm.BandbreitenAnalyseLoginUser.Value != BandbreitenAnalyseLoginUser) {
				return true;
			}
			if (this.passwdChangedInUi && vm.BandbreitenAnalysePassword.Value != BandbreitenAnalyseLoginPassword) {
				return true; // would allow empty passwords
			}
			// changes since last save?
			return false; // none detected
		}
		/// <summary>
		/// Uses the typed password when the existing one is flagged as changed or none is stored;
		/// otherwise it keeps the stored one. Example: with a non-empty stored password and the
		/// flag false, the stored value wins even if the box holds text.
		/// </summary>
		string _getCurrentPassword() {
			return (vm.existingPasswordHasChanged.Value || string.Empty == BandbreitenAnalyseLoginPassword) ? vm.BandbreitenAnalysePassword.Value : BandbreitenAnalyseLoginPassword;
		}

		public override bool OnFinish() {
			return base.PageCalledOnFinish(this);
		}
		#endregion //Overrides
	}
}
