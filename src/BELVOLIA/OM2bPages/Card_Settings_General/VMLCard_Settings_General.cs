/*
 * Runs a general settings page that switches between settings panels, mirrors configuration flags
 * into checkboxes and writes user changes back, renders the application-update state, and shows
 * live upload and download rates. OnSetActive fetches the configuration and subscribes to
 * main-state, notification-config and deskband visibility events, and OnKillActive removes those
 * subscriptions unless PreventKillAction vetoes leaving. OnInitPage creates a
 * VMLBandwidth4TransferRate whose three callbacks feed chart samples, rate texts and resets back
 * into this class, and OnCleanupPage stops it. Main-state changes go through the GUI dispatcher
 * into UpdateState, which keeps router transfer-rate scanning on while the bandwidth panel is
 * current and rebuilds the update panel. OnLoaded reads _iconfig directly, so it relies on
 * OnSetActive having assigned it first.
 */
using System;
using System.Diagnostics;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using DlgManagerNS;

using Fendavel.CommonUtils;
using Fendavel.Deskband;
using Fendavel.DeskbandUtilities;
using Fendavel.MCommon;
using Fendavel.MSystemHlp.OS;
using Fendavel.Transferrate;

using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View;
using ObmeRia.View.AttachedProperties;
using ObmeRia.View.Helper;

using BELVOLIA.Shared.View.Helper;

using Action = System.Action;

namespace BELVOLIA.OM2bPages.Card_Settings_General
{
	internal class VMLCard_Settings_General:VMLOM2PageBase<VMLCard_Settings_General, VMCard_Settings_General>
	{
		/// <summary>
		/// Set once the user confirms discarding in the exit dialog; after that neither
		/// wrap_BlockClosing nor PreventKillAction blocks again.
		/// </summary>
		private bool ignore_unsaved_changes;
		/// <summary>
		/// True while the exit dialog is open, so a second request from PreventKillAction or
		/// ClosingBlocked does not open another one; both reset it in a finally block so a throwing
		/// dialog does not leave it set.
		/// </summary>
		private volatile bool isshowBlockDlg = false;
		/// <summary>
		/// Set by wrap_BlockClosing and cleared by wrap_FreeClosing; PreventKillAction only shows
		/// the dialog while this is true.
		/// </summary>
		private volatile bool killblocking;
		Fendavel.Deskband.DeskbandManager _deskbandManager;
		/// <summary>
		/// Kept in a field so OnKillActive can remove the exact delegate instance that OnSetActive
		/// added; a new lambda would not match and would stay subscribed.
		/// </summary>
		EventHandler<Fendavel.Deskband.DeskbandManager.DeskbandVisibility> _deskbandVisibilityHandler;
		/// <summary>
		/// Assigned in OnSetActive; AppUpdate_UpdateState tolerates it being null, but OnLoaded and
		/// the notification code dereference it.
		/// </summary>
		IConfiguration _iconfig;
		private IBandWidthTransferer _managBandwidth;
		/// <summary>
		/// Last non-negative samples, substituted when the observer reports both values negative;
		/// ResetBwCtrlManagerValues sets both back to 0.
		/// </summary>
		private double _last_upload;
		private double _last_download;
		/// <summary>
		/// The four texts chosen by UpdateContecionText4Bandwith for the current source; the
		/// notConnected path leaves them untouched, so they keep the last connected values.
		/// </summary>
		private string strConnectionTextUpload;
		private string strConnectionTextUploadSecond;
		private string strConnectionTextDownload;
		private string strConnectionTextDownloadSecond;

		public VMLCard_Settings_General() : base(PageIDApp.Card_Settings_General)
		{
		}

		#region Overrides of VMLPageBase
		public override void OnInitPage()
		{
			base.OnInitPage();

			// The observer reports back through the three callbacks: a reset, per-connection rates
			// together with their source, and chart samples with an interval.
			_managBandwidth = new VMLBandwidth4TransferRate(_om2bMM as ITAHMAppModelMain, ResetBwCtrlManagerValues, SetBwInetConnBitValues, SetBwCtrlManagerValues);
			// Resetting before observation starts gives both charts 25 zero entries and "-" texts
			// before the first real sample arrives.
			ResetBwCtrlManagerValues();
		    _managBandwidth.StartBandwidthOberservation();

			// The current snapshot is applied immediately because the MainStateChanged
			// subscription is only made later in OnSetActive.
			var st = _om2bMM.MainState_Snap;
			UpdateState(st);

			// Paired with UnregisterQueryCancelTarget in OnCleanupPage.
			_appxWindowHandling.RegisterQueryCancelTarget(this);
		}
		public override void OnCleanupPage()
		{
			// Stops the observer started in OnInitPage so its callbacks stop writing to the charts
			// and texts.
			_managBandwidth.StopBandwidthOberservation();

			var res = _appxWindowHandling.UnregisterQueryCancelTarget(this);

			base.OnCleanupPage();
		}

		public override void OnLoaded()
		{
			if (_param != null)
			{
				if (AppParam.StartOMUpdate)
				{
					setSelectionForUpdate();
				}

				if (AppParam._OM2b_PageSwitch_deeplink == PageIDApp.Card_Settings_General)
				{
					// The tag is lower-cased before the search, so any casing of "bandwidth"
					// matches; the tag must be a string here, because `as string` yields null for
					// anything else and ToLower would then throw.
					if (((AppParam._OM2b_PageSwitch_deeplinkTag as string).ToLower()).Contains("bandwidth"))
					{
						vm.currentPageState = OM2ListItemSettings.ItemSpeedportInfo.bandwidth;
						switchToSelectedState(OM2ListItemSettings.ItemSpeedportInfo.bandwidth);
					}
					// Clearing the deep link makes it apply only once, not on every later load.
					AppParam._OM2b_PageSwitch_deeplink = PageIDApp.nothing;
					AppParam._OM2b_PageSwitch_deeplinkTag = null;
				}
			}

			// Init the Tab item selected
			if (vm.SettingsGeneralList != null && vm.SettingsGeneralList.Count > 0)
			{
				// Maps the current panel to a fixed list position (0, 2, 4, 6 or 8); any other
				// state leaves the selection as it was.
				if (vm.currentPageState == OM2ListItemSettings.ItemSpeedportInfo.notification)
					vm._Setttings_GeneralListbox.SelectedItem = vm.SettingsGeneralList.ElementAt(2);
				else if (vm.currentPageState == OM2ListItemSettings.ItemSpeedportInfo.dataprivacy)
					vm._Setttings_GeneralListbox.SelectedItem = vm.SettingsGeneralList.ElementAt(4);
				else if (vm.currentPageState == OM2ListItemSettings.ItemSpeedportInfo.ApplikationStart)
					vm._Setttings_GeneralListbox.SelectedItem = vm.SettingsGeneralList.ElementAt(0);
				else if (vm.currentPageState == OM2ListItemSettings.ItemSpeedportInfo.update)
					vm._Setttings_GeneralListbox.SelectedItem = vm.SettingsGeneralList.ElementAt(6);
				else if (vm.currentPageState == OM2ListItemSettings.ItemSpeedportInfo.bandwidth)
					vm._Setttings_GeneralListbox.SelectedItem = vm.SettingsGeneralList.ElementAt(8);
			}

			// Initialize Autostart  
			if (!(_iconfig.StartOnWindowsStart))
				vm.isAutoStart_IsChecked.Value = false;
			else
				vm.isAutoStart_IsChecked.Value = true;

			// Initialize Data Privacy 
			if (!(_iconfig.UsageDataReportingEnabled))
				vm.isDataPrivacy_IsChecked.Value = false;
			else
				vm.isDataPrivacy_IsChecked.Value = true;

			// Reapplies the main state after the selection and checkboxes are set.
			var st = _om2bMM.MainState_Snap;
			UpdateState(st);
		}

		private void setSelectionForUpdate()
		{
			// If the wrapper exists but its ListBox has not been created yet, the selection is
			// retried from the wrapper's Loaded event; with no wrapper at all nothing happens.
			if (vm._Setttings_GeneralListbox == null || vm._Setttings_GeneralListbox.ListBox == null)
			{
				if (vm._Setttings_GeneralListbox != null)
				{
					vm._Setttings_GeneralListbox.Loaded += _Setttings_GeneralListbox_Loaded;
				}
				return;
			}

			// Selects the first item whose SpeedportInfo is update, by its index, and shows that
			// panel; later matches are ignored.
			if (vm._Setttings_GeneralListbox.ListBox.HasItems)
			{
				foreach (var item in vm._Setttings_GeneralListbox.ListBox.Items)
				{
					var is_rec = item as MViewType<OM2ListItemSettings>;
					if (is_rec != null && is_rec.Value != null && is_rec.Value.SpeedportInfo == OM2ListItemSettings.ItemSpeedportInfo.update)
					{
						vm._Setttings_GeneralListbox.ListBox.SelectedIndex = vm._Setttings_GeneralListbox.ListBox.Items.IndexOf(item);
						switchToSelectedState(OM2ListItemSettings.ItemSpeedportInfo.update);
						break;
					}
				}
			}
		}

		private void _Setttings_GeneralListbox_Loaded(object sender, RoutedEventArgs e)
		{
			// Unsubscribing first makes the retry run only once, even if the control is loaded
			// again.
			vm._Setttings_GeneralListbox.Loaded -= _Setttings_GeneralListbox_Loaded;
			setSelectionForUpdate();
		}

		/// <summary>
		/// Remembers whether the autostart entry was selected before UpdateAutostart replaces its
		/// value, so the selection can be restored afterwards.
		/// </summary>
		bool isAutStartSelected;

		public override bool OnSetActive()
		{
			// Must run before the calls below, since UpdateAutostart and
			// UpdateNotificationCheckBoxState read _iconfig.
			_iconfig = _om2bMM.GetIConfiguration();

			UpdateAutostart();
			UpdateNotificationCheckBoxState();

			var st = _om2bMM.MainState_Snap;
			UpdateState(st);

			// Each subscription made here has a matching removal in OnKillActive.
			_om2bMM.GetMainStateMgmt().MainStateChanged += VMLCard_Settings_General_MainStateChanged;
			_iconfig.Notif_StartupOnline_config_Changed += Settings_Genera_Notif_StartupOnline_config_Changed;

			_deskbandManager = Fendavel.Deskband.DeskbandManager.GetInstance();

			// A NullReferenceException from the deskband manager leaves the checkbox unchecked
			// instead of failing activation.
			try
			{
				_deskbandVisibilityHandler = (o, visib) => vm.isBandwidth_IsChecked.Value = visib.IsVisible;
				_deskbandManager.DeskbandVisibilityChanged += _deskbandVisibilityHandler;
				vm.isBandwidth_IsChecked.Value = _deskbandManager.IsDeskbandVisible();
			}
			catch (NullReferenceException)
			{
				vm.isBandwidth_IsChecked.Value = false;
			}

			return base.OnSetActive();
		}

		private void Settings_Genera_Notif_StartupOnline_config_Changed(object sender, EventArgs e)
		{
			// Refreshes only when event arguments are supplied; a null EventArgs is ignored.
			if(e != null)
			{
				UpdateNotificationCheckBoxState();
			}
		}

		public override void OnShowPage()
		{
			base.OnShowPage();
		}

		public override bool OnKillActive()
		{
			// When leaving is vetoed, the page stays active and every subscription is kept.
			if (PreventKillAction())
				return false;

			// _deskbandManager stays null if OnSetActive never ran.
			if (_deskbandManager != null)
			{
				_deskbandManager.DeskbandVisibilityChanged -= _deskbandVisibilityHandler;
			}

			_om2bMM.GetMainStateMgmt().MainStateChanged -= VMLCard_Settings_General_MainStateChanged;
			_iconfig.Notif_StartupOnline_config_Changed -= Settings_Genera_Notif_StartupOnline_config_Changed;

			return base.OnKillActive();
		}

		/// <summary>
		/// Collapses all six panels; switchToSelectedState calls this first so only one panel is
		/// visible at a time.
		/// </summary>
		void HideContentForAll()
		{
			vm.BrowserStart_Visisbility.Value = Visibility.Collapsed;
			vm.DataPrivacy_Visisbility.Value = Visibility.Collapsed;
			vm.CB_isAutoStart_Visisbility.Value = Visibility.Collapsed;
			vm.AppUpdate_Visibility.Value = Visibility.Collapsed;
			vm.Notification_Visibility.Value = Visibility.Collapsed;
			vm.Bandwidth_Visisbility.Value = Visibility.Collapsed;
		}

		internal void switchToSelectedState(OM2ListItemSettings.ItemSpeedportInfo ItemSpeedportInfo)
		{
			// Values without a case do nothing and leave currentPageState unchanged.
			switch (ItemSpeedportInfo)
			{
				case OM2ListItemSettings.ItemSpeedportInfo.ApplikationStart:
					HideContentForAll();
					vm.CB_isAutoStart_Visisbility.Value = Visibility.Visible;
					vm.currentPageState = ItemSpeedportInfo;
					break;
				case OM2ListItemSettings.ItemSpeedportInfo.dataprivacy:
					HideContentForAll();
					vm.DataPrivacy_Visisbility.Value = Visibility.Visible;
					vm.currentPageState = ItemSpeedportInfo;
					break;
				case OM2ListItemSettings.ItemSpeedportInfo.update:
					HideContentForAll();
					vm.AppUpdate_Visibility.Value = Visibility.Visible;
					vm.currentPageState = ItemSpeedportInfo;
					break;
				case OM2ListItemSettings.ItemSpeedportInfo.notification:
					HideContentForAll();
					vm.Notification_Visibility.Value = Visibility.Visible;
					vm.currentPageState = ItemSpeedportInfo;
					break;
				case OM2ListItemSettings.ItemSpeedportInfo.bandwidth:
					HideContentForAll();
					vm.Bandwidth_Visisbility.Value = Visibility.Visible;
					vm.currentPageState = ItemSpeedportInfo;
					// Only the bandwidth panel turns router scanning on; this method never turns
					// it off.
					_om2bMM.GetMainStateMgmt().SetRouterTransferRateScanning(true);
					break;
				default:
					break;
			}
		}

		private void UpdateAutostart()
		{
			if (vm != null)
			{
				// The selection is captured before AutoStartItem gets a new value below, because
				// the old selection would refer to the replaced entry.
				if (vm._Setttings_GeneralListbox != null && vm._Setttings_GeneralListbox.SelectedItem != null)
				{
					if (vm._Setttings_GeneralListbox.SelectedItem.Equals(vm.AutoStartItem))
						isAutStartSelected = true;
					else isAutStartSelected = false;
				}

				// The subtitle shows the OFF text unless StartOnWindowsStart is set.
				string ont = LocRes_Assembly.StartMRE_OFF;
				if (_iconfig.StartOnWindowsStart)
					ont = LocRes_Assembly.StartMRE_ON;

				vm.AutoStartItem.Value = new OM2ListItemSettings(LocRes_Assembly.Setttings_GeneralStart,
				ont, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.ApplikationStart);

				// Reselects the rebuilt entry so the list does not lose the autostart selection.
				if (vm._Setttings_GeneralListbox != null && isAutStartSelected)
				{
					vm._Setttings_GeneralListbox.SelectedItem = vm.AutoStartItem;
				}
			}
		}

		public void StartURL_changed()
		{
			UpdateAutostart();
		}

		public void DataPrivacy_IsChecked_changed(bool isChecked)
		{
			// Writes only when the value differs, so an unchanged checkbox does not set the
			// configuration again.
			_doOnGuiDispatcher.Invoke(new Action(() =>
			{
				if (_iconfig.UsageDataReportingEnabled == isChecked) // check if is changed to avoid unnecessary enumeration
				{
					return;
				}
				_iconfig.UsageDataReportingEnabled = isChecked;
			}));
		}

		public void AutoStart_IsChecked_changed(bool isChecked)
		{
			_doOnGuiDispatcher.Invoke(new Action(() =>
			{
				var item = vm.AutoStartItem.Value;

				// The stored flag and list entry change only when the autostart registration
				// reports success; on false the configuration keeps its old value.
				if (_iconfig.SetStartOnWindowsStartInUserAutostart(isChecked))
				{
					_iconfig.StartOnWindowsStart = isChecked;
					UpdateAutostart();
				}
			}));
		}

		internal void IsNotitication_IsChecked_changed(bool isChecked)
		{
			// Reads the configuration fresh from _om2bMM, while UpdateNotificationCheckBoxState
			// reads _iconfig.
			var iconfig = _om2bMM.GetIConfiguration();
			_doOnGuiDispatcher.Invoke(new Action(() =>
			{
				if (iconfig.Notif_StartupOnline == isChecked) // check if is changed to avoid unnecessary enumeration
				{
					return;
				}

				iconfig.Notif_StartupOnline = isChecked;
				UpdateNotificationCheckBoxState();
			}));
		}

		/// <summary>
		/// Copies Notif_StartupOnline into the checkbox and picks the active or inactive subtitle;
		/// requires NotificationItem.Value to be set.
		/// </summary>
		private void UpdateNotificationCheckBoxState()
		{
			vm.isNotitication_IsChecked.Value = _iconfig.Notif_StartupOnline;

			if (_iconfig.Notif_StartupOnline == true)
			{
				vm.NotificationItem.Value.mvItemHeaderValue_1.Value = LocRes_Assembly.Setttings_NotificationActive;
			}
			else
			{
				vm.NotificationItem.Value.mvItemHeaderValue_1.Value = LocRes_Assembly.Setttings_NotificationInactive;
			}
		}

		void wrap_BlockClosing()
		{
			// Does nothing once discarding was confirmed; otherwise arms PreventKillAction and
			// hands ClosingBlocked to BlockClosing.
			if (ignore_unsaved_changes)
				return;

			killblocking = true;
			BlockClosing(ClosingBlocked);
		}

		void wrap_FreeClosing()
		{
			killblocking = false;
			FreeClosing();
		}

		/// <summary>
		/// Returns false to allow leaving when discarding was already confirmed or no blocking is
		/// armed, and true while the dialog is open. Otherwise the dialog decides: confirming the
		/// discard frees closing, sets ignore_unsaved_changes and allows leaving, while any other
		/// result blocks.
		/// </summary>
		private bool PreventKillAction()
		{
			if (ignore_unsaved_changes)
				return false;

			if (!killblocking)
				return false;

			if (isshowBlockDlg) // ... wait until you can again start show dialog
				return true;

			isshowBlockDlg = true;
			try
			{
				if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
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

		private void VMLCard_Settings_General_MainStateChanged(object sender, VMDMainStateEventArgs e)
		{
			// The handler runs the update through the GUI dispatcher, so UpdateState always
			// touches the bindings from there.
			_doOnGuiDispatcher.Invoke(new Action(() =>
			{
				UpdateState(e._newState);
			}));
		}

		private void UpdateState(VMDMain state)
		{
			// A null state is ignored entirely, including the update panel.
			if (state == null)
				return;

			// If the main state reports scanning off while the bandwidth panel is current,
			// scanning is requested again.
			if (vm.currentPageState == OM2ListItemSettings.ItemSpeedportInfo.bandwidth)
			{
				if (state.RouterTransferRateScanning == false)
					_om2bMM.GetMainStateMgmt().SetRouterTransferRateScanning(true);
			}

			this.AppUpdate_UpdateState(state, this._iconfig);
		}

		/// <summary>
		/// Picks the two text lines per rate source; each connected source makes the rate rows
		/// visible and the values are copied out after the switch.
		/// </summary>
		private void UpdateContecionText4Bandwith(TransferRate_Source transferRateSource)
		{
			switch (transferRateSource)
			{
				case TransferRate_Source.TR64SpeedPort:
					vm.Down_Upload_Data_Available_Visisbility.Value = Visibility.Visible;
					strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
					strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtSpeedportLAN;
					strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
					strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtSpeedportLAN;
					break;
				case TransferRate_Source.SOURCE_SPEEDPORT_WIFI:
					vm.Down_Upload_Data_Available_Visisbility.Value = Visibility.Visible;
					strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
					strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtSpeedportWLAN;
					strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
					strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtSpeedportWLAN;
					break;
				case TransferRate_Source.lanConn:
					vm.Down_Upload_Data_Available_Visisbility.Value = Visibility.Visible;
					strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
					strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtInetLAN;
					strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
					strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtInetLAN;
					break;
				case TransferRate_Source.wlanConn:
					vm.Down_Upload_Data_Available_Visisbility.Value = Visibility.Visible;
					strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
					strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtInetWLAN;
					strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
					strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtInetWLAN;
					break;
				case TransferRate_Source.otheConn:
					vm.Down_Upload_Data_Available_Visisbility.Value = Visibility.Visible;
					var st = _om2bMM.MainState_Snap;

					// For otheConn, the AtSpeedport texts are used only when IsApolloAvailable is
					// true and the connection is neither LAN nor WLAN; every other case, including
					// a missing snapshot, uses the AtInet texts.
					if (st != null && st.bestConnVMD != null)
					{
						if (st.bestConnVMD.IsApolloAvailable())
						{
							if (!st.bestConnVMD.IsLAN && !st.bestConnVMD.IsWlan)
							{
								strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
								strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtSpeedport;
								strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
								strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtSpeedport;
								// This break leaves the switch, skipping the AtInet assignments
								// below.
								break;
							}
						}

						strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
						strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtInet;
						strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
						strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtInet;
					}
					else
					{
						strConnectionTextDownload = LocRes_Assembly.Settings_BandwidthDownload;
						strConnectionTextDownloadSecond = LocRes_Assembly.Settings_BandwidthAtInet;
						strConnectionTextUpload = LocRes_Assembly.Settings_BandwidthUpload;
						strConnectionTextUploadSecond = LocRes_Assembly.Settings_BandwidthAtInet;
					}
					break;
				// Writes "-" to both main texts, hides the rows and returns early, so the
				// second-line texts keep their previous values.
				case TransferRate_Source.notConnected:
				default:
					vm.CurrentDownloadTextValue.Value = "-";
					vm.CurrentUploadTextValue.Value = "-";
					vm.Down_Upload_Data_Available_Visisbility.Value = Visibility.Hidden;
					return;
			}

			vm.CurrentDownloadTextValue.Value = strConnectionTextDownload;
			vm.CurrentDownloadSecondTextValue.Value = strConnectionTextDownloadSecond;
			vm.CurrentUploadTextValue.Value = strConnectionTextUpload;
			vm.CurrentUploadSecondTextValue.Value = strConnectionTextUploadSecond;
		}

		/// <summary>
		/// A chain of early returns decides the panel: no update data, Uninitialized, or
		/// NotAvailable without an update shows up to date; Check_Running shows the spinner;
		/// Success with an error code shows failure; Success without an update shows the last sync;
		/// anything else shows an available update.
		/// </summary>
		void AppUpdate_UpdateState(VMDMain state, IConfiguration config)
		{
			VMDApplicationUpdate update = state.AppUpdate;
			VMDAppBaseData appbase = state.AppBaseData;

			string current_version = string.Empty;
			string current_date = string.Empty;
			string latest_release = string.Empty;
			string last_update_string = string.Empty;
			// Stays the unformatted template unless appbase.Upgrade is true and a last check time
			// exists; only then is the date filled in.
			string last_update_string_mycode = LocRes_Assembly.Settings_CheckForUpdatesHintLastRun;
			bool last_update_string_mycode_upgraded = false;

			if (appbase != null)
			{
				current_version = appbase.Version;
				current_date = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_OMVersionVersionString, appbase.Date);
				last_update_string_mycode_upgraded = appbase.Upgrade == true;
			}

			// DateTime.MinValue means no check has been recorded, so both last-update strings stay
			// unfilled.
			if (config != null && config.LasobleNorUpdateCheck > DateTime.MinValue)
			{
				last_update_string = string.Format(LocRes_Assembly.Settings_CheckForUpdatesHintLastRun,
					config.LasobleNorUpdateCheck.ToString(LocRes_Assembly.OfflineUpdater_LocalStaticFirmwareTransferUserIntentDateFormat));
				if (last_update_string_mycode_upgraded == true)
				{
					last_update_string_mycode = string.Format(LocRes_Assembly.Settings_CheckForUpdatesHintLastRun,
						config.LasobleNorUpdateCheck.ToString(LocRes_Assembly.OfflineUpdater_LocalStaticFirmwareTransferUserIntentDateFormat));
				}
			}

			if (update != null)
			{
				if (!string.IsNullOrEmpty(update.ReleaseDate))
					latest_release = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_OMVersionVersionString, update.ReleaseDate);
			}

			if (update == null || update.UpdateSessionState == ApplicationUpdateSessionState.Uninitialized || (update.UpdateSessionState == ApplicationUpdateSessionState.NotAvailable && update.UpdateAvailable == false))
			{
				StopAnimation(vm.SpinnerUpdate);

				vm.AppUpdate_ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ImagesEnum_Login_Card_Settings_General_Application_Update_Uptodate); 
				vm.AppUpdate_HeaderText.Value = LocRes_Assembly.Settings_ApplicationUpdate_UptodateHeaderText;
				vm.AppUpdate_OMVersionText.Value = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_OMVersionVersionString, current_version, current_date);
				vm.AppUpdate_DescrVisibility.Value = Visibility.Collapsed;
				vm.AppUpdate_DescrHeaderText.Value = "";
				vm.AppUpdate_DescrText.Value = "";
				vm.AppUpdate_ActionButtonVisibility.Value = Visibility.Visible;
				vm.AppUpdate_ActionButtonText.Value = @"Update suchen";
				vm.AppUpdate_ActionButtonEnabled.Value = true;
				vm.CMDParam_AppUpdate_Action.Value = CMDUpdateAction.UpdateCheck;


				vm.UpdateItem.Value = new OM2ListItemSettings(LocRes_Assembly.Settings_CheckForUpdates, last_update_string_mycode, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update);

				return;
			}

			// The button is disabled while a check runs, and CMDParam_AppUpdate_Action keeps its
			// previous value.
			if (update.UpdateSessionState == ApplicationUpdateSessionState.Check_Running)
			{
				BeginAnimation(vm.SpinnerUpdate);

				vm.AppUpdate_ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ImagesEnum_Login_Card_Settings_General_Application_Update_Search);
				vm.AppUpdate_HeaderText.Value = LocRes_Assembly.Settings_ApplicationUpdate_UptodateHeaderText;
				vm.AppUpdate_OMVersionText.Value = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_OMVersionVersionString, current_version, current_date);
				vm.AppUpdate_DescrVisibility.Value = Visibility.Collapsed;
				vm.AppUpdate_DescrHeaderText.Value = "";
				vm.AppUpdate_DescrText.Value = "";
				vm.AppUpdate_ActionButtonVisibility.Value = Visibility.Visible;
				vm.AppUpdate_ActionButtonText.Value = LocRes_Assembly.Settings_ApplicationUpdate_Running;
				vm.AppUpdate_ActionButtonEnabled.Value = false;

				vm.UpdateItem.Value = new OM2ListItemSettings(LocRes_Assembly.Settings_CheckForUpdates, LocRes_Assembly.Settings_ApplicationUpdate_Running, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update);

				return;
			}

			if (update.UpdateSessionState == ApplicationUpdateSessionState.Success && update.ErrorCode != SystemErrorCodes.ERROR_SUCCESS)
			{
				var image = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ImagesEnum_Login_Card_Settings_General_Application_Update_Failure);
				StopAnimation(vm.SpinnerUpdate);

				vm.AppUpdate_ImageSrc.Value = image;
				// The need-internet header is used only for ERROR_NO_NETWORK while INetAvailable
				// is not true; any other error gets the generic failure header.
				if (update.ErrorCode == SystemErrorCodes.ERROR_NO_NETWORK && state.INetAvailable != true)
				{
					vm.AppUpdate_HeaderText.Value = LocRes_Assembly.Settings_ApplicationUpdate_FailureNeedInet;
				}
				else
				{
					vm.AppUpdate_HeaderText.Value = LocRes_Assembly.Settings_ApplicationUpdate_FailureHeader;
				}
				vm.AppUpdate_OMVersionText.Value = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_OMVersionVersionString, current_version, current_date);
				vm.AppUpdate_DescrVisibility.Value = Visibility.Collapsed;
				vm.AppUpdate_DescrHeaderText.Value = "";
				vm.AppUpdate_DescrText.Value = "";
				vm.AppUpdate_ActionButtonVisibility.Value = Visibility.Visible;
				vm.AppUpdate_ActionButtonText.Value = LocRes_Assembly.Settings_ApplicationUpdate_TryAgain;
				vm.AppUpdate_ActionButtonEnabled.Value = true;
				vm.CMDParam_AppUpdate_Action.Value = CMDUpdateAction.UpdateCheck;

				vm.UpdateItem.Value = new OM2ListItemSettings(LocRes_Assembly.Settings_CheckForUpdates, last_update_string_mycode, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update);

				return;
			}

			if (update.UpdateSessionState == ApplicationUpdateSessionState.Success && update.UpdateAvailable == false)
			{
				StopAnimation(vm.SpinnerUpdate);

				vm.AppUpdate_ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ImagesEnum_Login_Card_Settings_General_Application_Update_Failure);
				vm.AppUpdate_HeaderText.Value = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_UpToDateLastSync, Environment.NewLine);
				// This branch shows the formatted last-check text instead of the version line,
				// which is empty if no check was recorded.
				vm.AppUpdate_OMVersionText.Value = last_update_string;
				vm.AppUpdate_DescrVisibility.Value = Visibility.Collapsed;
				vm.AppUpdate_DescrHeaderText.Value = "";
				vm.AppUpdate_DescrText.Value = "";
				vm.AppUpdate_ActionButtonVisibility.Value = Visibility.Visible;
				vm.AppUpdate_ActionButtonText.Value = @"Update suchen";
				vm.AppUpdate_ActionButtonEnabled.Value = false;

				vm.UpdateItem.Value = new OM2ListItemSettings(LocRes_Assembly.Settings_CheckForUpdates, last_update_string_mycode, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update);

				return;
			}

			StopAnimation(vm.SpinnerUpdate);

			vm.AppUpdate_ImageSrc.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.ImagesEnum_Login_Card_Settings_General_Application_Update_Failure);
			vm.AppUpdate_HeaderText.Value = LocRes_Assembly.Settings_ApplicationUpdate_AvailableString;
			vm.AppUpdate_OMVersionText.Value = string.Format(LocRes_Assembly.Settings_ApplicationUpdate_OMVersionVersionString, update.UpdateVersion, latest_release);
			// The description block becomes visible only for a non-empty description; otherwise
			// the description values are not touched here.
			if (!string.IsNullOrEmpty(update.Description))
			{
				vm.AppUpdate_DescrVisibility.Value = Visibility.Visible;
				vm.AppUpdate_DescrHeaderText.Value = LocRes_Assembly.Settings_ApplicationUpdate_AvailableNewFeaturesString;
				vm.AppUpdate_DescrText.Value = update.Description;
			}
			// Pending_Manual gets a disabled button with the download-failed text; every other
			// remaining state enables the button for DoUpdate.
			if (update.UpdateSessionState != ApplicationUpdateSessionState.Pending_Manual)
			{
				vm.AppUpdate_ActionButtonText.Value = LocRes_Assembly.Settings_ApplicationUpdate_InstalledString;
				vm.AppUpdate_ActionButtonEnabled.Value = true;
				vm.AppUpdate_ActionButtonVisibility.Value = Visibility.Visible;
				vm.CMDParam_AppUpdate_Action.Value = CMDUpdateAction.DoUpdate;

				vm.UpdateItem.Value = new OM2ListItemSettings(LocRes_Assembly.Settings_CheckForUpdates, LocRes_Assembly.Settings_ApplicationUpdate_InstallString, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update);
			}
			else
			{
				vm.AppUpdate_ActionButtonText.Value = LocRes_Assembly.Settings_ApplicationUpdate_DownloadFailedString;
				vm.AppUpdate_ActionButtonEnabled.Value = false;
				vm.AppUpdate_ActionButtonVisibility.Value = Visibility.Visible;

				vm.UpdateItem.Value = new OM2ListItemSettings(LocRes_Assembly.Settings_CheckForUpdates, LocRes_Assembly.Settings_ApplicationUpdate_DownloadFailedString, string.Empty, OM2ListItemSettings.ItemSpeedportInfo.update);
			}
		}

		internal void CMDAppUpdateAction(CMDUpdateAction param)
		{
			// Maps the button parameter to a call on _om2bMM; any other value does nothing.
			if (CMDUpdateAction.UpdateCheck == param)
			{
				_om2bMM.User4UpdateCheck();
			}
			else if (CMDUpdateAction.DoUpdate == param)
			{
				_om2bMM.User4ProcessPendindUpdate();
			}
		}

		/// <summary>
		/// Acts only when the requested state p differs from the deskband's current visibility:
		/// unchecked while visible unloads it, checked while hidden loads it. A
		/// NullReferenceException is swallowed, leaving the deskband as it was.
		/// </summary>
		internal void ShowDeskbandChanged(bool p)
		{
			try
			{
				Fendavel.Deskband.DeskbandManager deskbandManager = Fendavel.Deskband.DeskbandManager.GetInstance();
				bool vis = deskbandManager.IsDeskbandVisible();

				bool load = p;

				// if deskband is "false" and uncheck then unload Deskband!
				if (!load && vis)
				{
					deskbandManager.UnloadDeskband();
				}

				if (p && !vis)
				{
					// The explorer helper is created before loading and brought to front
					// afterwards on every OS except Windows XP.
					var explorer = ExplorerUtils.Create(_tFactory);
					deskbandManager.LoadDeskband();

					if (!OSInfo.IsOSWinXP())
					{
						explorer.BringExplorerToFront();
					}
				}
			}
			catch (NullReferenceException)
			{
				//ignored
			}
		}

		#endregion Overrides of VMLPageBase

		/// <summary>
		/// Conditional removes every call to this method unless DEBUG_OUT is defined, including
		/// evaluation of its arguments; the DebugoutEx overloads do the same for
		/// EXCESSIVE_DEBUG_OUT.
		/// </summary>
		[Conditional("DEBUG_OUT")]
		private void Debugout(string str)
		{
			Fendavel.MSystemHlp.OutputHelper.WriteLine(GetType().Name + ":" + str);
		}

		[Conditional("DEBUG_OUT")]
		private void Debugout(string str, params object[] args)
		{
			Fendavel.MSystemHlp.OutputHelper.WriteLine(GetType().Name + ":" + string.Format(str, args));
		}

		[Conditional("EXCESSIVE_DEBUG_OUT")]
		private void DebugoutEx(string str)
		{
			Fendavel.MSystemHlp.OutputHelper.WriteLine(GetType().Name + ":" + str);
		}

		[Conditional("EXCESSIVE_DEBUG_OUT")]
		private void DebugoutEx(string str, params object[] args)
		{
			Fendavel.MSystemHlp.OutputHelper.WriteLine(GetType().Name + ":" + string.Format(str, args));
		}

		/// <summary>
		/// Callback passed to BlockClosing: it ignores unblock requests and requests arriving while
		/// the dialog is already open. Confirming the discard frees closing and sets
		/// ignore_unsaved_changes, while other results leave closing blocked. Exceptions are logged
		/// and rethrown, and the finally block always clears isshowBlockDlg.
		/// </summary>
		private void ClosingBlocked(bool isBlock)
		{
			if ((!isBlock) || (isshowBlockDlg)) // ... wait until you can again start show dialog
				return;

			isshowBlockDlg = true;
			try
			{
				if (DlgOM_om_exit_overlay.Show(SafeOwner()) == DlgOM_om_exit_overlayResult.DiscardingConfirmed)
				{
					wrap_FreeClosing();
					ignore_unsaved_changes = true;
				}
			}
			catch (Exception ex)
			{
				Fendavel.MSystemHlp.OutputHelper.WriteLine(string.Format("ClosingBlocked: {0}", ex.ToString()));
				throw;
			}
			finally
			{
				isshowBlockDlg = false;
			}
		}
        #region Bandwidth Ressources
	    /// <summary>
	    /// Passed to ExplorerUtils.Create in ShowDeskbandChanged.
	    /// </summary>
	    private Fendavel.CommonUtils.ITraceFactory _tFactory;
	    private void SetBwCtrlManagerValues(double upload, double download, long interval)
        {
	        _doOnGuiDispatcher.Invoke(new Action(() =>
				{

				    // Both values negative repeats the last sample so the charts keep advancing:
				    // after (2.5, 10), a call with (-1, -1) adds 10 to download and 2.5 to upload
				    // and keeps the stored values. A single negative value is added as it is.
				    if (download < 0 && upload < 0) // Negative Values mean display last value! Dirty hack!!!
				    {
					    this.vm.BwCtrlManagerDownload.AddEntry(_last_download);
					    this.vm.BwCtrlManagerUpload.AddEntry(_last_upload);
				    }
				    else
				    {
					    this.vm.BwCtrlManagerDownload.AddEntry(download);
					    this.vm.BwCtrlManagerUpload.AddEntry(upload);
					    _last_upload = upload;
					    _last_download = download;
				    }
				}));
        }

		/// <summary>
		/// Applies the same negative-pair substitution but only for display; it never updates the
		/// stored last values. A rate of 16.5 renders as "16.5 MBit/s " with a trailing space and
		/// the current culture's decimal separator.
		/// </summary>
		private void SetBwInetConnBitValues(double upload, double download, TransferRate_Source transferRate_Source)
		{
			_doOnGuiDispatcher.Invoke(new Action(() =>
			{
				var up = upload;
				var dl = download;
				if (download < 0 && upload < 0)
				{
					up = _last_upload;
					dl = _last_download;
				}

				this.UpdateContecionText4Bandwith(transferRate_Source);
				this.vm.CurrentInetConnUploadBitValue.Value = string.Format("{0} MBit/s ", up);
				this.vm.CurrentInetConnDownloadBitValue.Value = string.Format("{0} MBit/s ", dl);
			}));
		}

		private void ResetBwCtrlManagerValues()
		{
			_doOnGuiDispatcher.Invoke(new Action(() =>
			{
				// Clears the stored values and both charts, then refills each chart with 25 zero
				// entries.
				this._last_upload = this._last_download = 0;
				vm.BwCtrlManagerDownload.Reset();
				vm.BwCtrlManagerUpload.Reset();

				for (int i = 0; i < 25; i++)
				{
					vm.BwCtrlManagerDownload.AddEntry(0);
					vm.BwCtrlManagerUpload.AddEntry(0);
				}

				// notConnected sets both rate texts to "-" and hides the rate rows until a real
				// source arrives.
				SetBwInetConnBitValues(0, 0, TransferRate_Source.notConnected);
			}));
		}

		#endregion
		private ObmeRia.MView.VMDConnection _LastBestRouteConnection;

        public void BeginAnimation(System.Windows.Controls.Image RotateImage)
        {
            if (RotateImage != null)
            {
                // A null image changes nothing here, not even the padding.
                vm.SpinnerSizeCorrectPadding.Value = new Thickness(21);
                RotateImage.SetValue(AnimationHelper.IsAnimationActive, true);
            }
        }

        public void StopAnimation(System.Windows.Controls.Image RotateImage)
        {
            // The padding is reset even when no image is passed.
            vm.SpinnerSizeCorrectPadding.Value = new Thickness(0);
            if (RotateImage != null)
            {
                RotateImage.SetValue(AnimationHelper.IsAnimationActive, false);
            }
        }
    }
}
