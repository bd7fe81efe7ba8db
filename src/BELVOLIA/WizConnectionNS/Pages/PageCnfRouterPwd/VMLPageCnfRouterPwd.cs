using System;
using System.ComponentModel;
using System.Windows;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View;

using WizConnectionNS.Shared.MView;

using Fendavel.RtrAgent;
using Fendavel.MInfraIS2.Info;

namespace WizConnectionNS.Pages.PageCnfRouterPwd
{
	/// <summary>
	/// Page logic for the router password page; it checks the password against the router and, in
	/// channel mode, sets the wireless channel.
	/// </summary>
	public class VMLPageCnfRouterPwd : VMLPageBaseEx<VMPageCnfRouterPwd, WizConnectionParameter>
	// -------------------------------------------
	//	ViewModelLogic for page "CnfRouterPwd"		// WizPageControl with ViewModelClass="VMPageCnfRouterPwd"
	// -------------------------------------------
	{
		private Fendavel.MInfraIS2.Info.CMIOB_TR64Router _router;
		private string _GatewayIP;
		private MCommon.MInfraISClientInfoMain _misMain;
		private BackgroundWorker _worker;
		private MCommon.Router.TRtrProxy _rtrproxy;

		/// <summary>
		/// Result of the last router request, filled by the password check or by the channel
		/// setter; Check4ErrorResults reads it.
		/// </summary>
		private TRtrAgentDoXXXEventArgs _TRtrAgentCheckPwdEventArgs;	// ctor called at TRtrAgentDoCheckPWD,   Kommt beim DoCheckRouterPWD im EventargsRäcksack ein Result für die Variable GetRouterStatisticsEventArgs raus

		// --------------------------------------
		// SetWLANChannel
		//
		// --------------------------------------
		private bool SetWLANChannel(UInt32 channel, CMIOB_TR64Router router, CMIOB_WLanBssid wlanConnectionToRouter)
		// --------------------------------------
		// Called when user wants to set a WLAN channel
		// --------------------------------------
		{
			RouterWLANChannelManager wlanChManager = new RouterWLANChannelManager();			
				
			// The length check runs first, so a bad password never reaches the router.
			if (!CheckLengthOfRouterPwd()) { return false; }

		    TRtrAgentDoXXXEventArgs setWlanChannelResult;

			// The outcome drives how the wizard closes; every handled case except TRtrAgentError
			// closes it.
			switch (wlanChManager.SetWlanChannel(this._PM.wndOwnable,								 // Window parent
												  channel,											 // Channel to set
                                                 router,											 // Router	
												 wlanConnectionToRouter,							 // Verbindung WNB zu Router
												 this.vm.PasswordBoxDB.Passwd.Value,				 // Kennwort angegeben in "VMPageCnfRouterPwd.VMLPageCnfRouterPwd"
                                                 out setWlanChannelResult))						     // Race sack, Ergbenis 
			{
				case WLANChannelSetError.Success:		// Wurde Der WLAN Channel Erfolgreich geändert, sowie der Reconnect ist funktioniert hat.
				{
					// No error, channel has been set and client was connected 
					// to new WLAN channel
					wlanChManager.ShowSuccessMessageBox(this._PM.wndOwnable,
														 channel);
					//--------------------------
					// Report result
					this.param.VMDPageCnfWLANChannel.Result = VMDPageCnfWLANChannel.CnfWLANChannelResult.Success;
					//--------------------------
					// Wizard mit ok Button abschließen
					_PM.CloseWizWithCleanup(WizCloseState.ok);

                    SendDorrolorCnfWlanChannelSuccess();

                    return true;
				}

				// ------------------------------------------------------------------
				case WLANChannelSetError.CouldNotReconnectToWlan:		// Entsprechend ferhlermeldung wird bei der Klasse ShowErrorMessageCouldNotReconnect ausgewertet dass es sich um ein Error handelt 
				{
					// Could not reconnect with WLAN after channel has been set
					this.param.VMDPageCnfWLANChannel.Result = WizConnectionNS.Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult.None;
					// Reconnect failure still closes with ok and reports success to DorroLor, since
					// the channel itself was set.
					wlanChManager.ShowErrorMessageCouldNotReconnect(this._PM.wndOwnable);
					//--------------------------
					// Wizard mit ok Button abschließen
					_PM.CloseWizWithCleanup(WizCloseState.ok);

                    SendDorrolorCnfWlanChannelSuccess();

                    return true;
				}

				// -------------------------------------------------------------------
				case WLANChannelSetError.AbortedBeforeReconnect:  // User steigt hier durch das fehlgeschlagene Passwort abbruch das der vorherige Verbindung vorgenommen wird
				{
					// Aborted SetWLANChannel after WLAN channel has been set
					// but before connection has been established
					this.param.VMDPageCnfWLANChannel.Result = WizConnectionNS.Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult.None;
					//--------------------------
					// Wizard mit Cancel Button abschließen
					_PM.CloseWizWithCleanup(WizCloseState.cancel);	             		 
					// Cancel close, but the call returns true so the caller continues.
					return true;
				}

				// -------------------------------------------------------------------
				case WLANChannelSetError.TRtrAgentError:			 // Fehler der von CheckSetWLANChannelResult4Error ausgewertet wird , ist im Erfolgsfall immer 0 wenn interner Fehler 
				{
					// Stored so Check4ErrorResults evaluates this channel result instead of an
					// earlier password check.
					_TRtrAgentCheckPwdEventArgs = setWlanChannelResult;
					if (CheckSetWLANChannelResult4Error(setWlanChannelResult))
					{
						// Internal error, function aborted before channel has been set
						wlanChManager.ShowErrorMessageCouldNotSetChannel(this._PM.wndOwnable);
						//--------------------------
						// Wizard mit ok Button abschließen
						_PM.CloseWizWithCleanup(WizCloseState.ok);        					
						return true;
					}
					// Check4ErrorResults returns false on success, so this returns true only if no
					// error was found.
					return !this.Check4ErrorResults();
				}

				// -------------------------------------------------------------------
				default:
					// We shouldn't get here
					return false;
			}
		}	// SetWLANChannel
 
        /// <summary>
        /// DorroLor: sendet DorroLorCnfWLANChannelSuccess Event.
        /// </summary>
        private void SendDorrolorCnfWlanChannelSuccess()
        {
            // Reporting is skipped when the app model or its reporting service is missing.
            var app = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
            if (app is null) { return; }
            var inpixmain = app.GetIDorroLorReporting();
            if (inpixmain is null) { return; }
            inpixmain.EnqueueDorroLorCnfWLANChannelSuccess();
        }

        private bool CheckLengthOfRouterPwd() 
		// -------------------------------------------
		// Prüft die Anzahl der Zeichen welche im Routerkennwort eingegeben wurden
		// ist für die Methode SetWLANChannel und CheckRouterPwd als Prüfinstanz implementiert worden
		// -------------------------------------------
		{
			// Accepts 4 to 12 characters; for example "abc" or a 13-character entry is rejected,
			// and so is null.
			if (this.vm.PasswordBoxDB.Passwd.Value == null || (this.vm.PasswordBoxDB.Passwd.Value.Length < 4 || this.vm.PasswordBoxDB.Passwd.Value.Length > 12))
			{
				this.vm.Error.Value = CnfRouterPwdDialogueNotifications._WrongCharacterInput;
				this.vm.Error.ForcePropertyUpdate();
				return false;
			}
			return true;
		}
		//
		//
		// --------------------------------------

		// CheckRouterPwd
		//
		// --------------------------------------
		private bool CheckRouterPwd()
		// --------------------------------------												// Fehler der von Check4ErrorResults ausgewertet wird , ist im Erfolgsfall immer 0 wenn interner Fehler 
		{
			bool result = false;

			// A bad length returns before any progress dialog or router request.
			if (!CheckLengthOfRouterPwd())
			{
				return false;
			}

			DlgMisc.DlgTProgress progressdialog = new DlgMisc.DlgTProgress();
			ObmeRia.MView.Helper.HelperWindow.SetWndOwnerSafe(progressdialog, this._PM.wndOwnable);

			// check routerpassword
			progressdialog.DialogText = "Informationen werden übertragen ...";
			progressdialog.CancelAllowed = true;   // Wenn wire NICHT zum Button kommen wollen dann auf fals setzen empfehlt mein Programmierkollege
			DlgMisc.DlgProgressSettings progresssettings = new DlgMisc.DlgProgressSettings();
			progresssettings.StartIncValue = 0;
			progresssettings.EndIncValue = 100;
			// startet den Fortschrittbalken
			progressdialog.RunWorkerThread(progresssettings, this.DlgProgressWorkerThread);
			// prüft ob Fehler auftritt 
			bool ErrorCheck4ErrorResults;
			// Runs after the worker finishes; a null result also counts as an error here.
			ErrorCheck4ErrorResults = this.Check4ErrorResults();
			// The password is stored only if the user did not cancel and the router reported
			// success.
			if (!progressdialog.Cancelled && (this._TRtrAgentCheckPwdEventArgs != null && ErrorCheck4ErrorResults == false))
			{
				// store auth data // 
				this.param.VMDPageCnfRouterWLAN.rtrConfigPwd = this.vm.PasswordBoxDB.Passwd.Value;
				result = true;
			}
			return result;
		}	// CheckRouterPwd
		
		// --------------------------------------
		// DlgProgressWorkerThread
		//
		// --------------------------------------
		private void DlgProgressWorkerThread(object sender, DoWorkEventArgs e)
		// --------------------------------------
		{
			DlgMisc.DlgProgressSettings dlgProgressSettings = (DlgMisc.DlgProgressSettings)e.Argument;
			_worker = (BackgroundWorker)sender;

			int Prozentanzeige = 0;
			// With no local router address the worker ends without a request, leaving the earlier
			// result in place.
			if (this._router.LocalIPAddr == null || this._router.LocalIPAddr.Length == 0)
			{
				return;
			}

			// The proxy is created and initialized once and reused for later checks.
			if (this._rtrproxy == null)
			{
				this._rtrproxy = new MCommon.Router.TRtrProxy();
				this._rtrproxy.Init();
			}
			if (this._rtrproxy == null)
			{
				return;
			}

			Prozentanzeige = 10;
			_worker.ReportProgress(Prozentanzeige, "Prüfe das angegebene Passwort, bitte warten...");

			// try to login with given credentials

			this._rtrproxy.SetRouterCredentials(this._router.MacAddressRtr, null, this.vm.PasswordBoxDB.Passwd.Value);
			// Sends the password check to the router and keeps the result for Check4ErrorResults.
			this._TRtrAgentCheckPwdEventArgs = this._rtrproxy.CheckRouterPWD(this._router.MacAddressRtr, this._GatewayIP);
		}	// DlgProgressWorkerThread

		// --------------------------------------
		// Check4ErrorResults
		//
		// --------------------------------------
		private bool Check4ErrorResults()
		// --------------------------------------														// Fehler der von CheckSetWLANChannelResult4Error ausgewertet wird , ist im Erfolgsfall immer 0 wenn interner Fehler 
		{
			// Returns true when an error is found and shown; false means success. Note the
			// inverted sense.
			bool result = true;

			if (this._TRtrAgentCheckPwdEventArgs != null)							//Wenn das Ergebniss nicht leer ist DANN
			{
				// A router whose configuration is not ready is shown as not available.
				if (!this._TRtrAgentCheckPwdEventArgs.m_configready)				// Prüft ob der Erfolg NICHT auf FALSE ist 
				{
					//Dann Fehlermeldung TR64RouterNotAvailable
					this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterNotAvailable;
				}

				else
				{
					switch (this._TRtrAgentCheckPwdEventArgs.m_eResult)				 
					{
						case E_ACTIONRESULT.OK:					// Pass                 // TRUE - Wenn SetWLANChannel erfolgreich abgeschlossen wird
						{
							return false;
						}
						// ---------------------------------------------
						case E_ACTIONRESULT.AUTHORIZATION_ERROR:			// Pass                 // Falscher Input 
						{
							this.vm.Error.Value = CnfRouterPwdDialogueNotifications._WrongPassword;
							break;
						}
						// ---------------------------------------------
						case E_ACTIONRESULT.CLIENTERROR:						// Pass                 // Fehlerhafte TR64 - Routerbefehle 
						{
							// Check sub TR64 error code
							if (this._TRtrAgentCheckPwdEventArgs.m_ulTR64Errorcode == 800u)
							{
								this.vm.Error.Value = CnfRouterPwdDialogueNotifications._OtherWebConfigurationActive;
							}
							else if (this._TRtrAgentCheckPwdEventArgs.m_ulTR64Errorcode == 804u)
							{
								this.vm.Error.Value = CnfRouterPwdDialogueNotifications._AAKConfigurationActive;
							}
							else if (this._TRtrAgentCheckPwdEventArgs.m_ulTR64Errorcode == 805u)
							{
								this.vm.Error.Value = CnfRouterPwdDialogueNotifications._OtherTR64ConfigurationActive;
							}
							else
							{
								this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterUnknownError;
							}
							break;
						}

						// ---------------------------------------------
						case E_ACTIONRESULT.CPEERROR:				// Pass                 // Ein allgemeiner TR64 konformer Fehler ist aufgetreten 
						{
							this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterUnknownError;
							break;
						}
						// ---------------------------------------------
						case E_ACTIONRESULT.CLIENTEXCEPTION:			// Pass                 // Ein interner Fehler ist aufgetreten 
						{
							this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterUnknownError;
							break;
						}

						// ---------------------------------------------
						case E_ACTIONRESULT.EXPECTEDVALUENOTFOUND:   // Pass                 // Die TR64 konformen Befehle, die zum Setzen einer  WLAN-Konfiguration notwendig sind, konnten nicht ausgeführt werden .
						{
							this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterUnknownError;
							break;
						}

						// ---------------------------------------------
						case E_ACTIONRESULT.USERBREAK:				// Pass                 // Wenn die TR64 nicht gestartet ist für eine Router Statistik
						{
							this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterNotAvailable;
							break;
						}
						// ---------------------------------------------
						default:
							break;
					}
				}
			}
			else
			{																	// Irgendwo muss es unentdacht bleiben gibt immer irgendwo die TR64 bzw Wireless Router fehler Meldung 
				// A missing result is treated as router not available.
				result = true;
				this.vm.Error.Value = CnfRouterPwdDialogueNotifications._TR64RouterNotAvailable;
			}
			return result;
		}	// Check4ErrorResults

        public override void OnInitPage()
        {
            base.OnInitPage();
            this.PageCalledOnInitPage(this);
        }

		public override bool OnSetActive()
		// --------------------------------------
		{
			// Clear password of last CMIOB_TR64RouterSecurity
			this.vm.PasswordBoxDB.Passwd.Value = null;

            var app = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;

			// Get other things
            if (app != null)
            {
                this._misMain = app.GetMInfraISClientInfoMain();
                // Check info about the master objects that were collected during hardware detection 
                // ACHTUNG gTIMOB_Client gibts nicht !!! 
                this._router = this._misMain.GetTR64Router4SerialNumber(this.param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key);  // Die WPS während des Routerscan in Die EDTAG_TR64Router Objekte speichert gibt es nur zur  Info
                CMIOB_Adapter[] myadapters = this._misMain.GetAdapterList();
                if (myadapters != null)
                {
                    foreach (CMIOB_Adapter adapter in myadapters)
                    {
                        // The first connected adapter that last saw this router supplies the
                        // gateway address.
                        if (adapter.AdapterState == AdapterStateValues.L3IP_Up && adapter.DeviceID == this._router.DeviceIDAdapterLastSeen_Ref)
                        {
                            // Set IP address of current default gateway
                            this._GatewayIP = adapter.DefaultIPGatewayIPv4[0];
                            // Suggest extended info about the TR64 device which has been detected on a adapter (e.g. on a wlan adapter)
                            this._misMain.ForceRtrExtData(adapter.DeviceID);
                            break;
                        }
                    }
                }
            }

			// Window specific
			this._PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNext);
			// Select things
			this.SetActive4CnfWLANChannelMode();

			return base.PageCalledOnSetActive(this);
		}	// OnSetActive

        public override void OnShowPage()
        {
            base.PageCalledOnShowPage(this);
        }	

        public override bool OnKillActive()
        {
            this.vm.Error.Value = CnfRouterPwdDialogueNotifications._NoError;
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }
        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }
		// --------------------------------------
        public override bool OnNext()
        {
            if (this.param._startMode == WizConnectionStartMode.CnfWlanChannel) 
            {
                // In channel mode the channel is set instead of a plain password check; moving on
                // needs both calls to succeed.
                return this.SetWLANChannel(this.param.VMDPageCnfWLANChannel.WLANChannelToSet, this._router, this.param.VMDPageCnfWLANChannel.WLANBssidOfRouter) && base.PageCalledOnNext(this);
            }
            // Outside channel mode the page only advances after the router accepts the password.
            return this.CheckRouterPwd() && this.PageCalledOnNext(this);
        }
        // 
        // --------------------------------------
        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }
        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }
		// --------------------------------------

		//
		// --------------------------------------
		private void SetActive4CnfWLANChannelMode()
		// --------------------------------------
		{
			// Only channel mode switches the view into its channel layout.
			if (this.param._startMode != WizConnectionStartMode.CnfWlanChannel)
			{
				return;
			}
            this.vm.SetCnfWlanChannelMode();
		}	// SetActive4CnfWLANChannelMode

		// --------------------------------------
		// CheckSetWLANChannelResult4Error
		//
		// --------------------------------------
		private bool CheckSetWLANChannelResult4Error(TRtrAgentDoXXXEventArgs routerActionResult)			// Funktion Von angespprochenen SetWLANChannel
		// --------------------------------------
		// Checks and handles results of AgentDoXXX requests
		// --------------------------------------
		{
			bool result = false;
			if (routerActionResult == null)
			{
				return result;
			}

			if (!routerActionResult.m_configready)
			{
				return result;
			}

			// Only E_ACTION_ERROR with a ready configuration can yield true.
			if (routerActionResult.m_eResult != E_ACTIONRESULT.CLIENTERROR)
			{
				return result;
			}

			// Check sub TR64 error code
			if (routerActionResult.m_ulTR64Errorcode == 402u ||
				 routerActionResult.m_ulTR64Errorcode == 501u ||
				 routerActionResult.m_ulTR64Errorcode == 728u)
			{
				result = true;		// Internal
			}
			return result;
		}	// CheckSetWLANChannelResult4Error
	}
}
