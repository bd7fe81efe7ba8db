/*
 * Settings page logic that copies stored configuration into the view model and writes the user's
 * changes back. OnSetActive loads every setting, subscribes to internet-availability and
 * deskband-visibility events, and only then sets _areAllSettingsSetFromConfig. The per-setting
 * change methods write to _config only while that flag is set. OnKillActive clears the flag,
 * removes both subscriptions and re-applies the autostart setting. The three login-name properties
 * cache names read from config, and their setters, like those of the status properties, push each
 * written value into both config and the view model.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Fendavel.CommonUtils;
using Fendavel.Deskband;
using Fendavel.DeskbandUtilities;
using Fendavel.MSystemHlp.OS;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using MCommon;
using LORRAVEX.Model;

namespace BELVOLIA.Pages.PageSettings
{
	/// <summary>
	/// Page lifecycle overrides forward to the base PageCalled… helpers after doing any work of
	/// their own, so the base sees every lifecycle call.
	/// </summary>
	internal class VMLPageSettings : VMLPageBase
	{
		/// <summary>
		/// Taken from Application.Current in OnSetActive, so it is null if the running application
		/// does not implement ITAHMAppModelMain.
		/// </summary>
		private ITAHMAppModelMain					_lorravexAppModelMain;
		private IConfiguration						_config;
		private DeskbandManager						_deskbandManager;
		/// <summary>
		/// Kept in a field so OnKillActive can remove the same delegate instance it added; a new
		/// lambda there would not match it and would leave the subscription in place.
		/// </summary>
		private EventHandler<DeskbandManager.DeskbandVisibility>	_deskbandVisibilityHandler;
		/// <summary>
		/// True only from the end of loading in OnSetActive until OnKillActive, so change calls
		/// that arrive outside that window leave configuration untouched.
		/// </summary>
		private bool								_areAllSettingsSetFromConfig;
		private ITraceFactory						_tFactory;
		/// <summary>
		/// Cached login names; null means the next property read loads the name again from _config.
		/// </summary>
		private string								_MedienCenterLogin;
		private SELROLIAServicesLoginVerificationStatus	_MedienCenterLoginValidity;
		private string								_MeineDiensteLogin;
		private	SELROLIAServicesLoginVerificationStatus	_MeineDiensteLoginValidity;
		private	string								_BandbreitenAnalyseLogin;
		private	SELROLIAServicesLoginVerificationStatus	_BandbreitenAnalyseLoginValidity;

		/// <summary>
		/// Resolved on every access through GetVM rather than stored.
		/// </summary>
		public VMPageSettings vm { get { return GetVM<VMPageSettings>(); } }

		public override bool OnSetActive()
		{
			_deskbandManager = DeskbandManager.GetInstance();
			vm.ResetBtnProgramUpdateCheck();

			_lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
			// The update-check button is shown only when the app model exists and reports internet
			// available; every other case collapses it.
			if (_lorravexAppModelMain != null && _lorravexAppModelMain.IsINetAvailable() == true) vm.BtnProgramUpdateCheckVisibility.Value = System.Windows.Visibility.Visible;
			else vm.BtnProgramUpdateCheckVisibility.Value = System.Windows.Visibility.Collapsed;
			var modelMain = _lorravexAppModelMain?.GetModelMain();

			// Paired with the removal in OnKillActive, so each activation adds exactly one handler
			// as long as both calls are made.
			if (modelMain != null)
				modelMain.INetAvailableStateChanged += modelMain_INetAvailableStateChanged;

			_config = _lorravexAppModelMain?.GetIConfiguration();

			if (_config != null)
			{
				vm.StartOnWindowsStart.Value = _config.StartOnWindowsStart;
				vm.ShowProgramUpdateInfo.Value = _config.ShowProgramUpdateInfo;
				vm.ShowInactiveNetworkDevices.Value = _config.ShowInactiveNetworkDevices;
				vm.MinimizeOnClose.Value = _config.MinimizeOnClose;
				vm.StartAppMenu.Value = _config.StartAppMenu;

				try
				{
					// Each visibility event copies IsVisible into the checkbox, keeping it in step
					// with deskband changes made outside this page.
					_deskbandVisibilityHandler = (o, visib) =>
					{
						vm.ShowDeskband.Value = visib.IsVisible;
					};

					_deskbandManager.DeskbandVisibilityChanged += _deskbandVisibilityHandler;
					// Read after subscribing, so a change that occurs between the two calls still
					// reaches the checkbox.
					vm.ShowDeskband.Value = _deskbandManager.IsDeskbandVisible();
				}
				catch (NullReferenceException e)
				{
					// If the manager or the query throws NullReferenceException, the deskband
					// option is shown as off.
					vm.ShowDeskband.Value = false;
				}

				vm.ShowHotSpotAvailableNotification.Value = _config.ShowHotSpotAvailableNotification;
				vm.ShowConnectInfoHint.Value = _config.ShowConnectInfoHint;

				vm.ShowPushNotifications.Value = _config.ShowPushNotifications;

				// All three options are cleared and then exactly one is set. For example,
				// LastState leaves only StartAppWithLastState true, and any unlisted mode falls
				// back to MainView.
				vm.StartAppWithMiniNM.Value = false;
				vm.StartAppWithMainView.Value = false;
				vm.StartAppWithLastState.Value = false;
				switch (_config.StartAppMode)
				{
					case ObmeRia.Model.StartAppMode.MiniNM: vm.StartAppWithMiniNM.Value = true; break;
					case ObmeRia.Model.StartAppMode.MainView: vm.StartAppWithMainView.Value = true; break;
					case ObmeRia.Model.StartAppMode.LastState: vm.StartAppWithLastState.Value = true; break;
					default: vm.StartAppWithMainView.Value = true; break;
				}

				vm.MinimizeAfterStart.Value = _config.MinimizeAfterStart;
				vm.OpenDefaultBrowserAfterStart.Value = _config.OpenDefaultBrowserAfterStart;
				vm.OpenDefaultWebsiteAfterStart.Value = _config.OpenDefaultWebsiteAfterStart;
				vm.OpenMailProgramAfterStart.Value = _config.OpenMailProgramAfterStart;
				vm.OpenCustomProgramAfterStart.Value = _config.OpenCustomProgramAfterStart;
				vm.CustomProgramExecutionPath.Value = _config.CustomProgramExecutionPath;
				// The dependent options are enabled only when their parent option is on, e.g.
				// OpenDefaultBrowserAfterStart false disables the website option.
				vm.OpenDefaultWebsiteIsEnabled.Value = vm.OpenDefaultBrowserAfterStart.Value;
				vm.OpenProgramIsEnabled.Value = vm.OpenCustomProgramAfterStart.Value;

				vm.ServiceScanMode.Value = _config.ServiceScanMode;

				// Set only after every view-model value is assigned, so the change methods start
				// writing to config from here on.
				_areAllSettingsSetFromConfig = true;

				// Called after the flag is set, and reloads the cached login names and statuses
				// from config.
				ResetSELROLIAVisibleInformation();
				ResetBandbreitenAnalyseInformation();
			}

			return PageCalledOnSetActive(this);
		}

		public override bool OnKillActive()
		{
			// Cleared first so that no change method writes to config while the page is being
			// left.
			_areAllSettingsSetFromConfig = false;

			if (_deskbandManager != null)
				_deskbandManager.DeskbandVisibilityChanged -= _deskbandVisibilityHandler;

			// Applies the current checkbox value to the user autostart again each time the page is
			// left.
			if (_config != null)
				_config.SetStartOnWindowsStartInUserAutostart(vm.StartOnWindowsStart.Value);

			var modelMain = _lorravexAppModelMain?.GetModelMain();

			if (modelMain != null)
				modelMain.INetAvailableStateChanged -= modelMain_INetAvailableStateChanged;

			return PageCalledOnKillActive(this);
		}

		public override void OnNotifyPage(object payload)
		{
			var settingsToExpand = SettingsExpander.None;

			try
			{
				// A null or non-SettingsExpander payload makes the unboxing cast throw, and the
				// method returns without calling base.OnNotifyPage.
				settingsToExpand = (SettingsExpander)payload;
			}
			catch (Exception e)
			{
				return;
			}

			MViewType<bool> toExpand = null;

			// Maps each section to its expander, e.g. Connections to IsExpandedExp2; None and
			// unknown values leave toExpand null.
			switch (settingsToExpand)
			{
			case SettingsExpander.General:
				toExpand = vm.IsExpandedExp1;
				break;
			case SettingsExpander.Connections:
				toExpand = vm.IsExpandedExp2;
				break;
			case SettingsExpander.SELROLIAServices:
				toExpand = vm.IsExpandedExp3;
				break;
			case SettingsExpander.BandwidthTest:
				toExpand = vm.IsExpandedExp4;
				break;
			case SettingsExpander.NetworkScan:
				toExpand = vm.IsExpandedExp5;
				break;
			case SettingsExpander.None:
			default:
				break;
			}

			// Opens the chosen expander and lets the view model restrict expansion to that one;
			// when toExpand is null the expanders stay as they are.
			if (toExpand != null)
			{
				toExpand.Value = true;
				vm.DisableExpansionExceptOnOne(toExpand);
			}

			base.OnNotifyPage(payload);
		}

		public override void OnInitPage()
		{
			base.OnInitPage();

			PageCalledOnInitPage(this);
			// The option group is shown only when WebDAV share mapping is supported on this
			// system.
			vm.VisibleOnVistaWin7Visibility.Value = MapDrive.IsWebDAVShareMappingSupported() ? Visibility.Visible : Visibility.Collapsed;
		}

		public override void OnShowPage()
		{
			PageCalledOnShowPage(this);
		}

		public override void OnHidePage()
		{
			PageCalledOnHidePage(this);
		}

		public override void OnCleanupPage()
		{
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

		public override void OnCancel()
		{
			PageCalledOnCancel(this);
		}

		internal void CMDConfSELROLIAServices()
		{
		}

		internal void CMDExecutedProgramUpdateCheck()
		{
			_lorravexAppModelMain?.User4UpdateCheck();
		}

		private void modelMain_INetAvailableStateChanged(object sender, MCommon.MISCBCustomEventArgs<bool?> e)
		{
			// Posts the update to _guiDispatcher so the view model changes on that dispatcher's
			// thread; a null dispatcher drops the event. Null data shows the button, and only an
			// explicit false hides it.
			_guiDispatcher?.BeginInvoke(DispatcherPriority.Normal, (DispatcherOperationCallback) delegate { if (e?.Data != null) { if (e.Data.Value == false) vm.BtnProgramUpdateCheckVisibility.Value = System.Windows.Visibility.Collapsed; else vm.BtnProgramUpdateCheckVisibility.Value = System.Windows.Visibility.Visible; } else vm.BtnProgramUpdateCheckVisibility.Value = System.Windows.Visibility.Visible; return null; });
		}

		internal void StartOnWindowsStartChanged(bool value)
		{
			// This guard is repeated by each change method: with no app model, no config, or
			// loading not yet finished, the value is ignored.
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			// Stores the flag, then registers or removes the user autostart entry using the
			// checkbox value.
			_config.StartOnWindowsStart = value;
			var result = _config.SetStartOnWindowsStartInUserAutostart(vm.StartOnWindowsStart.Value);
		}

		internal void ShowProgramUpdateInfoChanged(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.ShowProgramUpdateInfo = value;
		}

		internal void ShowInactiveNetworkDevicesChanged(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.ShowInactiveNetworkDevices = value;
		}

		internal void MinimizeOnCloseChanged(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.MinimizeOnClose = value;
		}

		/// <summary>
		/// Acts on the deskband directly and does not check the loading flag. p=true with no
		/// visible deskband loads it, p=false with a visible one unloads it, and matching states do
		/// nothing.
		/// </summary>
		internal void ShowDeskbandChanged(bool p)
		{
			try
			{
				var deskbandManager = DeskbandManager.GetInstance();
				var isDeskbandVisible = deskbandManager.IsDeskbandVisible();

				if (p && !isDeskbandVisible)
				{
					var explorerUtils = ExplorerUtils.Create(_tFactory);
					deskbandManager.LoadDeskband();

					// After loading, Explorer is brought to the front on every OS except Windows
					// XP.
					if (!OSInfo.IsOSWinXP())
					{
						explorerUtils.BringExplorerToFront();
					}
				}
				else if (!p && isDeskbandVisible)
				{
					deskbandManager.UnloadDeskband();
				}
			}
			catch (NullReferenceException e)
			{
			}
		}

		internal void ShowHotSpotAvailableNotificationChanged(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
				return;

			_config.ShowHotSpotAvailableNotification = value;
		}

		internal void ShowConnectInfoHint(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.ShowConnectInfoHint = value;
		}

		internal void ShowPushNotifications(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.ShowPushNotifications = value;
		}

		internal void StartAppMode(StartAppMode value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.StartAppMode = value;
		}

		internal void StartAppMenu(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.StartAppMenu = value;
		}

		internal void CustomProgramExecutionPath(string value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.CustomProgramExecutionPath = value;
		}

		internal void OpenCustomProgramAfterStart(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.OpenCustomProgramAfterStart = value;
		}

		internal void OpenMailProgramAfterStart(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.OpenMailProgramAfterStart = value;
		}

		internal void OpenDefaultWebsiteAfterStart(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.OpenDefaultWebsiteAfterStart = value;
		}

		internal void OpenDefaultBrowserAfterStart(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.OpenDefaultBrowserAfterStart = value;
		}

		internal void MinimizeAfterStart(bool value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.MinimizeAfterStart = value;
		}

		internal void ServiceScanMode(ScanMode value)
		{
			if (_lorravexAppModelMain == null || !_areAllSettingsSetFromConfig || _config == null )
			{
				return;
			}

			_config.ServiceScanMode = value;
			// and now the additional *new* drill-down
			IServiceScanMode scanmode = _lorravexAppModelMain.GetServiceScanMode();
			if (scanmode != null)
				scanmode.SetScanMode(value);
		}

		/// <summary>
		/// The first read loads the name from config, or "" without config. The setter writes
		/// config and the view-model name but not this cache, so reads keep the old value until a
		/// Reset method clears it.
		/// </summary>
		private string MedienCenterLogin
		{
			get
			{
				if (_MedienCenterLogin == null)
				{
					_MedienCenterLogin = _config != null
										 ? _config.MedienCenterUser
										 : "";
				}

				return _MedienCenterLogin;
			}
			set
			{
				if (_config != null)
				{
					_config.MedienCenterUser = value;
					vm.MedienCenterLoginName = value;
				}
			}
		}

		/// <summary>
		/// Read from config on every access; without config this one reports
		/// Invalid_connection_error, while the other two status properties report
		/// Invalid_no_login_data.
		/// </summary>
		private SELROLIAServicesLoginVerificationStatus MedienCenterLoginValidity
		{
			get
			{
				// The backing field is overwritten on each read, so it only holds the last value
				// read.
				_MedienCenterLoginValidity = _config != null
											 ? _config.MedienCenterLoginStatus
											 : SELROLIAServicesLoginVerificationStatus.Invalid_connection_error;

				return _MedienCenterLoginValidity;
			}
			set
			{
				if (_config != null)
				{
					_config.MedienCenterLoginStatus = value;
					vm.MedienCenterLoginStatus.Value = value;
				}
			}
		}

		private string MeineDiensteLogin
		{
			get
			{
				if (_MeineDiensteLogin == null)
				{
					_MeineDiensteLogin = _config != null
										 ? _config.MeineDiensteUser
										 : "";
				}

				return _MeineDiensteLogin;
			}
			set
			{
				if (_config != null)
				{
					_config.MeineDiensteUser = value;
					vm.MeineDiensteLoginName =	value;
				}
			}
		}

		private SELROLIAServicesLoginVerificationStatus MeineDiensteLoginValidity
		{
			get
			{
				_MeineDiensteLoginValidity = _config != null
											 ? _config.MeineDiensteLoginStatus
											 : SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;

				return _MeineDiensteLoginValidity;
			}
			set
			{
				if (_config != null)
				{
					_config.MeineDiensteLoginStatus = value;
					vm.MeineDiensteLoginStatus.Value = value;
				}
			}
		}

		private string BandbreitenAnalyseLogin
		{
			get
			{
				if (_BandbreitenAnalyseLogin == null)
				{
					_BandbreitenAnalyseLogin = _config != null
											   ? _config.BandbreitenAnalyseUser
											   : "";
				}
				return _BandbreitenAnalyseLogin;
			}
			set
			{
				if (_config != null)
				{
					_config.BandbreitenAnalyseUser = value;
					vm.BandbreitenAnalyseLoginName = value;
				}
			}
		}

		private SELROLIAServicesLoginVerificationStatus BandbreitenAnalyseLoginValidity
		{
			get
			{
				_BandbreitenAnalyseLoginValidity = _config != null
												   ? _config.BandbreitenAnalyseLoginStatus
												   : SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
				return _BandbreitenAnalyseLoginValidity;
			}
			set
			{
				if (_config != null)
				{
					_config.BandbreitenAnalyseLoginStatus = value;
					vm.BandbreitenAnalyseLoginStatus.Value = value;
				}
			}
		}

		/// <summary>
		/// Clears the name, then the stored password, then marks the status Invalid_no_login_data;
		/// the name and status setters also update the view model.
		/// </summary>
		internal void DeleteMedienCenterLogin()
		{
			MedienCenterLogin = "";
			_config.MedienCenterPassword = "";
			MedienCenterLoginValidity = SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
		}

		internal void DeleteMeineDiensteLogin()
		{
			MeineDiensteLogin = "";
			_config.MeineDienstePassword = "";
			MeineDiensteLoginValidity = SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
		}

		internal void ResetSELROLIAVisibleInformation()
		{
			// Both caches are cleared so the getters below load fresh names from config.
			_MeineDiensteLogin = _MedienCenterLogin = null;

			// Status and name are copied into the view model through the getters, so without
			// config the page shows an empty name and the default status.
			vm.MedienCenterLoginStatus.Value = MedienCenterLoginValidity;
			vm.MedienCenterLoginName = MedienCenterLogin;
			vm.MeineDiensteLoginStatus.Value = MeineDiensteLoginValidity;
			vm.MeineDiensteLoginName = MeineDiensteLogin;
		}

		internal void ResetBandbreitenAnalyseInformation()
		{
			// Same reload as above for the bandwidth login: clearing the cache makes the next read
			// take the name from config.
			_BandbreitenAnalyseLogin = null;

			vm.BandbreitenAnalyseLoginStatus.Value = BandbreitenAnalyseLoginValidity;
			vm.BandbreitenAnalyseLoginName = BandbreitenAnalyseLogin;
		}

		/// <summary>
		/// Same three-step clearing as the other delete methods, applied to the bandwidth login.
		/// </summary>
		internal void DeleteBandbreitenAnalyseLogin()
		{
			BandbreitenAnalyseLogin = "";
			_config.BandbreitenAnalysePassword = "";
			BandbreitenAnalyseLoginValidity = SELROLIAServicesLoginVerificationStatus.Invalid_no_login_data;
		}
	}
}
