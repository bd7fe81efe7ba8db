/*
 * Drives a WPF card shown when the detected router is offline. It reads the router's sync state,
 * connection status, provisioning code and last PPP errors, picks an OfflineActions value, and
 * sets the view model's visibilities, images and texts to match. OnSetActive resets the per-visit
 * state and fetches the router; checkNewCardState (also reached through UpdateState on the GUI
 * dispatcher) chooses the action, and SwitchVisibility draws it. The reconnect and reboot buttons
 * hand the work to a RouterConfigManager, store any new router credentials, advance _nextAction
 * and record each step in _checked_OfflineActions, which the hotline view turns into a
 * FlowDocument checklist. Leaving the page is held back while a router action runs or the exit
 * dialog is pending.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using DlgManagerNS;
using Fendavel.MCommon;
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using Fendavel.MSystemHlp;
using Fendavel.RtrAgent;
using ObmeRia;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using BELVOLIA;
using BELVOLIA.Pages.Card_Network_Speed_Pwd;
using BELVOLIA.Shared;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;

#endregion

namespace BELVOLIA.Pages.Card_Network_Speedport_Offline
{
	/// <summary>
	/// Page logic bound to VMCard_Network_Speedport_Offline through the base type. The view model's
	/// UIElementText and UIElementShortList are cast to TextBlock and FlowDocumentReaderLongList to
	/// FlowDocumentScrollViewer, so the view must supply those control types.
	/// </summary>
	internal class VMLCard_Network_Speedport_Offline : VMLOM2PageBase<VMLCard_Network_Speedport_Offline, VMCard_Network_Speedport_Offline>
	{
		#region private attribute

		/// <summary>
		/// Router being diagnosed. It is refreshed from MainState_Snap.bestRtrVMD in OnSetActive
		/// and in the button handlers, and overwritten by every checkNewCardState call that isn't
		/// skipped.
		/// </summary>
		private VMDRouter _router;

		/// <summary>
		/// ob ungespeicherte Änderungen ignoriert werden sollen
		/// </summary>
		private bool ignore_unsaved_changes;

		/// <summary>
		/// Set while the exit dialog is open, so a second request from PreventKillAction or
		/// HandleClosingBlocked returns at once instead of opening another dialog. Volatile, so
		/// reads on other threads see the latest value.
		/// </summary>
		private volatile bool isshowBlockDlg;

		/// <summary>
		/// True after wrap_BlockClosing and false after wrap_FreeClosing; PreventKillAction asks
		/// the user only while it is true.
		/// </summary>
		private volatile bool killblocking;

		/// <summary>
		/// Steps tried or errors found during this visit, kept in the order first added and without
		/// duplicates (see Add_StateToHotlineList). It feeds the hotline checklist and the
		/// four-entry rule in SwitchVisibility, and OnSetActive creates it anew.
		/// </summary>
		private List<OfflineActions> _checked_OfflineActions;

		/// <summary>
		/// Serial number copied from the router in OnSetActive.
		/// </summary>
		private string _RouterSerialNumber;

		/// <summary>
		/// Next suggested step. It starts as Reconnect, becomes Reboot after a reconnect attempt
		/// and HotlineCall after a reboot attempt, and checkNewCardState falls back to it when no
		/// error decides the view.
		/// </summary>
		private OfflineActions _nextAction;

		/// <summary>
		/// Code text shown for a WrongAccessData checklist entry, taken either from
		/// PPPLastConnectionError or from the code found in the auth error.
		/// </summary>
		private string AdditionalErrorInfoWrongAccessData;

		/// <summary>
		/// Code text shown for a WrongAccess checklist entry, from the connection error or the
		/// auth-error code.
		/// </summary>
		private string AdditionalErrorInfoWrongAccess;

		/// <summary>
		/// Code text kept for a WrongAccessDataHotlineNeeded entry: the connection error, the
		/// auth-error code, or the raw auth text when no code was found.
		/// </summary>
		private string AdditionalErrorWrongAccessDataHotlineNeeded;

		/// <summary>
		/// Out value of GetKategorie4TR64RouterLastAuthErrorInfo: the numeric or dictionary code
		/// found in the auth error, empty when nothing matched.
		/// </summary>
		private string errRMEssage;

		/// <summary>
		/// Re-entrancy guard for SwitchVisibility; a nested call only updates currentAction and
		/// draws nothing.
		/// </summary>
		private bool _switchlock;

		/// <summary>
		/// Makes fillRouterActionList build the checklist once per page activation; OnSetActive
		/// resets it.
		/// </summary>
		private bool isListReady;

		/// <summary>
		/// Last action passed to SwitchVisibility, stored even when the draw was skipped. The
		/// action button handler uses it to choose which browser page to open.
		/// </summary>
		private OfflineActions currentAction;

		/// <summary>
		/// True while the user has the checklist expanded (OnCMDBtn_ShowCheckedActionsList). A
		/// reboot attempt resets it, so the hotline view then opens collapsed.
		/// </summary>
		private bool showCheckpoints;

		/// <summary>
		/// Set by fillRouterActionList. Once it is true, later HotlineCall draws only toggle
		/// visibilities and don't rebuild the list or append its trailing sentence.
		/// </summary>
		private bool FlowdocumentExists;

		/// <summary>
		/// Created in OnInitPage. Every router call goes through it, and BreakRoutermanagementCall
		/// on it aborts a running call.
		/// </summary>
		private RouterConfigManager rcm;

		/// <summary>
		/// True from the start of a reconnect or reboot until that handler's finally block. While
		/// it is set, checkNewCardState ignores updates and OnKillActive refuses to leave the page.
		/// </summary>
		private volatile bool RouteractioninProgress;

		/// <summary>
		/// Lazily built map from auth message text to code, used when the first four characters of
		/// the auth error aren't a listed number.
		/// </summary>
		private Dictionary<string, string> AuthMessageDict;

		#endregion private attribute

		#region public attribute

		/// <summary>
		/// Result of classifying a PPP error. commonAccessCredentialError leads to the
		/// WrongAccessData view, commonTechnicalError to the next retry step, and the other two
		/// values to the hotline view.
		/// </summary>
		public enum RouterPPPLastErrorKategorie
		{
			commonTechnicalError,
			commonAccessCredentialError,
			unknownHotlineError,
			/// <summary>
			/// Also the starting value of both classifiers, and their result for empty or unmatched
			/// input.
			/// </summary>
			unknown
		}

		#endregion public attribute

		/// <summary>
		/// Registers the page under PageIDApp.Card_Network_Speedport_Offline; all other setup
		/// happens in OnInitPage and OnSetActive.
		/// </summary>
		public VMLCard_Network_Speedport_Offline()
			: base(PageIDApp.Card_Network_Speedport_Offline)
		{
		}

		#region Page Events

		/// <summary>
		/// Perform necessary initializations
		/// </summary>
		public override void OnInitPage()
		{
			base.OnInitPage();
			// Registers the page as a query-cancel target, so the window handling can consult it
			// before closing.
			bool registered = this._appxWindowHandling.RegisterQueryCancelTarget(this);
			// One manager per page instance; OnCleanupPage and ForceBreakAll_Immediately abort its
			// pending call.
			rcm = new RouterConfigManager();
		}

		/// <summary>
		/// Cleanup page
		/// </summary>
		public override void OnCleanupPage()
		{
			// The page is unregistered before the running router call for _router is aborted and
			// the base cleanup runs.
			bool unregistered = _appxWindowHandling.UnregisterQueryCancelTarget(this);
			if (rcm != null)
			{
				rcm.BreakRoutermanagementCall(_router);
			}
			base.OnCleanupPage();
		}

		public void Pageloaded()
		{
			// Redraws the card from the current _router; this does nothing while a router action
			// is running.
			checkNewCardState(_router);

		}
		public override void OnLoaded()
		{
			// Same redraw as Pageloaded, done before the base load handling.
			checkNewCardState(_router);
			base.OnLoaded();
		}

		/// <summary>
		/// wird ausgeführt, wenn die Seite aktiviert wird
		/// </summary>
		/// <returns></returns>
		public override bool OnSetActive()
		{
			// Each activation starts a fresh diagnosis with an empty step list and Reconnect as
			// the first suggestion.
			_checked_OfflineActions = new List<OfflineActions>();
			_nextAction = OfflineActions.Reconnect;
			// current Router Objekt holen
			VMDMain _vmdmain = _om2bMM.MainState_Snap;
			if (_vmdmain != null)
				_router = _vmdmain.bestRtrVMD;

			//Offline PixReporting senden
			IDorroLorReporting _ireporting = _om2bMM.GetIDorroLorReporting();
			// A troubleshooting report is sent on every activation for which a reporting service
			// is available.
			if (_ireporting != null)
				_ireporting.SendSpeedportTroubleshooting();

			// Without a router the card isn't redrawn here; checkNewCardState would otherwise take
			// its no-router branch.
			if (_router != null)
			{
				_RouterSerialNumber = _router.SerialNumber;
				checkNewCardState(_router);
			}
			// Clears the checklist and progress flags for this visit.
			FlowdocumentExists = false;
			isListReady = false;
			RouteractioninProgress = false;
			return base.OnSetActive();
		}

		/// <summary>
		/// Decides whether the line has sync. TR064_I2 routers report it through
		/// physicalLinkStatus, which must equal the string constant below; other routers use
		/// HasSync. A null router, or an I2 router with any other status, yields false, which
		/// checkNewCardState turns into the CheckCable view.
		/// </summary>
		public bool IsDSLSyncAvailable(VMDRouter tr64Router)
		{
			if (tr64Router != null)
			{
				if (tr64Router.IsTR064_I2)
				{
					//seit Version FRITZ!OS 05.50 im TR064_I2
					if (tr64Router.physicalLinkStatus == ("LINKSTATUSOfflineTest1"))
						return true;
				}
				else
				{
					//bei alten Routern können wir über physicalLinkStatus nichts sagen
					if (!tr64Router.HasSync)
						return false;
					else
						return true;
				}
			}
			return false;
		}

		public override void OnShowPage()
		{
			base.OnShowPage();
		}

		/// <summary>
		/// Acts on the view shown last. For RTR_not_Configured it starts the browser check against
		/// the router's local IP; for WrongAccessData it opens the router's access-data page, built
		/// from _router.LocalIP; any other action does nothing.
		/// </summary>
		internal void OnCMDBtn_SPEEDPORT_OFFLINE_Action_Executed()
		{
			if (currentAction == OfflineActions.RTR_not_Configured)
			{
				bool started = AAKBrowserCall.AAKActiveCheckRedirectStartBrowser(_router.LocalIP);
			}
			else if (currentAction == OfflineActions.WrongAccessData)
			{
				bool started = _om2bMM.BrowserOfflineStart(string.Format("http://{0}/html/content/internet/internet_dsl_zugangsdaten.html?forcedPageLoad=true", _router.LocalIP));
			}
		}

		/// <summary>
		/// Records a step only once; adding it again changes nothing, so the checklist and its
		/// count stay free of duplicates.
		/// </summary>
		private void Add_StateToHotlineList(OfflineActions newofflineAction)
		{
			if (!_checked_OfflineActions.Contains(newofflineAction))
			{
				_checked_OfflineActions.Add(newofflineAction);
			}
		}

		/// <summary>
		/// The cables are checked: the WAN connection is built anew, which records the check.
		/// </summary>
		internal void OnCMDBtn_Check_Cabel()
		{
			// The cable check has no router call of its own; the reconnect records CheckCable as
			// its first step.
			OnCMDBtn_Reconnect_WAN();
		}

		/// <summary>
		/// Reconnect_WAN wird ausgeführt
		/// </summary>
		internal void OnCMDBtn_Reconnect_WAN()
		{
			// CheckCable is logged before anything else, so it appears in the checklist even when
			// no router is found.
			Add_StateToHotlineList(OfflineActions.CheckCable);
			// Blocks checkNewCardState and OnKillActive until the finally block clears the flag.
			this.RouteractioninProgress = true;
			try
			{
				// es muss ein Router-Objekt vorhanden sein!!
				if (_router == null)
				{
					// Falls back to the main state snapshot when no router is set yet. Without one
					// the method returns, and the finally block still clears the flag and opens
					// the home page.
					VMDMain _vmdmain = _om2bMM.MainState_Snap;
					if (_vmdmain != null)
						_router = _vmdmain.bestRtrVMD;

					if (_router == null)
					{
						DebugOut("No Speedport Router Entry available, Offline state will not be changed");
						return;
					}
				}
				if (_router == null)
				{
					DebugOut("No Speedport Router Entry available, cannot Reconnect_WAN");
					return;
				}
				// Credentials come from AppParam: user name and password for IsFritzbox routers,
				// password only (user null) for the others.
				bool isConfigmanually;
				string errorMsgerr;
				string newRTRPwd = "";
				string routerpwd;
				string routerusr = null;
				if (_router.IsFritzbox)
				{
					routerpwd = AppParam._Fritzbox_Routerpwd;
					routerusr = AppParam._Fritzbox_RouterUsername;
				}
				else
				{
					routerpwd = AppParam._Speedport_RouterPWD;
				}

				// Runs the reconnect with wndOwnable as the dialog owner. The call reports whether
				// the credentials were entered manually and puts any new password in newRTRPwd;
				// for IsFritzbox routers errorMsgerr carries the matching user name.
				TR64_ReturnValues returnvalue = rcm.OnCMDBtn_Reconnect_WAN(_PM.wndOwnable, _router, routerusr, routerpwd,
				    out isConfigmanually, out errorMsgerr, out newRTRPwd);

				// New credentials always replace the in-memory AppParam values; the persisted
				// IConfiguration entries change only when isConfigmanually is true.
				if (!String.IsNullOrEmpty(newRTRPwd))
				{
					if (_router.IsFritzbox)
					{
						AppParam._Fritzbox_Routerpwd = newRTRPwd;
						AppParam._Fritzbox_RouterUsername = errorMsgerr;
						if (isConfigmanually)
						{
							//Only Update Config if Credentials are changed manually, not with the autocredentials
							IConfiguration _configuration = _om2bMM.GetIConfiguration();
							_configuration.Fritzbox_Entry_1_Device_MAC = _router.MAC;
							_configuration.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
							_configuration.Fritzbox_Entry_1_Device_Username = errorMsgerr;
						}
					}
					else
					{
						AppParam._Speedport_RouterPWD = newRTRPwd;
						if (isConfigmanually)
						{
							//Only Update Config if Credentials are changed manually, not with the autocredentials
							IConfiguration _configuration = _om2bMM.GetIConfiguration();
							// For non-Fritzbox routers the stored MAC is the router's MAC on
							// TR064_I2 models and an empty string otherwise.
							_configuration.Speedport_Entry_1_Device_PWD = newRTRPwd;
							if (_router.IsTR064_I2)
								_configuration.Speedport_Entry_1_Device_MAC = _router.MAC;
							else
								// CSUM-153191: MAC nur bei Speedport TR64RC I1 löschen
								_configuration.Speedport_Entry_1_Device_MAC = "";
						}
						//Router Password setzen, damit man bei Routerdurchlauf nicht das PW eingeben muss
						if (_router.IsTR064_I2)
							_om2bMM.MisMain((mMain) => mMain.SetRouterCredentials(_router.MAC, new Fendavel.MInfraIS2.RouterCredentials { User = null, Password = newRTRPwd }));
					}
				}
				// Each handled result records Reconnect and makes Reboot the next suggestion;
				// OnlineAfterReboot also refreshes the main page cards right away.
				if (returnvalue == TR64_ReturnValues.OfflineCheckRouterFound)
				{
					Add_StateToHotlineList(OfflineActions.Reconnect);
					_nextAction = OfflineActions.Reboot;
				}
				else if (returnvalue == TR64_ReturnValues.OfflineAfterReboot)
				{
					_nextAction = OfflineActions.Reboot;
					Add_StateToHotlineList(OfflineActions.Reconnect);
				}
				else if (returnvalue == TR64_ReturnValues.OnlineAfterReboot)
				{
					//alles OK
					_nextAction = OfflineActions.Reboot;
					Add_StateToHotlineList(OfflineActions.Reconnect);
					((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
				}
				else if (returnvalue == TR64_ReturnValues.RouterNotFoundAfterReboot)
				{
					_nextAction = OfflineActions.Reboot;
					Add_StateToHotlineList(OfflineActions.Reconnect);
					checkNewCardState(_router);
				}
				else
				{
					// TR64_ReturnValues.Error
					rcm.ShowTR064Errormessage(this.SafeOwner(), "TD_20150630;", returnvalue);
					// On this path the error message has been shown, Reconnect isn't recorded, and
					// _nextAction keeps its value.
					checkNewCardState(_router);
				}
			}
			catch (Exception) { }
			finally
			{
				// Runs whether the call succeeded, threw or returned early. The refresh after this
				// block runs only when the try body finished without returning.
				this.RouteractioninProgress = false;
				_om2bMM.GetAppXWindowHandling().OM2OpenHomePage();
			}
			((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
		}

		/// <summary>
		/// Entry point for router updates: the redraw is marshalled onto the GUI dispatcher, and
		/// any exception it raises is only logged.
		/// </summary>
		public void UpdateState(VMDRouter router)
		{
			try
			{
				VMDRouter router2 = router;
				this._doOnGuiDispatcher.Invoke(delegate { this.checkNewCardState(router2); });
			}
			catch (Exception ex)
			{
				DebugOut("Exception at UpdateState! ", ex.ToString());
			}
		}

		/// <summary>
		/// Chooses the view from the router state in a fixed order: no router, no DSL sync, then
		/// (when not CONNECTING) provisioning code, last auth error or last connection error; while
		/// CONNECTING, the provisioning code and then _nextAction decide. It expects the
		/// _checked_OfflineActions list created by OnSetActive. Each error branch records what it
		/// found before drawing.
		/// </summary>
		public void checkNewCardState(VMDRouter router)
		{
			// Skipped entirely while a reconnect or reboot runs, so intermediate router states
			// don't redraw the card.
			if (!RouteractioninProgress)
			{
				_router = router;
				if (router == null)
				{
					// Without a router no further checks are possible.
					SwitchVisibility(OfflineActions.NoRouter);
					return;
				}
				// CSUM-158027 -- wurde gemäß der Anforderung einfach am Anfang der Verzweigung eingebaut
				if (!IsDSLSyncAvailable(_router))
				{
					// No sync restarts the diagnosis: the step list is emptied and the cable hint
					// is shown.
					_checked_OfflineActions.Clear();
					SwitchVisibility(OfflineActions.CheckCable);
					return;
				}

				// CSUM-151567 -- entkommentiert, modifiziert
				// CSUM-151936 - alle Fehlercodes von 1447 bis 1538 auf Hotlineticket umbiegen
				if (router.ConnectionStatus != RTR_CONNECTION_STATUS.CONNECTING)
				{
					// CheckCable nur bei RTR_CONNECTION_STATUS_DOWN notwendig
					if (!_checked_OfflineActions.Contains(OfflineActions.CheckCable))
					{
						// A list without CheckCable is restarted with CheckCable as its first
						// entry, for example after the no-sync branch above has emptied it.
						_checked_OfflineActions.Clear();
						Add_StateToHotlineList(OfflineActions.CheckCable);
					}
					// For non-Fritzbox routers, either of the two provisioning codes below shows
					// the not-configured view; this check comes before any PPP error.
					if (!_router.IsFritzbox)
					{
						if (router.ProvisioningAccessCode ==
						    VMDRouter.TR64ProvisioningCodeAccessCode.TR64ProvisioningCodeAccessCode_REVERSE_CALL_COMPLETE
						    ||
						    router.ProvisioningAccessCode ==
						    VMDRouter.TR64ProvisioningCodeAccessCode.TR64ProvisioningCodeAccessCode_ACCESS_CREDENTIALS_OK)
						{
							Add_StateToHotlineList(OfflineActions.RTR_not_Configured);
							SwitchVisibility(OfflineActions.RTR_not_Configured);
							return;
						}
					}
					// kat holds the category of whichever PPP error is examined.
					RouterPPPLastErrorKategorie kat;
					// The auth error takes precedence; the connection error is read only when the
					// auth error is empty.
					if (String.IsNullOrEmpty(router.PPPLastAuthError))
					{
						// es kann ein ConnectionError vorliegen
						if ((router.PPPLastConnectionError != "0") &&
						    (!String.IsNullOrEmpty(router.PPPLastConnectionError)))
						{
							// A connection error is present (neither empty nor "0"). For example,
							// ERROR_PPPINIT_AUTH is commonTechnicalError and leads to the retry
							// step, while ERROR_DIALING is unknownHotlineError and, like any
							// unlisted name, ends at the hotline view.
							kat = GetKategorie4TR64RouterLastConnectionError(router.PPPLastConnectionError);
							if (kat == RouterPPPLastErrorKategorie.commonAccessCredentialError)
							{
								AdditionalErrorInfoWrongAccessData = router.PPPLastConnectionError;
								Add_StateToHotlineList(OfflineActions.WrongAccessData);
								SwitchVisibility(OfflineActions.WrongAccessData);
								return;
							}
							if (kat == RouterPPPLastErrorKategorie.commonTechnicalError)
							{
								Add_StateToHotlineList(OfflineActions.WrongAccessDataHotlineNeeded);
								AdditionalErrorWrongAccessDataHotlineNeeded = router.PPPLastConnectionError;
								// A technical error keeps Reboot or HotlineCall once reached and
								// otherwise suggests Reconnect; for example, a _nextAction of
								// Reboot stays Reboot.
								if (_nextAction != OfflineActions.Reboot && _nextAction != OfflineActions.HotlineCall)
									_nextAction = OfflineActions.Reconnect;
								SwitchVisibility(_nextAction);
								return;
							}
							// sonstigen ErrorCodes
							Add_StateToHotlineList(OfflineActions.WrongAccess);
							AdditionalErrorInfoWrongAccess = router.PPPLastConnectionError;
							SwitchVisibility(OfflineActions.HotlineCall);
							return;
						}
						// No usable connection error: the next suggested step is shown.
						SwitchVisibility(_nextAction);
						return;
					}
					// An auth error is present. It is classified by its leading number or its
					// message text, and the found code goes into errRMEssage.
					kat = GetKategorie4TR64RouterLastAuthErrorInfo(router.PPPLastAuthError, out errRMEssage);
					if (kat == RouterPPPLastErrorKategorie.commonAccessCredentialError)
					{
						// Access-credential errors show the WrongAccessData view with the
						// router-specific re-entry text and the action button.
						AdditionalErrorInfoWrongAccessData = errRMEssage;
						Add_StateToHotlineList(OfflineActions.WrongAccessData);
						SwitchVisibility(OfflineActions.WrongAccessData);
						return;
					}
					if (kat == RouterPPPLastErrorKategorie.commonTechnicalError)
					{
						Add_StateToHotlineList(OfflineActions.WrongAccess);
						AdditionalErrorInfoWrongAccess = errRMEssage;
						// Same rule as the connection-error branch: Reboot and HotlineCall are
						// kept, and anything else becomes Reconnect.
						if (_nextAction != OfflineActions.Reboot && _nextAction != OfflineActions.HotlineCall)
							_nextAction = OfflineActions.Reconnect;
						SwitchVisibility(_nextAction);
						return;
					}
					// Hotline and unknown categories end here. For unknown, the raw auth text is
					// stored, because errRMEssage is empty in that case.
					Add_StateToHotlineList(OfflineActions.WrongAccessDataHotlineNeeded);
					if (kat != RouterPPPLastErrorKategorie.unknown)
						AdditionalErrorWrongAccessDataHotlineNeeded = errRMEssage;
					else
						AdditionalErrorWrongAccessDataHotlineNeeded = router.PPPLastAuthError;
					SwitchVisibility(OfflineActions.HotlineCall);
					return;
				}
				// Reached only while CONNECTING: the same provisioning check as above, but no step
				// is recorded.
				if (!_router.IsFritzbox)
				{
					if (router.ProvisioningAccessCode ==
					    VMDRouter.TR64ProvisioningCodeAccessCode.TR64ProvisioningCodeAccessCode_REVERSE_CALL_COMPLETE ||
					    router.ProvisioningAccessCode ==
					    VMDRouter.TR64ProvisioningCodeAccessCode.TR64ProvisioningCodeAccessCode_ACCESS_CREDENTIALS_OK)
					{
						SwitchVisibility(OfflineActions.RTR_not_Configured);
						return;
					}
				}
				//Weitere Ausgangssituationen 
				if (_nextAction == OfflineActions.Reconnect)
				{
					SwitchVisibility(OfflineActions.Reconnect);
					return;
				}
				if (_nextAction == OfflineActions.Reboot)
				{
					SwitchVisibility(OfflineActions.Reboot);
					return;
				}
				if (_nextAction == OfflineActions.HotlineCall)
				{
					SwitchVisibility(OfflineActions.HotlineCall);
					return;
				}
				// Any other _nextAction value falls back to Reconnect.
				SwitchVisibility(OfflineActions.Reconnect);
			}
		}

		/// <summary>
		/// Anzeige der Overlays/Listen wird aufgrund des bestimmte Umstände, welche in ShowAction durch 
		/// das Router-Objekt und das übergebene ShowAction-Enumerator bestimmt sind.
		/// </summary>
		/// <param name="showAction">ShowAction-Enumerator auf welcher die Router Situation</param>
		private void SwitchVisibility(OfflineActions showAction)
		{

			// Stored before the lock check, so the action button works on the latest request even
			// when this draw is skipped.
			currentAction = showAction;

			// Prevents re-entry while a draw is in progress. An exception anywhere in the draw is
			// swallowed and the lock released, which can leave the view partly updated.
			if (!_switchlock)
			{
				try
				{
					_switchlock = true;
					// Every draw resets the title and collapses the list panels and the action
					// button; each branch then shows only its own parts.
					vm.pageTitel.Value = _router.ShortModelName + " ist offline!";
					vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Collapsed;
					vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Collapsed;
					vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
					vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;

					vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Collapsed;

					vm.Btn_SPEEDPORT_OFFLINE_ActionVisibility.Value = Visibility.Collapsed;

					// Reconnect, RTR_not_Configured, WrongAccessData, Reboot, CheckCable and
					// HotlineCall each set image, buttons and text. WrongAccess and
					// WrongAccessDataHotlineNeeded keep only the resets above, and any other value
					// gets the online view.
					if (showAction == OfflineActions.Reconnect)
					{
						vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.RouterOfflinewithDSL);
						vm.BtnCheckCableVisibility.Value = Visibility.Collapsed;
						vm.BtnRebootVisibility.Value = Visibility.Collapsed;
						vm.BtnReconnectVisibility.Value = Visibility.Visible;

						// Text is written only when the view supplied a text element; the image
						// and buttons are set regardless.
						if (vm.UIElementText != null)
						{
							vm.OfflineSpeedport_Normal_Visibility.Value = Visibility.Visible;
							((TextBlock)vm.UIElementText).Inlines.Clear();
							((TextBlock)vm.UIElementText).Inlines.Add("Der Internet-Zugang zum Router wird automatisch konfiguriert");
						}
					}
					else if (showAction == OfflineActions.RTR_not_Configured)
					{
						vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.RouterOfflinewithouthisDSL);
						vm.BtnCheckCableVisibility.Value = Visibility.Collapsed;
						vm.BtnRebootVisibility.Value = Visibility.Collapsed;
						vm.BtnReconnectVisibility.Value = Visibility.Collapsed;
						// The action button here leads to
						// OnCMDBtn_SPEEDPORT_OFFLINE_Action_Executed, which uses currentAction to
						// open the browser check.
						vm.Btn_SPEEDPORT_OFFLINE_ActionVisibility.Value = Visibility.Visible;
						if (vm.UIElementText != null)
						{
							vm.OfflineSpeedport_Normal_Visibility.Value = Visibility.Visible;
							((TextBlock)vm.UIElementText).Inlines.Clear();
							if (_router.IsFritzbox)
							{
								((TextBlock)vm.UIElementText).Inlines.Add(("Der Internet-Zugang zum Router ist nicht konfiguriert" +
								                                           "Bitte konfigurieren Sie den Internet-Zugang im FRITZ!Box-Media-Center."));
							}
							else
							{
								((TextBlock)vm.UIElementText).Inlines.Add(("Der Internet-Zugang zum Router ist nicht konfiguriert" +
								                                           "Bitte konfigurieren Sie den Internet-Zugang im Speedport bzw. " +
								                                           "schliessen sie hier den Speedport technisch an die Telefonleitung an."));
							}
							vm.CMDBtn_SPEEDPORT_OFFLINE_ActionText.Value = "Speedport einrichten";
						}
					}
					else if (showAction != OfflineActions.WrongAccess)
					{
						if (showAction == OfflineActions.WrongAccessData)
						{
							vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.RouterOfflinewithouthisDSL);
							vm.BtnCheckCableVisibility.Value = Visibility.Collapsed;
							vm.BtnRebootVisibility.Value = Visibility.Collapsed;
							vm.BtnReconnectVisibility.Value = Visibility.Collapsed;
							// Shows the same action button; with currentAction WrongAccessData the
							// handler opens the access-data page.
							vm.Btn_SPEEDPORT_OFFLINE_ActionVisibility.Value = Visibility.Visible;
							if (vm.UIElementText != null)
							{
								vm.OfflineSpeedport_Normal_Visibility.Value = Visibility.Visible;
								((TextBlock)vm.UIElementText).Inlines.Clear();
								if (_router.IsFritzbox)
								{
									((TextBlock)vm.UIElementText)
										.Inlines.Add(
											"Die Anmeldedaten auf Ihrer FRITZ!Box sind nicht korrekt in der FRITZ!Box hinterlegt.\nTragen Sie die Anmeldungsdaten im FRITZ!Box-Media-Center erneut ein.");
								}
								else
								{
									((TextBlock)vm.UIElementText)
										.Inlines.Add(
											"Die Anmeldedaten auf Ihrem Speedport sind nicht korrekt im Speedport Media Manager hinterlegt.\nTragen Sie die Anmeldungsdaten im Speedport erneut ein.");
								}
								vm.CMDBtn_SPEEDPORT_OFFLINE_ActionText.Value = "Speedport einrichten";
							}
						}
						else if (showAction != OfflineActions.WrongAccessDataHotlineNeeded)
						{
							if (showAction == OfflineActions.Reboot)
							{
								vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.RouterOfflinewithouthisDSL);
								vm.BtnCheckCableVisibility.Value = Visibility.Collapsed;
								vm.BtnRebootVisibility.Value = Visibility.Visible;
								vm.BtnReconnectVisibility.Value = Visibility.Collapsed;
								if (vm.UIElementText != null)
								{
									vm.OfflineSpeedport_Normal_Visibility.Value = Visibility.Visible;
									((TextBlock)vm.UIElementText).Inlines.Clear();
									if (_router.IsFritzbox)
									{
										((TextBlock)vm.UIElementText).Inlines.Add("Reconnect_WAN: TR-064 nicht erfolgreich. Führen Sie nun einen Reboot der FRITZ!Box durch.");
									}
									else
									{
										((TextBlock)vm.UIElementText)
											.Inlines.Add(
												("Speedport Online-Manager konnte nicht prüfen, ob der Speedport online ist. Führen Sie nun einen Reneustart des Speedports durch."));
									}
								}
							}
							else if (showAction == OfflineActions.CheckCable)
							{
								// The text is cleared before the element check below, and the
								// cable view then writes router-specific wording.
								if (vm.UIElementText != null)
								{
									((TextBlock)vm.UIElementText).Inlines.Clear();
								}

								vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.RouterOfflineCheckCable);
								vm.BtnCheckCableVisibility.Value = Visibility.Visible;
								vm.BtnRebootVisibility.Value = Visibility.Collapsed;
								vm.BtnReconnectVisibility.Value = Visibility.Collapsed;
								if (vm.UIElementText != null)
								{
									vm.OfflineSpeedport_Normal_Visibility.Value = Visibility.Visible;
									((TextBlock)vm.UIElementText).Inlines.Clear();
									if (_router.IsFritzbox)
									{
										((TextBlock)vm.UIElementText)
											.Inlines.Add(
												"SPEEDPORT OFFLINE, Der Internetzugang vom Router zu Ihrem Telefonanschluss ist unterbrochen! Überprüfen Sie alle Kabelverbindungen inkl. DSL-Dose vom Router bis zum Telefonanschluss.");
									}
									else
									{
										((TextBlock)vm.UIElementText)
											.Inlines.Add(
												"SPEEDPORT OFFLINE, Der Internetzugang vom Router zu Ihrem Telefonanschluss ist unterbrochen!\nPrüfen Sie alle Kabelverbindungen ab Modem. Überprüfen Sie, dass das Modem während des DSL-Verbindungsaufbaus durchgehend rot leuchtet (für ca. 1 min).");
									}
								}
							}
							else if (showAction == OfflineActions.HotlineCall)
							{
								// alle nicht Themen vorhanden, hotline (CSUM-152171)
								vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.RouterOfflineHotLine);
								// The hotline view shows no retry button; the short list and the
								// checklist panels replace the normal text.
								vm.BtnCheckCableVisibility.Value = Visibility.Collapsed;
								vm.BtnRebootVisibility.Value = Visibility.Collapsed;
								vm.BtnReconnectVisibility.Value = Visibility.Collapsed;
								if (vm.UIElementText != null)
								{
									vm.OfflineSpeedport_Normal_Visibility.Value = Visibility.Collapsed;
									vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Collapsed;
									vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;

									// An expanded checklist shows the hotline call text; a
									// collapsed one shows the summary with a bold Details label.
									if (showCheckpoints)
									{
										((TextBlock)vm.UIElementShortList).Inlines.Clear();
										((TextBlock)vm.UIElementShortList)
											.Inlines.Add(
												" Die Speedport-Experten unserer Fach-Hotline versuchen, Ihr Problem während eines Gesprächs zu lösen. " +
												"Bitte halten Sie als Telefonnummer für Rückfragen 012 345 678 bereit. Fast alle Probleme können telefonisch geklärt werden.");
									}
									else
									{
										vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Visible;
										vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
										vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;
										vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Collapsed;
										((TextBlock)vm.UIElementShortList).Inlines.Clear();
										((TextBlock)vm.UIElementShortList)
											.Inlines.Add(
												"Der Netzbetreiber konnte ohne Ihre Mithilfe den Fehler im Telefonanschluss noch nicht lokalisieren und beheben. Prüfen Sie auch, ob als Telefonanschluss eine Glasfaserleitung vorhanden ist. In diesem Fall kann Ihnen unsere Fach-Hotline bei der Behebung des Problems helfen.");
										((TextBlock)vm.UIElementShortList)
											.Inlines.Add(new Bold(new Run(" Details")));
										((TextBlock)vm.UIElementShortList)
											.Inlines.Add(
												" zu den durchgeführten Schritten finden Sie weiter unten in der anschließenden Checkliste.");

									}
									// The first hotline draw of this visit builds the checklist.
									// With fewer than four steps and no access-related entry, the
									// list opens at once; for example, CheckCable, Reconnect and
									// Reboot (three entries) open expanded, while four entries or
									// any WrongAccess entry leave it behind the link.
									if (!FlowdocumentExists)
									{
										fillRouterActionList();
										if ((_checked_OfflineActions.Count < 4) &&
										    (!_checked_OfflineActions.Contains(OfflineActions.WrongAccess)) &&
										    (!_checked_OfflineActions.Contains(OfflineActions.WrongAccessData)) &&
										    (!_checked_OfflineActions.Contains(OfflineActions.WrongAccessDataHotlineNeeded)))
										{
											vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
											vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
											vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;
											vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Visible;
											((TextBlock)vm.UIElementShortList)
												.Inlines.Add(
													" Die Speedport-Experten unserer Fach-Hotline versuchen, Ihr Problem während eines Gesprächs zu lösen. Bitte halten Sie als Telefonnummer für Rückfragen 012 345 678 bereit. Fast alle Probleme können telefonisch geklärt werden.");
										}
										else
										{
											((TextBlock)vm.UIElementShortList)
												.Inlines.Add(
													" zu den durchgeführten Schritten finden Sie weiter unten in der anschließenden Checkliste.");
											vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Visible;
											vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
											vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Collapsed;
										}
									}
									else
									{
										// Later hotline draws don't rebuild the list; they only
										// restore visibilities from showCheckpoints and the same
										// four-entry rule.
										if (showCheckpoints)
										{
											vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
											vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Visible;
											vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Visible;
											vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;
										}
										else
										{
											if (((_checked_OfflineActions.Count >= 4) ||
											     (_checked_OfflineActions.Contains(OfflineActions.WrongAccess))) ||
											    ((_checked_OfflineActions.Contains(OfflineActions.WrongAccessData)) ||
											     (_checked_OfflineActions.Contains(OfflineActions.WrongAccessDataHotlineNeeded))))
											{
												vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Visible;
												vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
												vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;
											}
											else
											{
												vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Visible;
												vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
												vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
												vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;
											}
										}
									}
								}
							}
							else
							{
								if (vm.UIElementText != null)
								{
									((TextBlock)vm.UIElementText).Inlines.Clear();
								}
								// Any other action value is drawn as the online view with no image
								// and no retry buttons.
								vm.pageTitel.Value = "SPEEDPORT ONLINE";
								vm.RouterOfflineImage.Value = ImageLoaderExt.GetImageFromEnum(null);
								vm.BtnCheckCableVisibility.Value = Visibility.Collapsed;
								vm.BtnRebootVisibility.Value = Visibility.Collapsed;
								vm.BtnReconnectVisibility.Value = Visibility.Collapsed;
								if (vm.UIElementText != null)
								{
									((TextBlock)vm.UIElementText).Inlines.Clear();
									((TextBlock)vm.UIElementText).Inlines.Add("STATUS SPEEDPORT ONLINE");
								}
							}
						}
					}

					// Released after a finished draw; the catch releases it on failure.
					_switchlock = false;
				}
				catch (Exception)
				{
					_switchlock = false;
				}
			}
		}

		/// <summary>
		/// Turns _checked_OfflineActions into a bulleted FlowDocument, one bold 16-point item per
		/// entry in list order, and places it in the long-list viewer. It runs once per visit
		/// because of isListReady.
		/// </summary>
		private void fillRouterActionList()
		{
			if (!isListReady)
			{
				isListReady = true;
				var document = new FlowDocument();
				var list = new System.Windows.Documents.List();
				// Set before the loop, so later hotline draws take the toggle-only path even
				// though the list is built just once.
				FlowdocumentExists = true;
				foreach (OfflineActions _offlineActions in _checked_OfflineActions)
				{
					if (_offlineActions == OfflineActions.CheckCable)
					{
						Paragraph cableParagraph = new Paragraph(new Bold(new Run(" Prüfung aller Kabelverbindungen vom Router bis zur DSL-Dose")));
						cableParagraph.FontSize = 16;
						list.ListItems.Add(new ListItem(cableParagraph));
						continue;
					}
					if (_offlineActions == OfflineActions.Reconnect)
					{
						Paragraph paragraph = new Paragraph(new Bold(new Run(" Neuaufbau der DSL Verbindung")));
						paragraph.FontSize = 16;
						list.ListItems.Add(new ListItem(paragraph));
						continue;
					}
					if (_offlineActions == OfflineActions.Reboot)
					{
						Paragraph paragraph = new Paragraph(new Bold(new Run(" Neustart des Gerätes")));
						paragraph.FontSize = 16;
						list.ListItems.Add(new ListItem(paragraph));
						continue;
					}
					if (_offlineActions == OfflineActions.RTR_not_Configured)
					{
						Paragraph paragraph = new Paragraph(new Bold(new Run(" DSL-Internetzugang auf dem Router konfigurieren")));
						paragraph.FontSize = 16;
						list.ListItems.Add(new ListItem(paragraph));
						continue;
					}
					// Error entries take their text from GetString4ErrorCode and fall back to a
					// stored code when it returns false.
					if (_offlineActions == OfflineActions.WrongAccessData)
					{
						string errorText;
						Paragraph paragraph;
						if (GetString4ErrorCode(AdditionalErrorInfoWrongAccessData, out errorText))
						{
							paragraph = new Paragraph(new Bold(new Run(errorText)));
						}
						else
						{
							paragraph = new Paragraph(new Bold(new Run(AdditionalErrorInfoWrongAccessData)));
						}
						paragraph.FontSize = 16;
						list.ListItems.Add(new ListItem(paragraph));
						continue;
					}
					if (_offlineActions == OfflineActions.WrongAccessDataHotlineNeeded)
					{
						string errorText;
						Paragraph paragraph=null;
						if(GetString4ErrorCode(AdditionalErrorWrongAccessDataHotlineNeeded, out errorText))
						{
							paragraph = new Paragraph(new Bold(new Run(errorText)));
						}
						else
						{
							paragraph = new Paragraph(new Bold(new Run(AdditionalErrorInfoWrongAccessData)));
						}
						paragraph.FontSize = 16;
						list.ListItems.Add(new ListItem(paragraph));
						continue;
					}
					if (_offlineActions == OfflineActions.WrongAccess)
					{
						string errorText;
						Paragraph paragraph=null;
						if (GetString4ErrorCode(AdditionalErrorInfoWrongAccess, out errorText))
						{
							paragraph = new Paragraph(new Bold(new Run(errorText)));
						}
						else
						{
							paragraph = new Paragraph(new Bold(new Run(AdditionalErrorInfoWrongAccess)));
						}
						paragraph.FontSize = 16;
						list.ListItems.Add(new ListItem(paragraph));
					}
				}
				// The whole list becomes a single block, and replacing the viewer's Document
				// discards any earlier list.
				document.Blocks.Add(list);
				((FlowDocumentScrollViewer)vm.FlowDocumentReaderLongList).Document = document;
			}
		}

		/// <summary>
		/// Picks the translator by prefix. Codes not starting with "Error" (ordinal,
		/// case-sensitive) go to the numeric table; others try the connection-error table first and
		/// the numeric table second. A null code isn't handled here.
		/// </summary>
		public bool GetString4ErrorCode(string ErrorCode, out string ErrorText)
		{
			bool retbool = false;
			if (!ErrorCode.StartsWith("Error"))
			{
				retbool = GetRouterError4RadiusErrorCode(ErrorCode, out ErrorText);				
			}
			else
			{
				retbool = GetString4ConnectionError(ErrorCode, out ErrorText);
				if (!retbool)
				{
					retbool = GetRouterError4RadiusErrorCode(ErrorCode, out ErrorText);
				}
			}
			return retbool;
		}
		/// <summary>
		/// Formats a connection error name as "Einwahlstatus (Details): " plus the name.
		/// ERROR_DIAL_ATTEMPT_TIMEOUT and the connecting or dialing names get a trailing period.
		/// Every input, including unlisted ones, returns true through the default case.
		/// </summary>
		public bool GetString4ConnectionError(string ErrorCode, out string retLastConnectionError)
		{
			bool retVal = false;
			retLastConnectionError = String.Empty;
			// Quelle: CSUM-149087
			switch (ErrorCode)
			{
				case ("ERROR_NONE"):
				case ("ERROR_ISP_TIME_OUT"):
				case ("ERROR_INITIALIZING"):
				case ("ERROR_ALREADY_DISCONNECTING"):
				case ("ERROR_BAD_ADDRESS_SPECIFIED"):
				case ("ERROR_BAD_PHONE_NUMBER"):
				case ("ERROR_BAD_USAGE_OF_REQUEST"):
				case ("ERROR_BIND_SECURITY_HELPER"):
				case ("ERROR_BINDING_SOCKET"):
				case ("ERROR_CLIENT_FLOW_BUSY"):
					retLastConnectionError = "Einwahlstatus (Details): " + ErrorCode + "";
					retVal = true;
					break;
				case ("ERROR_DIAL_ATTEMPT_TIMEOUT"):
					retLastConnectionError = "Einwahlstatus (Details): " + ErrorCode + ".";
					retVal = true;
					break;
				case ("ERROR_CONNECTING"):
				case ("ERROR_CONNECTION_COMPLETING"):
				case ("ERROR_DIALING"):
					retLastConnectionError = "Einwahlstatus (Details): " + ErrorCode + ".";
					retVal = true;
					break;
				case ("ERROR_NO_ANSWER"):
				case ("ERROR_PPPINIT_NEGOTIATION"):
				case ("ERROR_PPPINIT_ENCRYPTION"):
				case ("ERROR_PPPINIT_PARAMS"):
				case ("ERROR_PPPINIT_AUTH"):
				case ("ERROR_PPPINIT_SESSION"):
				case ("ERROR_PPPINIT_CONTROLPROTOCOL"):
				default:
					// Einfach nur ERrorCode zurückliefern
					retLastConnectionError = "Einwahlstatus (Details): " + ErrorCode + "";
					retVal = true;
					break;
			}
			return retVal;
		}

		/// <summary>
		/// Normalises a numeric code by merging paired codes into one representative; for example,
		/// 4196210 becomes 4114296 and 4194694 becomes 4194727. The final if/else assigns ErrorText
		/// on both paths, so the result is always true, and the text is "Einwahlstatus (Details): "
		/// plus the resulting code, e.g. "Einwahlstatus (Details): 4194727".
		/// </summary>
		public bool GetRouterError4RadiusErrorCode(string ErrorCode, out string ErrorText)
		{
			bool retErrorText = false;
			ErrorText = String.Empty;

			//Nach zusätzlicher Info auf dem RM anhand des Ergebnistextes von Auth suchen (mit spezifischeren Codes)
			if ((ErrorCode == "4194680") || (ErrorCode == "4194704") ||
				(ErrorCode == "4194666") || (ErrorCode == "4194719") ||
				(ErrorCode == "4194727") || (ErrorCode == "4196206") || (ErrorCode == "4194694"))
			{
				if (ErrorCode == "4194694")
					ErrorCode = "4194727";
				else if ((ErrorCode == "4194680") || (ErrorCode == "4194704"))
					ErrorCode = "4194680";
				else if ((ErrorCode == "4194666") || (ErrorCode == "4194719"))
					ErrorCode = "4117042";
				ErrorText = "Einwahlstatus (Details): " + ErrorCode + "";
				retErrorText = true;
			}
			else if (ErrorCode == "4114296" || ErrorCode == "4196210" ||
				ErrorCode == "4117042" || ErrorCode == "4196227")
			{
				if (ErrorCode == "4114296" || ErrorCode == "4196210")
					ErrorCode = "4114296";
				else if (ErrorCode == "4117042" || ErrorCode == "4196227")
					ErrorCode = "4117042";
				ErrorText = "Einwahlstatus (Details): " + ErrorCode + ".";
				retErrorText = true;
			}
			else if (ErrorCode == "4117057" || ErrorCode == "4196234" ||
				ErrorCode == "4117066" || ErrorCode == "4196249" ||
				ErrorCode == "4117045" || ErrorCode == "4196264")
			{
				if (ErrorCode == "4117057" || ErrorCode == "4196234")
					ErrorCode = "4117057";
				else if (ErrorCode == "4117066" || ErrorCode == "4196249")
					ErrorCode = "4117066";
				else if (ErrorCode == "4117045" || ErrorCode == "4196264")
					ErrorCode = "4117045";
				ErrorText = "Einwahlstatus (Details): " + ErrorCode + ".";
				retErrorText = true;
			}
			else if (ErrorCode == "4117054" || ErrorCode == "4203057" ||
				ErrorCode == "411734" || ErrorCode == "4203071")
			{
				if (ErrorCode == "4117054" || ErrorCode == "4203057")
					ErrorCode = "4117054";
				else if (ErrorCode == "411734" || ErrorCode == "4203071")
					ErrorCode = "411734";
				ErrorText = "Authentifizierungsstatus (Details): " + ErrorCode + ".";
				retErrorText = true;
			}

			if (ErrorCode == "4145301" || ErrorCode == "A018" || ErrorCode == "4145313" || ErrorCode == "A298" ||
				ErrorCode == "4145325" || ErrorCode == "A007" || ErrorCode == "4145337" || ErrorCode == "A501" ||
				ErrorCode == "4145349" || ErrorCode == "A502" || ErrorCode == "4145361" || ErrorCode == "A088" ||
				ErrorCode == "4145373" || ErrorCode == "A279" || ErrorCode == "4145385" || ErrorCode == "A143" ||
				ErrorCode == "4145399" || ErrorCode == "A270" || ErrorCode == "4145413" || ErrorCode == "A165" ||
				ErrorCode == "4145427" || ErrorCode == "A166" || ErrorCode == "4145441" || ErrorCode == "A503" ||
				ErrorCode == "4145455" || ErrorCode == "A504" || ErrorCode == "4145469" || ErrorCode == "A145" ||
				ErrorCode == "4145503" || ErrorCode == "A149" || ErrorCode == "4145517" || ErrorCode == "A150" ||
				ErrorCode == "4145531" || ErrorCode == "A156" || ErrorCode == "4145545" || ErrorCode == "A161" ||
				ErrorCode == "4145559" || ErrorCode == "A162" || ErrorCode == "4145573" || ErrorCode == "A170" ||
				ErrorCode == "4145825" || ErrorCode == "A174" || ErrorCode == "4145839" || ErrorCode == "A180" ||
				ErrorCode == "4145853" || ErrorCode == "A181")
			{
				if (ErrorCode.Length == 1)
					ErrorCode = "00" + ErrorCode;
				else if (ErrorCode.Length == 2)
					ErrorCode = "0" + ErrorCode;
				ErrorText = "Einwahlstatus (Details): " + ErrorCode + "";
				retErrorText = true;
			}
			else
			{
				ErrorText = "Einwahlstatus (Details): " + ErrorCode + "";
				retErrorText = true;
			}
			return retErrorText;
		}

		/// <summary>
		/// Collapses the checklist: the summary text with the bold Details label returns, the link
		/// is shown, the close button hidden, and showCheckpoints is cleared so later hotline draws
		/// stay collapsed.
		/// </summary>
		internal void OnCMDBtn_Close_CheckedActionsList()
		{
			((TextBlock)vm.UIElementShortList).Inlines.Clear();
			((TextBlock)vm.UIElementShortList)
				.Inlines.Add(
					"Der Netzbetreiber konnte ohne Ihre Mithilfe den Fehler im Telefonanschluss noch nicht lokalisieren und beheben."+
					" Prüfen Sie auch, ob als Telefonanschluss eine Glasfaserleitung vorhanden ist. In diesem Fall kann Ihnen unsere Fach-Hotline bei der Behebung des Problems helfen.");
			((TextBlock)vm.UIElementShortList)
				.Inlines.Add(new Bold(new Run(" Details")));
			((TextBlock)vm.UIElementShortList)
				.Inlines.Add(
					" zu den durchgeführten Schritten finden Sie weiter unten in der anschließenden Checkliste.");
			vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Visible;
			vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
			vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;
			vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Collapsed;
			showCheckpoints = false;
		}

		/// <summary>
		/// Expands the checklist: the hotline call text replaces the summary, and the close button
		/// and list are shown. showCheckpoints keeps this state across later hotline draws.
		/// </summary>
		internal void OnCMDBtn_ShowCheckedActionsList()
		{
			((TextBlock)vm.UIElementShortList).Inlines.Clear();
			((TextBlock)vm.UIElementShortList)
				.Inlines.Add(
					" Die Speedport-Experten unserer Fach-Hotline versuchen, Ihr Problem während eines Gesprächs zu lösen. "+
					"Bitte halten Sie als Telefonnummer für Rückfragen 012 345 678 bereit. Fast alle Probleme können telefonisch geklärt werden.");

			vm.Link_OfflineSpeedport_List_Visibility.Value = Visibility.Collapsed;
			vm.Close_OfflineSpeedport_List_Visibility.Value = Visibility.Visible;
			vm.OfflineSpeedport_Hotline_CheckList_Visibility.Value = Visibility.Visible;
			vm.OfflineSpeedport_HS_ShortList_Visibility.Value = Visibility.Visible;

			showCheckpoints = true;
		}

		/// <summary>
		/// Reboot_Speedport wird ausgeführt
		/// </summary>
		internal void OnCMDBtn_Reboot_Speedport()
		{
			// Starts as Error, which stands if the router call isn't reached.
			TR64_ReturnValues returnvalue = TR64_ReturnValues.Error;
			try
			{
				// Blocks checkNewCardState and OnKillActive until the finally block clears the
				// flag.
				this.RouteractioninProgress = true;

				// es muss ein Router-Objekt vorhanden sein!!
				if (_router == null)
				{
					VMDMain _vmdmain = _om2bMM.MainState_Snap;
					if (_vmdmain != null)
						_router = _vmdmain.bestRtrVMD;
					if (_router == null)
					{
						DebugOut("No Speedport Router Entry available, Offline state will not be changed");
						return;
					}
				}
				if (_router == null)
				{
					DebugOut("No Speedport Router Entry available, cannot Reboot_Speedport");
					checkNewCardState(_router);
					return;
				}
				string errorMsgerr = "";
				string newRTRPwd = "";
				bool isConfigmanually;
				string enteredrouterpwd;
				string routerusr = null;
				if (_router.IsFritzbox)
				{
					enteredrouterpwd = AppParam._Fritzbox_Routerpwd;
					routerusr = AppParam._Fritzbox_RouterUsername;
				}
				else
				{
					enteredrouterpwd = AppParam._Speedport_RouterPWD;
				}

				// Runs the reboot. The callback lets the manager switch main-state notifications
				// and hotspot auto-login together with one flag.
				returnvalue = rcm.OnCMDBtn_Reboot_Speedport(this._PM.wndOwnable, this._router, routerusr, enteredrouterpwd,
				    out isConfigmanually, out errorMsgerr, out newRTRPwd,
				    enable =>
					{
						_om2bMM.GetMainStateMgmt().EnableNotifications(enable);
						_om2bMM.GetMainStateMgmt().EnableHotSpotAutologin(enable);
					});
				// Same credential handling as the reconnect: AppParam is always updated, and
				// IConfiguration only for manually entered credentials.
				if (!String.IsNullOrEmpty(newRTRPwd))
				{
					IConfiguration _configuration = _om2bMM.GetIConfiguration();
					if (_router.IsFritzbox)
					{
						AppParam._Fritzbox_RouterUsername = errorMsgerr;
						AppParam._Fritzbox_Routerpwd = newRTRPwd;
						if (isConfigmanually)
						{
							//Only Update Config if Credentials are changed manually, not with the autocredentials
							_configuration.Fritzbox_Entry_1_Device_MAC = _router.MAC;
							_configuration.Fritzbox_Entry_1_Device_Username = errorMsgerr;
							_configuration.Fritzbox_Entry_1_Device_PWD = newRTRPwd;
						}
					}
					else
					{
						AppParam._Speedport_RouterPWD = newRTRPwd;
						if (isConfigmanually)
						{
							//Only Update Config if Credentials are changed manually, not with the autocredentials
							_configuration.Speedport_Entry_1_Device_PWD = newRTRPwd;
							if (_router.IsTR064_I2)
								_configuration.Speedport_Entry_1_Device_MAC = _router.MAC;
							else
								// CSUM-153191: MAC nur bei Speedport TR64RC I1 löschen
								_configuration.Speedport_Entry_1_Device_MAC = "";
						}
						//Router Password setzen, damit man bei Routerdurchlauf nicht das PW eingeben muss
						if (_router.IsTR064_I2)
							_om2bMM.MisMain((mMain) => mMain.SetRouterCredentials(_router.MAC, new Fendavel.MInfraIS2.RouterCredentials { User = null, Password = newRTRPwd }));
					}
				}
				// Success, offline and not-found outcomes all make HotlineCall the next step,
				// collapse the checklist and record Reboot; OnlineAfterReboot also refreshes the
				// main page cards.
				if (returnvalue == TR64_ReturnValues.Success ||
					returnvalue == TR64_ReturnValues.OfflineCheckRouterFound)
				{
					// OK -  silent
					_nextAction = OfflineActions.HotlineCall;
					showCheckpoints = false;
					Add_StateToHotlineList(OfflineActions.Reboot);
					checkNewCardState(_router);
				}
				else if (returnvalue == TR64_ReturnValues.OfflineAfterReboot)
				{
					_nextAction = OfflineActions.HotlineCall;
					showCheckpoints = false;
					Add_StateToHotlineList(OfflineActions.Reboot);
					checkNewCardState(_router);
				}
				else if (returnvalue == TR64_ReturnValues.OnlineAfterReboot)
				{
					//alles OK
					_nextAction = OfflineActions.HotlineCall;
					showCheckpoints = false;
					Add_StateToHotlineList(OfflineActions.Reboot);
					((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
				}
				else if (returnvalue == TR64_ReturnValues.RouterNotFoundAfterReboot)
				{
					_nextAction = OfflineActions.HotlineCall;
					showCheckpoints = false;
					Add_StateToHotlineList(OfflineActions.Reboot);
				}
				else if (returnvalue == TR64_ReturnValues.RtrNotFound)
				{
					// RtrNotFound only reports the error; no step is recorded and _nextAction is
					// unchanged.
					rcm.ShowTR064Errormessage(this.SafeOwner(), "TD_20150630;", returnvalue);
				}
				else if (returnvalue == TR64_ReturnValues.AbortedBeforeCheck)
				{
					// silent operation
					checkNewCardState(_router);
				}
				else
				{
					// TR64_ReturnValues.Error
					_nextAction = OfflineActions.HotlineCall;
					showCheckpoints = false;
					Add_StateToHotlineList(OfflineActions.Reboot);
					if (returnvalue != TR64_ReturnValues.Success)
					{
						rcm.ShowTR064Errormessage(this.SafeOwner(), "TD_20150630;", returnvalue);
					}
				}
			}
			finally
			{
				// There is no catch here, so an exception propagates after the flag is cleared and
				// the home page opened.
				this.RouteractioninProgress = false;
				_om2bMM.GetAppXWindowHandling().OM2OpenHomePage();
			}
			((VML_Network_PageManagApp)_PM)._pVMLMainPage.explore_NewCurrent_Cards();
		}

		/// <summary>
		/// Aborts the manager's running call for the current router, if a manager exists.
		/// </summary>
		public void ForceBreakAll_Immediately()
		{
			if (rcm != null)
			{
				rcm.BreakRoutermanagementCall(_router);
			}
		}
		/// <summary>
		/// Exposes the in-progress flag to callers outside the page.
		/// </summary>
		public bool isRouteractioninProgress()
		{
			return RouteractioninProgress;
		}

		/// <summary>
		/// Leaving is refused while a router action runs or while PreventKillAction keeps the page;
		/// only otherwise do CleanUp and the base class decide.
		/// </summary>
		public override bool OnKillActive()
		{
			// CSUM-162469
			if (RouteractioninProgress)
				return false;
			if (PreventKillAction())
				return false;
			CleanUp();
			return base.OnKillActive();
		}

		#endregion

		#region wrap

		/// <summary>
		/// entkapselt das Sperren des Schließens
		/// </summary>
		private void wrap_BlockClosing()
		{
			// Once the user has chosen to discard, closing is no longer blocked for this instance.
			if (ignore_unsaved_changes)
				return;
			killblocking = true;
			// HandleClosingBlocked is the callback that runs when a close request hits the block.
			BlockClosing(HandleClosingBlocked);
		}

		/// <summary>
		/// entkapselt das Freigeben des Schließens
		/// </summary>
		private void wrap_FreeClosing()
		{
			killblocking = false;
			FreeClosing();
		}

		#endregion

		#region private methods

		/// <summary>
		/// Kill-Action verhindern
		/// </summary>
		/// <returns></returns>
		private bool PreventKillAction()
		{
			// Returns true to keep the page only when blocking is active, the user hasn't chosen
			// to discard, and the exit dialog doesn't return Canceled. A dialog that is already
			// open also counts as keep.
			if (ignore_unsaved_changes)
				return false;
			if (!killblocking)
				return false;

			if (isshowBlockDlg) return true;
			isshowBlockDlg = true;
			try
			{
				// Canceled frees closing and sets ignore_unsaved_changes, so the page may be left
				// and later checks return false at once.
				if (DlgOM_om_exit_overlay.Show(this.SafeOwner()) == DlgOM_om_exit_overlayResult.Canceled)
				{
					wrap_FreeClosing();
					ignore_unsaved_changes = true;
					return false;
				}

				return true;
			}
			finally
			{
				isshowBlockDlg = false;
			}
		}


		/// <summary>
		/// OnCleanupPage
		/// </summary>
		public void CleanUp()
		{
		}

		/// <summary>
		/// Prüft ob Inernetverfügbar ist, dazu wird die INetAvailManager.dll geladen und die Funktion "
		/// IsHttpInternetAvailable" aufgerufen
		/// </summary>
		/// <returns></returns>
		private bool IsHttpInetAvailable()
		{
			// CSUM-151045	DLL für DSL Check Funktionalität in VMLCard_Connection_Speed verwenden
			bool? bNetAvail = _om2bMM.MisMain(misMain => misMain.IsHttpInetAvailable());
			// A null answer from MisMain counts as no internet.
			return (bNetAvail == null) ? false : (bool)bNetAvail;
		}

		/// <summary>
		/// Überprüfung, ob in den in der Router-Agent Antwort enthaltenen RouterInfo-Daten das Möglichkeit besteht,
		/// in dieser Kard das Overlays anzuzeigen
		/// </summary>
		/// <param name="routerActionResult"></param>
		/// <returns></returns>
		private bool CheckPasswordCheckErrorResult4Error(TRtrAgentDoXXXEventArgs routerActionResult)
		{
			bool retbool = false;
			// A null result or one whose configuration isn't ready gives false.
			if ((routerActionResult == null) || (!routerActionResult.m_configready))
				return retbool;

			var eError = routerActionResult.m_eResult;

			return retbool;
		}
		#endregion

		/// <summary>
		/// Maps a connection error name to a category. Dial timeout and the connecting or dialing
		/// states give unknownHotlineError, and the listed ERROR_ names give commonTechnicalError.
		/// Anything else, including null, reaches the default case and gives unknown.
		/// </summary>
		public RouterPPPLastErrorKategorie GetKategorie4TR64RouterLastConnectionError(string strLastConnectionErrorInfo)
		{
			RouterPPPLastErrorKategorie retKategorie =
				RouterPPPLastErrorKategorie.unknown;
			switch (strLastConnectionErrorInfo)
			{
				case ("ERROR_DIAL_ATTEMPT_TIMEOUT"):
					string.Concat("Einwahlstatus (Details): ", strLastConnectionErrorInfo, ".");
					retKategorie = RouterPPPLastErrorKategorie.unknownHotlineError;
					break;
				case ("ERROR_CONNECTING"):
				case ("ERROR_CONNECTION_COMPLETING"):
				case ("ERROR_DIALING"):
					retKategorie = RouterPPPLastErrorKategorie.unknownHotlineError;
					string.Concat("Einwahlstatus (Details): ", strLastConnectionErrorInfo, ".");
					break;
				case ("ERROR_NONE"):
				case ("ERROR_ISP_TIME_OUT"):
				case ("ERROR_INITIALIZING"):
				case ("ERROR_ALREADY_DISCONNECTING"):
				case ("ERROR_BAD_ADDRESS_SPECIFIED"):
				case ("ERROR_BAD_PHONE_NUMBER"):
				case ("ERROR_BAD_USAGE_OF_REQUEST"):
				case ("ERROR_BIND_SECURITY_HELPER"):
				case ("ERROR_BINDING_SOCKET"):
				case ("ERROR_CLIENT_FLOW_BUSY"):
				case ("ERROR_NO_ANSWER"):
				case ("ERROR_PPPINIT_NEGOTIATION"):
				case ("ERROR_PPPINIT_ENCRYPTION"):
				case ("ERROR_PPPINIT_PARAMS"):
				case ("ERROR_PPPINIT_AUTH"):
				case ("ERROR_PPPINIT_SESSION"):
				case ("ERROR_PPPINIT_CONTROLPROTOCOL"):
					retKategorie = RouterPPPLastErrorKategorie.commonTechnicalError;
					string bItemTmp = "Einwahlstatus (Details): " + strLastConnectionErrorInfo + "";
					break;

				default:
					retKategorie = RouterPPPLastErrorKategorie.unknown;
					string.Concat("Einwahlstatus (Details): ", strLastConnectionErrorInfo, "");
					break;
			}
			return retKategorie;
		}

		/// <summary>
		/// Classifies an auth error by its first four characters read as Int16; for example,
		/// "0010..." gives 10, which is commonAccessCredentialError with the code "10". If parsing
		/// fails or the number isn't listed, the text is searched for a dictionary message and the
		/// mapped code picks the category. Null, empty or shorter input gives unknown and an empty
		/// code.
		/// </summary>
		public RouterPPPLastErrorKategorie GetKategorie4TR64RouterLastAuthErrorInfo(string strLastAuthErrorInfo, out string strRMessageCode)
		{
			RouterPPPLastErrorKategorie retKategorie = RouterPPPLastErrorKategorie.unknown;
			int errorcode = 0;
			string rmErrorstring = String.Empty;
			Boolean errorknown = false;
			strRMessageCode = String.Empty;

			if (!String.IsNullOrEmpty(strLastAuthErrorInfo))
			{
				if (strLastAuthErrorInfo.Length >= 4)
				{
					rmErrorstring = strLastAuthErrorInfo.Substring(0, 4);
					try
					{
						// Four digits always fit into Int16. Letters make Convert.ToInt16 throw,
						// and the catch sends such errors to the message lookup.
						errorcode = System.Convert.ToInt16(rmErrorstring);
						switch (errorcode)
						{
							case (3):
							case (4):
							case (5):
							case (6):
							case (7):
								strRMessageCode = errorcode.ToString();
								errorknown = true;
								retKategorie = RouterPPPLastErrorKategorie.commonTechnicalError;
								break;
							case (1):
							case (10):
							case (11):
							case (26):
								errorknown = true;
								strRMessageCode = errorcode.ToString();
								retKategorie = RouterPPPLastErrorKategorie.commonAccessCredentialError;
								break;
							case (2):
							case (20):
							case (22):
							case (23):
							case (25):
							case (28):
							case (34):
								strRMessageCode = errorcode.ToString();
								errorknown = true;
								retKategorie = RouterPPPLastErrorKategorie.unknownHotlineError;
								break;
							case (8):
							case (9):
							case (12):
							case (13):
							case (14):
							case (15):
							case (16):
							case (17):
							case (18):
							case (19):
							case (21):
							case (24):
							case (27):
							default:
								errorknown = false;
								break;
						}
					}
					catch (Exception)
					{
						errorknown = false;
					}
					if (!errorknown)
					{
						// Built on first need and reused for the lifetime of the page.
						if (AuthMessageDict == null)
							createAuthMessageDict();
						if (AuthMessageDict != null)
						{
							string outfromdict = String.Empty;
							// Case-insensitive containment test. The first key found wins, and an
							// empty result means no match, which ends as unknown.
							foreach (KeyValuePair<string, string> keyValue in AuthMessageDict)
							{
								if (strLastAuthErrorInfo.IndexOf(keyValue.Key, StringComparison.OrdinalIgnoreCase) != -1)
								{
									outfromdict = keyValue.Value;
									break;
								}
							}
							// The mapped code decides the category: the first list gives
							// commonTechnicalError, the second commonAccessCredentialError and the
							// third unknownHotlineError.
							if (outfromdict == "4145301" ||
								outfromdict == "4145313" ||
								outfromdict == "4145325" ||
								outfromdict == "4145337" ||
								outfromdict == "4145349" ||
								outfromdict == "4145361" ||
								outfromdict == "4145373" ||
								outfromdict == "4145385" ||
								outfromdict == "4145399" ||
								outfromdict == "4145413" ||
								outfromdict == "4145427" ||
								outfromdict == "4145441" ||
								outfromdict == "4145455" ||
								outfromdict == "4145469" ||
								outfromdict == "4145503" ||
								outfromdict == "4145517" ||
								outfromdict == "4145531" ||
								outfromdict == "4145545" ||
								outfromdict == "4145559" ||
								outfromdict == "4145573" ||
								outfromdict == "4145825" ||
								outfromdict == "4145839" ||
								outfromdict == "4145853")
							{
								strRMessageCode = outfromdict;
								errorknown = true;
								retKategorie = RouterPPPLastErrorKategorie.commonTechnicalError;
							}
							else if (outfromdict == "4194666" ||
									outfromdict == "4194680" ||
									outfromdict == "4194694")
							{
								strRMessageCode = outfromdict;
								errorknown = true;
								retKategorie = RouterPPPLastErrorKategorie.commonAccessCredentialError;
							}
							else if (outfromdict == "4114296" ||
									outfromdict == "411734" ||
									outfromdict == "4117042" ||
									outfromdict == "4117045" ||
									outfromdict == "4117054" ||
									outfromdict == "4117057" ||
									outfromdict == "4117066")
							{
								strRMessageCode = outfromdict;
								errorknown = true;
								retKategorie = RouterPPPLastErrorKategorie.unknownHotlineError;
							}
							else
							{
								errorknown = false;
								retKategorie = RouterPPPLastErrorKategorie.unknown;
							}
						}
					}
				}
				else
				{
					errorknown = false;
					retKategorie = RouterPPPLastErrorKategorie.unknown;
				}
			}
			else
			{
				errorknown = false;
				retKategorie = RouterPPPLastErrorKategorie.unknown;
			}
			return retKategorie;
		}
		/// <summary>
		/// Fills the message-to-code table. Keys must be distinct, because Add throws on a
		/// duplicate, and the swallowed exception would leave the dictionary only partly filled.
		/// </summary>
		private void createAuthMessageDict()
		{
			try
			{
				AuthMessageDict = new Dictionary<string, string>();
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145301)", "4145301");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145313)", "4145313");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145325)", "4145325");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145337)", "4145337");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145349)", "4145349");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145361)", "4145361");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145373)", "4145373");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145385)", "4145385");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145399)", "4145399");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145413)", "4145413");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145427)", "4145427");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145441)", "4145441");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145455)", "4145455");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145469)", "4145469");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145545)", "4145545");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145503)", "4145503");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145517)", "4145517");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145531)", "4145531");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145559)", "4145559");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145573)", "4145573");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145825)", "4145825");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145839)", "4145839");
				AuthMessageDict.Add("Etwas stimmt nicht, bitte versuchen Sie es erneut und achten Sie genau auf eine exakte Schreibweise. (4145853)", "4145853");
				AuthMessageDict.Add("Der Zugang ist für 4194666 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4194666");
				AuthMessageDict.Add("Der Zugang ist für 4194680 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4194680");
				AuthMessageDict.Add("Der Zugang ist für 4194694 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4194694");
				AuthMessageDict.Add("Der Zugang ist für 4114296 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4114296");
				AuthMessageDict.Add("Der Zugang ist für 411734 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "411734");
				AuthMessageDict.Add("Der Zugang ist für 4117042 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4117042");
				AuthMessageDict.Add("Der Zugang ist für 4117045 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4117045");
				AuthMessageDict.Add("Der Zugang ist für 4117054 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4117054");
				AuthMessageDict.Add("Der Zugang ist für 4117057 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4117057");
				AuthMessageDict.Add("Der Zugang ist für 4117066 Minuten nicht verfügbar, bitte 7 ~ 10 Minuten passen und erneut versuchen.", "4117066");
			}
			catch (Exception)
			{
				// just do nothing
			}
		}
		/// <summary>
		/// Callback for a blocked close. It shows the exit dialog unless one is already open, and
		/// Canceled frees closing and stops future blocking. Dialog errors are logged and rethrown
		/// after the guard is reset.
		/// </summary>
		void HandleClosingBlocked(bool isBlock)
		{
			if (isBlock)
			{
				if (isshowBlockDlg)
					return;
				isshowBlockDlg = true;
				try
				{
					if (DlgOM_om_exit_overlay.Show(this.SafeOwner()) == DlgOM_om_exit_overlayResult.Canceled)
					{
						wrap_FreeClosing();
						ignore_unsaved_changes = true;
					}
				}
				catch (Exception ex)
				{
					OutputHelper.WriteLine("Error VMLCard_Network_Speedport_Offline.ra 3: " + ex.ToString());
					throw;
				}
				finally
				{
					isshowBlockDlg = false;
				}
			}
		}
	}
}
