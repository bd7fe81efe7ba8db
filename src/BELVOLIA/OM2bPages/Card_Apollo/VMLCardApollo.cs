/*
 * Drives a page that shows the mobile data volume state of the best current connection.
 * OnSetActive takes a main-state snapshot, and UpdateState picks the connection and maps its
 * volume state to one of four panels: notification, circular progress, roaming or no-data. Every
 * view-model write is marshalled through _doOnGuiDispatcher. A shared timer refreshes the "last
 * updated" age text while the page is active, and OnKillActive disposes it. When closing is
 * blocked, the page shows an exit dialog; a confirmed discard frees closing for good. Button
 * commands forward to main management, reporting and the offline browser.
 */
using Fendavel.MSystemHlp;
using MCommon.Helper;
using ObmeRia;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BELVOLIA.Shared.View.Helper;
using DlgManagerNS;
using BELVOLIA.Shared;
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using ObmeRia.MView;
using System.Threading;
using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.OM2bPages.Card_Apollo
{
	/// <summary>
	/// Page logic bound to PageIDApp.Card_Apollo; the vm members written here come from the
	/// VMLOM2PageBase type arguments.
	/// </summary>
	class VMLCardApollo : VMLOM2PageBase<VMLCardApollo, VMCardApollo>
	{
		/// <summary>
		/// Set to true only after the user confirms discarding in the exit dialog; from then on
		/// wrap_BlockClosing and PreventKillAction return at once, and nothing here resets it.
		/// </summary>
		private bool ignore_unsaved_changes = false;
		/// <summary>
		/// The volatile flags are read by PreventKillAction and HandleClosingBlocked, so the exit dialog can never be
		/// opened twice while one is already showing.
		/// </summary>
		private volatile bool isshowBlockDlg = false;
		/// <summary>
		/// True between wrap_BlockClosing and wrap_FreeClosing; PreventKillAction asks the user
		/// only while it is set.
		/// </summary>
		private volatile bool killblocking = false;

		/// <summary>
		/// Kinds handled by ShownVolumenNotification; a value that matches none of its branches,
		/// such as unknownData, only gets the shared collapse and header step.
		/// </summary>
		enum VolumenNotification
		{
			stepDown_Warning_80,
			stepdown,
			volumeconsumed,
			unknownData
		}

		/// <summary>
		/// Serializes UpdateState so that two snapshots cannot interleave connection lookup and
		/// panel switching.
		/// </summary>
		private object _stateLock = new object();

		/// <summary>
		/// Matches any character that is not a digit, so replacing its matches with empty text
		/// keeps digits only.
		/// </summary>
		private Regex RegexNumbersOnly = new Regex("[^0-9]");
		/// <summary>
		/// Inside the class, "+-/" is a range from '+' to '/', so ',' and '.' are allowed
		/// characters as well.
		/// </summary>
		private Regex RegexCharsOnly = new Regex("[^a-zA-Z0-9!#$%&\'*+-/?^_`{|}~ @]");

		/// <summary>
		/// Created lazily by StartLastUpdated_Timer and disposed in OnKillActive; null means no
		/// refresh is running.
		/// </summary>
		private Timer _timerRefreshConnections = null;
		/// <summary>
		/// Period of the "last updated" refresh: 30000 ms, that is one tick every 30 seconds.
		/// </summary>
		private int _refreshTimeMs = 30000;

		/// <summary>
		/// Guards creating and disposing the timer, because StartLastUpdated_Timer and OnKillActive
		/// can run on different call paths.
		/// </summary>
		private object _lock_timerRefreshConnections = new object();
		/// <summary>
		/// Base time in local time that each timer tick reads; each StartLastUpdated_Timer call
		/// overwrites it, so a running timer picks up the new value without a restart.
		/// </summary>
		private DateTime _lastUpdateRefreshBase;

		/// <summary>
		/// Resolved once per instance from the redirect table and opened by both browser commands.
		/// </summary>
		string BrowserApolloURL = URIRedir.Table[URIRedir.URIRedirect.CApollo_MobilePass];
		/// <summary>
		/// Captured when the state is Charged, just before the consent may be shown, and handed
		/// back when the consent button is pressed.
		/// </summary>
		string conn_ID_4_Over80_Percent_Consent;

		public VMLCardApollo() : base(PageIDApp.Card_Apollo)
		{
		}

		public override void OnInitPage()
		{
			base.OnInitPage();
			// Registers the page as a query-cancel target so the window consults it before
			// closing; OnCleanupPage removes it again.
			_ = _appxWindowHandling.RegisterQueryCancelTarget(this);
		}

		public override void OnCleanupPage()
		{
			// Unregisters before base cleanup, mirroring OnInitPage, which registers after base
			// init.
			_ = _appxWindowHandling.UnregisterQueryCancelTarget(this);
			base.OnCleanupPage();
		}

		public void Pageloaded()
		{
		}

		public override bool OnSetActive()
		{
			VMDConnection defaultConnection = AppParam.selectedWlanConnEntry;
			// Without main management no snapshot exists and the panels keep their previous state.
			if (_om2bMM != null)
			{
				VMDMain vMDMain = _om2bMM.MainState_Snap;
				UpdateState(vMDMain);
			}

			return base.OnSetActive();
		}

		public override void OnShowPage()
		{
			base.OnShowPage();
		}

		public override bool OnKillActive()
		{
			// Returning false keeps the page active when the user does not confirm discarding; in
			// that case the timer is left running as well.
			if (PreventKillAction())
				return false;
			lock (_lock_timerRefreshConnections)
			{
				if (_timerRefreshConnections != null)
				{
					_timerRefreshConnections.Dispose();
					_timerRefreshConnections = null;
				}
			}
			return base.OnKillActive();
		}

		/// <summary>
		/// Skipped once discarding has been confirmed; killblocking is set first so that a page
		/// change also goes through PreventKillAction.
		/// </summary>
		void wrap_BlockClosing()
		{
			if (ignore_unsaved_changes)
				return;

			killblocking = true;
			this.BlockClosing(HandleClosingBlocked);
		}

		internal void CMB_ApolloDataAvailableOpenBrowser()
		{
			// The boolean result of the browser start is discarded.
			_ = base._om2bMM.BrowserOfflineStart(BrowserApolloURL);
		}

		void wrap_FreeClosing()
		{
			// The flag is cleared before FreeClosing, so a later kill request no longer prompts.
			killblocking = false;
			this.FreeClosing();
		}

		/// <summary>
		/// Returns true to block leaving. It returns false when leaving is not blocked. It returns
		/// true while a dialog is already open. When the dialog confirms discarding, it frees
		/// closing, sets ignore_unsaved_changes and returns false; any other dialog result returns
		/// true. The finally block clears isshowBlockDlg even if Show throws.
		/// </summary>
		bool PreventKillAction()
		{
			if (ignore_unsaved_changes)
				return false;
			if (!killblocking)
				return false;

			if (!isshowBlockDlg)
			{
				isshowBlockDlg = true;
				try
				{
					if (DlgOM_om_exit_overlay.Show(this.SafeOwner())
						== DlgOM_om_exit_overlayResult.DiscardingConfirmed)
					{
						this.wrap_FreeClosing();

						ignore_unsaved_changes = true;
					}
					else
					{
						return true;
					}
				}
				finally
				{
					isshowBlockDlg = false;
				}
			}
			else
			{
				return true;
			}

			return false;
		}

		
		internal void CMDBtn_Consent_80_Percent_OK()
		{
			if (_om2bMM != null)
			{
				IVMLOM2bMainManagement mainStateMgmt = _om2bMM.GetMainStateMgmt();
				// If no Charged state has been seen yet, the connection id passed here is still
				// null.
				mainStateMgmt.SignalMobileVolume_Perc80Shown(true, conn_ID_4_Over80_Percent_Consent);
			}
		}

		/// <summary>
		/// Only Booked and Reactivated are reported; every action, reported or not, and even with
		/// no reporting object, then opens the browser.
		/// </summary>
		internal void CMDBtn_OrderDataVolume(CMDApolloOrderAction action)
		{
			if (_om2bMM != null)
			{
				IDorroLorReporting pixiReporting = _om2bMM.GetIDorroLorReporting();

				if (pixiReporting != null)
				{
					if (action == CMDApolloOrderAction.Booked)
					{
						pixiReporting.SendMobileContractBooked();
					}
					else if (action == CMDApolloOrderAction.Reactivated)
					{
						pixiReporting.SendMobileContractReactivated();
					}
				}

				bool res = _om2bMM.BrowserOfflineStart(BrowserApolloURL);
			}
		}

		public void UpdateState(VMDMain mainState)
		{
			lock (_stateLock)
			{
				// The best connection comes from the snapshot itself, so each call reflects only
				// the state that was passed in.
				VMDConnection defaultConnection = GetDefaultConnection(mainState);
				UpdateApolloAndSpeedportState(defaultConnection, mainState);
			}
		}

		/// <summary>
		/// Returns without touching the view when there is no connection. The panel switch happens
		/// only when Apollo is available and volume data exists. The ApolloData panel is collapsed
		/// first, so only the no-data states make it visible again, and states not listed leave it
		/// collapsed.
		/// </summary>
		private void UpdateApolloAndSpeedportState(VMDConnection conn, VMDMain mainState)
		{
			string profile = string.Empty;
			if (conn == null)
				return;

			if (mainState.IsConnectionUsingSpeedportLTE())
			{
				profile = MCommon.Helper.GetCostStateHelper.GetApolloCostCalculationProfile(MCommon.Helper.GetCostStateHelper.EconByHuawei_ETL) + Environment.NewLine + Environment.NewLine;
			}
			else if (mainState.IsConnectionUsingSpeedportLTE2())
			{
				profile = MCommon.Helper.GetCostStateHelper.GetApolloCostCalculationProfile(MCommon.Helper.GetCostStateHelper.EconByStarwind) + Environment.NewLine + Environment.NewLine;
			}

			if (conn.IsApolloAvailable() && conn.MobileVolumeData != null)
			{
				VMDMobileVolumeData mvd = conn.MobileVolumeData;

				VMMobileVolumeState state = mainState.FindApolloState();

				vm.ApolloData_Visibility.Value = Visibility.Collapsed;

				switch (state)
				{
					case VMMobileVolumeState.Chargable:
						// Unlike the other cases, this one takes pass name and total charge from
						// the cut-off values of the main state rather than from the volume data.
						this.ShownVolumenNotification(VolumenNotification.volumeconsumed, mainState.CutOff_LastPassName, mvd.ValidityPeriod, mvd.GetRemainingTime(), mainState.CutOff_TotalChargeStr);
						break;
					case VMMobileVolumeState.Charged:
						{
							this.conn_ID_4_Over80_Percent_Consent = conn.GetIdentifier4eConnectionType();
							ShowOverEightyConsent(mvd, conn, mainState);
							break;
						}
					case VMMobileVolumeState.ActiveSpeed:
						this.ShowCircularProgress(false, mvd);
						break;
					case VMMobileVolumeState.Roaming:
						this.vm.roamingCost.Value = mvd.TotalChargeStr;
						this.ShowRoaming(mvd.LastUpdate);
						break;
					case VMMobileVolumeState.LowSpeed:
						this.ShowCircularProgress(true, mvd);
						break;
					case VMMobileVolumeState.StepDown80Wait3Days:
						this.ShownVolumenNotification(VolumenNotification.stepdown, mvd.PassName, mvd.ValidityPeriod, mvd.GetRemainingTime(), string.Empty);
						break;
					// Both the 80% warning state and the exceeded budget show the no-data panel.
					case VMMobileVolumeState.stepDown_Warning_80:
						this.ShowNoDataAvailabelNotification(mvd);
						break;
					case VMMobileVolumeState.BudgetExceeded:
						this.ShowNoDataAvailabelNotification(mvd);
						break;
				}
			}
		}

		/// <summary>
		/// Hides the buttons, progress, roaming and notification and shows only the ApolloData
		/// panel with a fixed header and an empty connection line.
		/// </summary>
		private void ShowNoDataAvailabelNotification(VMDMobileVolumeData mvd)
		{
			_doOnGuiDispatcher.Invoke(new Action(delegate ()
			{
				vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Collapsed;
				vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Collapsed;
				vm.CircularProgressVisibility.Value = Visibility.Collapsed;
				vm.RoamingVisibility.Value = Visibility.Collapsed;
				vm.VolumenNotificationVisibility.Value = Visibility.Collapsed;
				vm.ApolloData_Visibility.Value = Visibility.Visible;
				DateTime lasupdate = mvd.LastUpdate.ToLocalTime();
				DateTime nextupdate = mvd.NextUpdate.ToLocalTime();
				vm.headerCapitation.Value = "Datenvolumen";
				vm.headerConnection.Value= "";
			}));
		}

		/// <summary>
		/// If Perc80Shown is null or true, the normal progress view is shown; only an explicit
		/// false shows the warning with its consent button, so the warning disappears once main
		/// management records the consent.
		/// </summary>
		private void ShowOverEightyConsent(VMDMobileVolumeData mvd, VMDConnection conn, VMDMain mainState)
		{
			bool? isperc80Shown = mainState.Perc80Shown;
			if (!isperc80Shown.HasValue || isperc80Shown == true)
			{
				ShowCircularProgress(false, mvd);
			}
			else
			{
				this.ShownVolumenNotification(VolumenNotification.stepDown_Warning_80, mvd.PassName, mvd.ValidityPeriod, mvd.GetRemainingTime(), string.Empty);
			}
		}

		private void ShownVolumenNotification(VolumenNotification notificationtype, string passName, VMValidityPeriod validityPeriod, string remainingTime, string totalChargeStr)
		{
			// First collapses every button and panel, then re-enables only those that belong to
			// the notification type.
			_doOnGuiDispatcher.Invoke(new Action(delegate ()
			{
				vm.Btn_Order_DataVolumen_TotalCharge_Visibility.Value = Visibility.Collapsed;
				vm.CircularProgressVisibility.Value = Visibility.Collapsed;
				vm.RoamingVisibility.Value = Visibility.Collapsed;
				vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Collapsed;
				vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Collapsed;
				vm.headerCapitation.Value = "Benachr.";
				vm.headerConnection.Value = passName;
				if (notificationtype == VolumenNotification.stepdown || notificationtype == VolumenNotification.stepDown_Warning_80)
				{
					// Default text for validity periods not listed below; for OneDay the remaining
					// time is appended with no separator.
					string validity = "Gültigkeit abgelaufen";
					switch (validityPeriod)
					{
						case VMValidityPeriod.OneDay:
							validity = "Verbrauch am folgenden Tag" + remainingTime;
							break;
						case VMValidityPeriod.UntilNextMonday:
							validity = "Verbrauch bis zum nächsten Mo";
							break;
						case VMValidityPeriod.TodoDebug:
							validity = "verbleibend";
							break;
						default:
							break;
					}


					string notificationMsgText = string.Empty;
					// The validity text is computed for both types but is appended only to the
					// stepdown message.
					if (notificationtype == VolumenNotification.stepdown)
					{
						vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Collapsed;
						vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Visible;
						vm.VolumenNotificationVisibility.Value = Visibility.Visible;
						notificationMsgText = $"Die Karte ist verbraucht. Sie können nun für einen vergünstigten Tarif neu buchen.{Environment.NewLine}{validity}";
					}
					else if (notificationtype == VolumenNotification.stepDown_Warning_80)
					{
						vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Visible;
						vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Collapsed;
						vm.VolumenNotificationVisibility.Value = Visibility.Visible;
						notificationMsgText = string.Format(
							"Die Karte ist verbraucht.{0}" +
							"Ein Upgrade auf ein größeres Datenvolumen in Verbindung mit der Nutzung einer mobilen Anwendung ist nicht mehr möglich.{1}{2}" +
							"Bitte beachten Sie, dass für Datenleistungen die Ihrem letzten Vertrag entsprechen und über den regulären Verbrauch hinausgehen weitere Kosten entstehen können.",
							Environment.NewLine, Environment.NewLine, Environment.NewLine);
					}

					vm.VolumennotificationText.Value = notificationMsgText;
					vm.VolumenNotificationImageSource.Value = ObmeRia.View.Helper.ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.MOB_CARD_ALARM);
				}
				else if (notificationtype == VolumenNotification.volumeconsumed)
				{
					vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Collapsed;
					vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Visible;
					vm.VolumenNotificationVisibility.Value = Visibility.Visible;
					// An empty charge shows the normal order button; a non-empty charge is put
					// into the text and swaps in the total-charge button.
					if (string.IsNullOrEmpty(totalChargeStr))
					{
						vm.VolumennotificationText.Value = "Für Ihre mobilen Datendienste ist die oben aufgeführte Aufspielgebühr gemäß gültiger Preisliste entstanden. Sie können nun einen vergünstigten Tarif buchen.";
						vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Visible;
						vm.Btn_Order_DataVolumen_TotalCharge_Visibility.Value = Visibility.Collapsed;
					}
					else
					{
						vm.VolumennotificationText.Value = "Ihr Vertrag bis 10 GB ist erneut belastet worden, weil Ihr Datenlimit ohne weitere Freischaltung dafür nicht ausreichte. Beachten Sie, dass für diese bis zu 10 GB Datenleistung "
							+ totalChargeStr + " € monatlich vom Konto abgebucht werden, solange Sie diese Datenleistung im Ausland nutzen. Vermeiden Sie Überraschungen: Überschüttung auf den vergünstigten 50 GB Vertrag.";
						vm.Btn_Order_DataVolumen_TotalCharge_Visibility.Value = Visibility.Visible;
						vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Collapsed;
					}
					vm.VolumenNotificationImageSource.Value = ObmeRia.View.Helper.ImageLoaderExt.GetImageFromEnum(ObmeRia.View.Helper.ImagesEnum.MOB_CARD_ALARM_ROAM);
				}
			}));
		}

		/// <summary>
		/// Formats how long ago the local time lies. Examples: 45 s gives "jetzt"; exactly 60 s
		/// gives "01:00 Min"; 3 min 20 s gives "03:20 Min"; 2 h 5 min gives "02:05"; 1 day 4 h
		/// gives "1 Tage". A zero or future time yields an empty string. Backslashes escape literal
		/// characters in the TimeSpan custom format.
		/// </summary>
		private string GetLastUpdateDurationStr(DateTime lastUpdateLocatTime)
		{
			string retval = string.Empty;


			TimeSpan diff = DateTime.Now - lastUpdateLocatTime;
			if (60 > diff.TotalSeconds && diff.TotalSeconds > 0)
			{
				retval = "jetzt";
			}
			else if (diff.TotalMinutes > 0)
			{
				if (diff.Days > 0)
				{
					retval = diff.ToString("d\\ \\T\\a\\g\\e");
				}
				else if (diff.Hours > 0)
				{
					retval = diff.ToString("hh\\:mm");
				}
				else
					retval = diff.ToString("mm\\:ss\\ \\M\\i\\n");
			}
			return retval;
		}

		private void StartLastUpdated_Timer(DateTime lastUpdate)
		{
			_lastUpdateRefreshBase = lastUpdate.ToLocalTime();
			// Runs on a timer thread and reads _lastUpdateRefreshBase at every tick, then posts
			// the text to the GUI.
			void myTimerDelegate(object o)
			{
				string TimeStr = GetLastUpdateDurationStr(_lastUpdateRefreshBase);
				_doOnGuiDispatcher.Invoke(new Action(delegate ()
				{
					vm.updateTime.Value = TimeStr;
				}));
			}
			TimerCallback del = new TimerCallback(myTimerDelegate);
			lock (_lock_timerRefreshConnections)
			{
				if (_timerRefreshConnections == null)
				{
					// The first tick comes after 50 ms, then one follows every _refreshTimeMs.
					_timerRefreshConnections = new Timer(del, null, 50, _refreshTimeMs);
				}
				else
				{
					// With a timer already running, the text is refreshed once right away instead
					// of creating a second timer.
					del(null);
				}
			}
		}

		private void ShowRoaming(DateTime lastUpdate)
		{
			_doOnGuiDispatcher.Invoke(new Action(delegate ()
			{
				vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Collapsed;
				vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Collapsed;
				vm.CircularProgressVisibility.Value = Visibility.Collapsed;
				vm.RoamingVisibility.Value = Visibility.Visible;
				vm.VolumenNotificationVisibility.Value = Visibility.Collapsed;
				this.StartLastUpdated_Timer(lastUpdate);
			}));
		}

		/// <summary>
		/// Blue marks LowSpeed (true); magenta marks ActiveSpeed and a Charged state without
		/// warning. Progress and description follow in separate dispatcher calls.
		/// </summary>
		private void ShowCircularProgress(bool isSpeedOn, VMDMobileVolumeData mvd)
		{
			this._doOnGuiDispatcher.Invoke(new Action(delegate ()
			{
				vm.Btn_Consent_80_Percent_OK_Visibility.Value = Visibility.Collapsed;
				vm.Btn_Order_DataVolumen_Normal_Visibility.Value = Visibility.Collapsed;
				vm.CircularProgressVisibility.Value = Visibility.Visible;
				vm.RoamingVisibility.Value = Visibility.Collapsed;
				vm.VolumenNotificationVisibility.Value = Visibility.Collapsed;
				vm.headerCapitation.Value = "Benachr.";
				vm.headerConnection.Value = mvd.PassName;
				if (isSpeedOn)
				{
					vm.progressColor.Value = vm.BlueBrush;
				}
				else
				{
					vm.progressColor.Value = vm.MagentaBrush;
				}
			}));

			this.SetProgressBar(mvd);
			this.SetDescriptionText(mvd, mvd.GetRemainingTime(), mvd.UsedVolume, mvd.LastUpdate);
		}

		private void SetDescriptionText(VMDMobileVolumeData mvd, string remainingTimeStr, long usedVolume, DateTime lastUpdate)
		{
			_doOnGuiDispatcher.Invoke(new Action(delegate ()
			{
				// Bytes to GB with two decimals: for example 5368709120 / 1024³ = 5.00, giving
				// "5.00 GB" with the current culture's separator. The remaining volume is initial
				// minus used.
				vm.dataVolumen.Value = (mvd.InitialVolume / 1024d / 1024d / 1024d).ToString("F2") + " GB";
				vm.remainingTime.Value = remainingTimeStr;
				vm.remainingDataVolumen.Value = ((mvd.InitialVolume - mvd.UsedVolume) / 1024d / 1024d / 1024d).ToString("F2") + " GB";
				this.StartLastUpdated_Timer(lastUpdate);
			}));
		}

		private void SetProgressBar(VMDMobileVolumeData mvd)
		{
			_doOnGuiDispatcher.Invoke(new Action(delegate ()
			{
				long usedPercentage = mvd.UsedPercentage;

				string usedVolume = mvd.UsedVolumeStr;
				string initialVolume = mvd.InitialVolumeStr;

				// The value is set and the layout forced only when the percentage actually
				// changed.
				if (vm.pusedDataVolumen.Value != usedPercentage)
				{
					vm.pusedDataVolumen.Value = usedPercentage;
					vm.ApolloProgress.UpdateLayout();
				}

				// A negative used volume is treated as unknown and blanks all four labels.
				// Otherwise bytes become whole MB, for example 1572864000 / 1024² = 1500, giving
				// "1500".
				if (mvd.UsedVolume >= 0)
				{
					double data = System.Math.Round(mvd.UsedVolume / 1024d / 1024d);
					vm.progressUsedDataVolumen.Value = data.ToString("F0");
					vm.progressCurrentValueUnit.Value = "MB";

					data = System.Math.Round(mvd.InitialVolume / 1024d / 1024d);
					vm.progressDataVolumen.Value = data.ToString("F0");
					vm.progressMaxValueUnit.Value = "MB";
				}
				else
				{
					vm.progressDataVolumen.Value = "";
					vm.progressMaxValueUnit.Value = "";
					vm.progressUsedDataVolumen.Value = "";
					vm.progressCurrentValueUnit.Value = "";
				}
			}));
		}

		private VMDConnection GetDefaultConnection(VMDMain mainState)
		{
			VMDConnection connection = mainState.bestConnVMD;

			return connection;
		}

		/// <summary>
		/// Returns false when the snapshot has no HTTP info for the non-TR-064 gateway; otherwise
		/// IPMacHelper classifies the router.
		/// </summary>
		private bool IsConnectionUsingSpeedportLTE(VMDMain mainState)
		{
			bool result = false;
			HttpInfo httpInfo = GetHttpInfoForConnection(mainState);
			if (httpInfo != null)
			{
				result = IPMacHelper.IsSpeedportLTERouter(httpInfo);
			}
			return result;
		}

		private bool IsConnectionUsingSpeedportLTE2(VMDMain mainState)
		{
			bool result = false;
			HttpInfo httpInfo = GetHttpInfoForConnection(mainState);
			if (httpInfo != null)
			{
				result = IPMacHelper.IsSpeedportLTE2_Router(httpInfo);
			}
			return result;
		}

		private HttpInfo GetHttpInfoForConnection(VMDMain mainState)
		{
			return mainState.nonTR64GW_HttpInfo;
		}

		/// <summary>
		/// Callback that BlockClosing invokes; a false argument does nothing, and a dialog already
		/// open is not opened again. Unless discarding is confirmed, closing stays blocked.
		/// Exceptions are logged and rethrown, and the finally block still clears the dialog flag.
		/// </summary>
		void HandleClosingBlocked(bool isBlock)
		{
			if (!isBlock)
				return;

			if (isshowBlockDlg)
				return;

			isshowBlockDlg = true;
			try
			{
				if (DlgOM_om_exit_overlay.Show(this.SafeOwner())
					== DlgOM_om_exit_overlayResult.DiscardingConfirmed)
				{
					wrap_FreeClosing();

					ignore_unsaved_changes = true;
				}
			}
			catch (Exception e)
			{
				OutputHelper.WriteLine(string.Format("Exception of VMLCardWLTE:tc - not important: {0}", e.ToString()));
				throw;
			}
			finally
			{
				isshowBlockDlg = false;
			}
		}
	}
}
