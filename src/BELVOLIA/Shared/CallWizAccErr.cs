/*
 * Shows the WizAccessError dialog modally, reads back its result parameter and turns the chosen
 * result into one follow-up action: a connection wizard, a PPPoE or WLAN dial, or a browser start.
 * Most branches first queue a report entry built from a fixed prefix, the dialog's error code and
 * a branch label, then run their action. The method returns the dialog's result whatever the
 * follow-up does. The code assumes Application.Current implements ITAHMAppModelMain, because every
 * branch that takes an action calls into it without a null check.
 */
using ObmeRia.MView.Helper.BaseClasses;
using ObmeRia.Model;
using WizAccessErrorNS.Main;
using WizAccessErrorNS.Shared.MView;
using System.Windows;
using WizAccessErrorNS.Shared.View.Helper;
using DlgManagerNS;
using static BELVOLIA.Shared.MView.TAHMVMStatic;
using BELVOLIA.Shared.Model;
using Fendavel.MSystemHlp.OS;

namespace BELVOLIA.Shared
{
	public class CallWizAccErr
	{
		/// <summary>
		/// Reassigned from Application.Current at the start of each CallWizAccessError call and
		/// used only for the reporting calls; the property below casts the same object again on
		/// every access.
		/// </summary>
		static ITAHMAppModelMain _lorravexAppModelMain;

		public CallWizAccErr()
		{
		}

		/// <summary>
		/// Not cached: each read casts Application.Current again, yielding null when the
		/// application does not implement the interface.
		/// </summary>
		private static ITAHMAppModelMain LorravexAppModelMain
		{
			get { return Application.Current as ITAHMAppModelMain; }
		}

		
		/// <summary>
		/// Uses the main window from ViewModelFactory as the dialog owner.
		/// </summary>
		public static WizAccessErrorResult CallWizAccessError()
		{
			return CallWizAccessError(ViewModelFactory.MainWnd);
		}

		/// <summary>
		/// 
		/// Zeigt den WizAccessError-Dialog an, ruft entsprechend dem Ergebnis den Zieldialog auf
		/// und gibt das WizAccessErrorResult zurück.
		/// 
		/// </summary>
		/// <param name="owner">Besitzerfenster des Dialogs</param>
		public static WizAccessErrorResult CallWizAccessError(Window owner)
		{
			WizAccessErrorParameter wizAccErr = null;
			// Stays undefined when Init fails or GetResultParameter yields no parameter.
			WizAccessErrorResult WizAccErrRes = WizAccessErrorResult.undefined;

			// Start of every report text; for example, error code 5 in the first branch gives
			// "StartWizAccErr: 5 Webbuilder".
			var strLORRAVEX_Erweiterung_Dorrolor_eintrag = "StartWizAccErr: ";

			_lorravexAppModelMain = Application.Current as ITAHMAppModelMain;

			//...Dieses WizAccessError-Fenster als Parameter übergeben
			var wizAccessError = new WizAccessError(owner);

			// When Init fails, wizAccErr stays null and the method returns
			// undefined with no follow-up action.
			if (wizAccessError.Init())
			{
				bool RetVal;
				// RetVal is overwritten at once and never read; only the out parameter from
				// GetResultParameter steers what follows.
				RetVal = wizAccessError.ShowDialog();

				RetVal = wizAccessError.GetResultParameter(out wizAccErr);
			}

			if (wizAccErr != null)
			{
				// Taken before any follow-up runs, so the caller sees the dialog's choice even
				// when the dial or browser start fails.
				WizAccErrRes = wizAccErr._WizAccessErrorResult;

				//...Aufruf entsprechend dem ZielDialog
				//....Fall 1: ZIEL : WEBBUILDER
				if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.StartWizConnection4New)
				{

					// The report entry is queued before the wizard opens. The second argument is
					// the same constant in every branch.
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " Webbuilder", "35000727");
					LorravexAppModelMain.WizConnCallCnfNew(MainWindowType.NM);
				}
				//....Fall 2: ZIEL : DSL WEBBUILDER
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.StartWizConnection4NewDSL)
				{

					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " DSL Webbuilder", "35000727");
					LorravexAppModelMain.WizConnCallCnfNewDSL(MainWindowType.NM);
				}
				//....Fall 3: ZIEL : AAK BROWSER START
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.StartAAK)
				{

					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " AAK active START BROWSER", "35000727");
					LorravexAppModelMain.AAKBrowserCall(wizAccErr._Current_GatewayIP, MainWindowType.NM);
				}
				//....Fall 4: ZIEL : PPPOE_DSL
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.LANDSL_RasDial)
				{
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " DEVICE_NOT_CONNECTED", "35000727");
					// A count of 1 dials the stored connection directly, above 1 shows a selection
					// dialog, and 0 or less leaves only the report entry.
					if (wizAccErr._icountPPPoE_DSL_Connection == 1)
					{
						DialerWithDlg.DialRas(ViewModelFactory.MainWnd, ObmeRia.MView.VMConnectionType.VMCT_PPPoE_DSL, wizAccErr._PPPoE_DSL_Connection, true);
					}
					else if (wizAccErr._icountPPPoE_DSL_Connection > 1)
					{
						ObmeRia.MView.VMDConnection outconn = null;

						var theDC = new BELVOLIA.Shared.Model.DialConnection();

						/* Allgemeine Anzeige der Connections */
						if (DlgManagerNS.DlgDialConnection.Show(null, DlgManagerNS.DlgDialConnectionType.RASPPPoE, out outconn) == DlgDialConnectionResult.Dial)
						{
							if (outconn != null)
							{
								var blret = theDC.StartDial(LorravexAppModelMain, outconn);
							}
						}
					}
				}
				//....Fall 5: ZIEL : Browsererreichbarkeit
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.StartOpenGatewayGUI)
				{

					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " Browsererreichbarkeit (AAK-Browser NOT_AVAILABLE)", "35000727");
					// Same resource format as AAKBrowserCall uses for LAN results, filled with the
					// gateway IP, but opened through Browser.StartDefaultBrowser instead of the
					// browser path from settings.
					var address = string.Format(OnlineManagerResources.LORRAVEX_AAK_REDIRECT_SERVER_AVAILABLE, wizAccErr._Current_GatewayIP);
					var browserStarted = Browser.StartDefaultBrowser(address, true);
				}
				//....Fall 6: ZIEL : WALN_HS
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.StartWizConnection4NewWLAN)
				{
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " Webbuilder WLAN HS", "35000727");
					LorravexAppModelMain.WizConnCallCnfNewWLANHS(MainWindowType.NM);
				}
				//....Fall 7: ZIEL : WLAN
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.WLAN_Dial)
				{
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " WLan", "35000727");

					// With exactly one profile, the adapter is looked up by the current device ID
					// and the best available profile is dialed on it; a null client info object
					// skips dialing.
					if (wizAccErr._icountWLANProflile == 1)
					{
						var mInfraISClientInfoMain = LorravexAppModelMain.GetMInfraISClientInfoMain();
						if (mInfraISClientInfoMain != null)
						{
							var ai = mInfraISClientInfoMain.GetAdapter4ID(wizAccErr._Current_DeviceID, true);
							// The adapter's WMI GUID and connection ID select the interface for
							// the dial.
							DialerWithDlg.DialWLan(ViewModelFactory.MainWnd, ObmeRia.MView.VMConnectionType.VMCT_WLAN, ObmeRia.MView.VMWLanBssidType.VMWLBT_AP_INFRASTRUCTURE,
								wizAccErr._bestAvailableWLANProflileName, ai.wmiGUID, ai.NetConnectionID, true);
						}
					}
					else if (wizAccErr._icountWLANProflile > 1)
					{
						ObmeRia.MView.VMDConnection outconn = null;

						BELVOLIA.Shared.Model.DialConnection theDC = new BELVOLIA.Shared.Model.DialConnection();

						/* Allgemeine Anzeige der Connections */
						if (DlgManagerNS.DlgDialConnection.Show(ViewModelFactory.MainWnd, DlgManagerNS.DlgDialConnectionType.WLAN, out outconn) == DlgDialConnectionResult.Dial)
						{
							if (outconn != null)
							{
								var blret = theDC.StartDial(LorravexAppModelMain, outconn);
							}
						}
					}
				}
				//....Fall 8: ZIEL : WLAN_ACC_V2
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.INetAvailable)
				{
				}
				//....Fall 9: ZIEL : WLAN_ACC_V2
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.BrowserStart_w_LTE_Availablity)
				{
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " Webbuilder WLAN ACC_V2 NOT_AVAILABLE", "35000727");
					// This and the next two branches each open a fixed server address from
					// settings through BrowserStarterWithDialing; its return value is not checked.
					LorravexAppModelMain.BrowserStarterWithDialing(Properties.Settings.Default.WLAN_ACC_V2_FAILED_VISIT_SERVER_ADDRESS, null, false);
				}
				//....Fall 10: ZIEL :  WLAN HS
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.BrowserStart_w_LTE_Sender_Map)
				{
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " Webbuilder WLAN ACC NOT_AVAILABLE", "35000727");
					var browserStartCode = LorravexAppModelMain.BrowserStarterWithDialing(Properties.Settings.Default.WLAN_FAILED_VISIT_SERVER_ADDRESS, null, false);
				}
				//....Fall 11: ZIEL : WWW
				else if (wizAccErr._WizAccessErrorResult == WizAccessErrorResult.BrowserStart)
				{
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " Webbuilder WLAN NOT_AVAILABLE", "35000727");
					LorravexAppModelMain.BrowserStarterWithDialing(Properties.Settings.Default.FAILED_VISIT_SERVER_ADDRESS, null, false);
				}
				// alle anderen Fehler
				else if ((wizAccErr._WizAccessErrorResult != WizAccessErrorResult.Ok) && (wizAccErr._WizAccessErrorResult != WizAccessErrorResult.Cancelled))
				{
					// Ok, Cancelled and INetAvailable queue no report entry. Any other unhandled
					// result, undefined included, is only reported, with no follow-up action.
					_lorravexAppModelMain.GetIDorroLorReporting().EnqueueDorroLorFollowRedirects(strLORRAVEX_Erweiterung_Dorrolor_eintrag + wizAccErr._DorrolorErrorCode.ToString() + " sonstiger Fehler", "35000727");
				}
			}
			// Runs on every path, including a failed Init or a missing result parameter.
			wizAccessError.Cleanup();

			wizAccessError=null;

			return WizAccErrRes;
		}


	}
}
