/*
 * Shows the current default internet connection and its live traffic while the page is active. On
 * activation it subscribes to connection changes, fills name, image and online duration through
 * SetInetConnInfos, and registers for transfer rates that feed the upload and download graphs and
 * texts. Later connection changes re-run SetInetConnInfos on the GUI dispatcher.
 * _currentDefaultInetConnection and _onlineStatus let that method skip a repeated report of the
 * same connection, and a timer refreshes the duration once a second. OnKillActive undoes the
 * subscription, the timer, the status and the registration, and clears the graphs; the other
 * lifecycle overrides only forward to the base PageCalled hooks.
 */
#define DEBUG_OUT
#define EXCESSIVE_DEBUG_OUT
#define DEBUG_OUT_PROPS
#define DEBUG_OUT_LANGMGR
#define ENABLE_DEBUG_WATCHDOG
#define DEBUG_LOG2FILE
#define LAYOUT_BUILD
using MCommon;
using ObmeRia.Model;
using System.Windows.Threading;
using System.Windows.Media;
using System.Diagnostics;
using System;
using System.Threading;
using System.Windows;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using Fendavel.CommonUtils;
using ObmeRia.View.ValueConverter;
using ObmeRia.View.Helper;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgMiniNM
{
	public class VMLPageDlgMiniNM : VMLPageBase
	{
        /// <summary>
        /// Online means the duration timer was started for _currentDefaultInetConnection;
        /// SetInetConnInfos needs both to skip a repeated report.
        /// </summary>
        private enum MiniNMOnlineStatus
        {
            MiniNMOffline,
            MiniNMOnline
        }
		#region functions and other refs ...
        /// <summary>
        /// Timer period in milliseconds; with due time 0 the first tick runs at once, then every
        /// 1000 ms.
        /// </summary>
        static int ConnectionTimeTimerInterval = 1000;
		/// <summary>
		/// Volatile so the connection-change handler reads the latest value written by OnSetActive
		/// or OnKillActive; while false the handler drops events.
		/// </summary>
		private volatile Boolean _isPageActive = false;
		private ModelMain _modelMain = null;
		private ITAHMAppModelMain _lorravexAppModelMain;
		private ITraceFactory _tFactory = null;
        /// <summary>
        /// Kept across deactivation, but OnKillActive resets _onlineStatus, so the next
        /// SetInetConnInfos still redraws this connection.
        /// </summary>
        private CMIOB_Connection _currentDefaultInetConnection = null;
		MiniNMOnlineStatus _onlineStatus = MiniNMOnlineStatus.MiniNMOffline;
		/// <summary>
		/// System.Threading.Timer, so its callback runs on a thread-pool thread; it is disposed
		/// before each replacement and on deactivation.
		/// </summary>
		private Timer _ctTimer;
        /// <summary>
        /// Created on first use by UpdateWlanRssi and reused afterwards.
        /// </summary>
        private ConverterWLanBssidRssi2Image _converterWLanBssidRssi2Image;
        #endregion functions and other refs ..

        #region VMLPage access ...
        public DlgMiniNMParameter param { get { return GetParam<DlgMiniNMParameter>(); } }

		public VMPageDlgMiniNM vm { get { return GetVM<VMPageDlgMiniNM>(); } }
        #endregion VMLPage access ...

		/// <summary>
		/// _bwInfoHandler keeps the exact delegate given to the source, because unregistering must
		/// pass that same instance.
		/// </summary>
		private Fendavel.Transferrate.IRegisterForTransferRate _transferRateSource;
		private Fendavel.Transferrate.BwInfoHandler _bwInfoHandler;

		/// <summary>
		/// Registers with the program's transfer rate source; the rates come as kBit/s (NormTokBitperSecond)
		/// to BwInfoHandler, source errors are dropped.
		/// </summary>
		void InitTransferRateInformationSource()
		{
			// Already registered: return, so repeated activation registers at most once.
			if (_transferRateSource != null)
				return;
			_transferRateSource = _lorravexAppModelMain.GetTransferRateInformationSource();
			// No source available: nothing is registered and the next activation tries again.
			if (_transferRateSource == null)
				return;
			// The interval and source arguments are dropped; only upload and download go on.
			_bwInfoHandler = (upload, download, interval, source) => BwInfoHandler(upload, download);
			// Needs _tFactory, which OnSetActive creates just before calling this method.
			_transferRateSource.RegisterWithSource(_bwInfoHandler, _tFactory.GetDebugTracer(),
				NormTokBitperSecond, NormTokBitperSecond, delegate(Exception e) { }, "MiniNM");
		}

		/// <summary>
		/// Multiplies by 8 and divides by 1024: a value of 128000 becomes 128000 * 8 / 1024 = 1000.
		/// </summary>
		Double NormTokBitperSecond(Double value)
		{ 
			// as defined in spec: 1km = 10^3m, 1TB = 2^40Byte, 1Byte = 2^3Bit
			return value * 8 / 1024;
		}

		void BwInfoHandler(Double upload, Double download)
		{
			// Samples go to the graph managers first; the texts use one decimal in the current
			// culture, so 1000 gives "1000.0 kBit/s".
			vm.BwCtrlManagerDownload.AddEntry(download);
			vm.BwCtrlManagerUpload.AddEntry(upload);

			vm.CurrentInetConnUploadBitValue.Value = String.Format("{0:0.0} kBit/s", upload);
			vm.CurrentInetConnDownloadBitValue.Value = String.Format("{0:0.0} kBit/s", download);

		}

		/// <summary>
		/// Does nothing when nothing is registered; clearing the field lets a later Init register
		/// again.
		/// </summary>
		void UninitTransferRateInformationSource()
		{
			if (_transferRateSource != null)
			{
				_transferRateSource.UnregisterFromSource(_bwInfoHandler);
				_transferRateSource = null;
			}
		}

		public override void OnInitPage()
		{
			// The application object must implement ITAHMAppModelMain, otherwise the as-cast
			// yields null and GetModelMain throws.
			_lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
			_modelMain = _lorravexAppModelMain.GetModelMain();

			//init local models here
			base.OnInitPage();
			
			PageCalledOnInitPage(this);
		}

		public override bool OnSetActive()
		{
			_isPageActive = true;
            // Subscribed after _isPageActive is set and before the first SetInetConnInfos, so a
            // change during activation is not dropped.
            _modelMain.MISClientCBImpl.InfoCMIOB_Connection_Changed += MISClientCBImpl_InfoCMIOB_Connection_Changed;

			// A new trace factory is made on each activation; it forwards to Debugout and must
			// exist before InitTransferRateInformationSource.
			_tFactory = TraceFactory.Create((string str, Object[] args) => { Debugout(str, args); });

			SetInetConnInfos();

			InitTransferRateInformationSource();

			return PageCalledOnSetActive(this);
		}

		public override void OnShowPage()
		{
			PageCalledOnShowPage(this);
		}

		public override bool OnKillActive()
		{
			// Cleared first so a connection event arriving during teardown is ignored.
			_isPageActive = false;
            _modelMain.MISClientCBImpl.InfoCMIOB_Connection_Changed -= MISClientCBImpl_InfoCMIOB_Connection_Changed;

            if (_ctTimer != null)
            {
                _ctTimer.Dispose();
            }
			// The early return in SetInetConnInfos requires Online, so this makes the next
			// activation restart the timer even for the same connection.
			_onlineStatus = MiniNMOnlineStatus.MiniNMOffline;

			// Rates stop before the graph managers are reset, and both are emptied so the next
			// activation starts without earlier samples.
			UninitTransferRateInformationSource();

			//if the VM is designed to cache values during deactivation, this is the correct place to do it
			vm.BwCtrlManagerDownload.Reset();
			vm.BwCtrlManagerUpload.Reset();

			return PageCalledOnKillActive(this);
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

		public override bool OnApply()
		{
			return PageCalledOnApply(this);
		}

		public override void OnOK()
		{
			PageCalledOnOK(this);
		}

		public override bool OnNext()
		{
			return PageCalledOnNext(this);
		}

		public override bool OnBack()
		{
			return PageCalledOnBack(this);
		}

		public override bool OnFinish()
		{
			return PageCalledOnFinish(this);
		}

		
		/// <summary>
		/// The event data is not used: SetInetConnInfos re-reads the default connection. It is
		/// posted to _guiDispatcher and runs later without this handler waiting.
		/// </summary>
		void MISClientCBImpl_InfoCMIOB_Connection_Changed(object sender, MISCBCustomEventArgs<CMIOB_Connection> e)
		{
			if (!_isPageActive)
				return;
			_guiDispatcher.BeginInvoke(DispatcherPriority.Normal,
				(DispatcherOperationCallback)delegate(object obj)
				{
					SetInetConnInfos();
					return null;
				}
				, null);		
		}		

		private void SetInetConnInfos()
		{ 
            CMIOB_Connection defaultInetConn = _lorravexAppModelMain.GetDefaultInetConnection();
			Debugout("SetInetConnInfos defaultInetConn: " + defaultInetConn);

            // No default connection: only the name text and the timer change; the image keeps its
            // last value.
            if (defaultInetConn == null)
            {
				vm.CurrentInetConnName.Value = "Verbindung in Erkennung...";

				if (_ctTimer != null)
				{
					Debugout("No internet connection: disposing timer");
					_ctTimer.Dispose();
				}
				return;

			}
            // Runs before the duplicate check so the signal image follows the current strength
            // even when the connection is unchanged.
            if (defaultInetConn.eConnectionType == ConnectionType.WLAN && !IsConnectedToWLANHotSpot(defaultInetConn))
            {
                UpdateWlanRssi((uint)defaultInetConn.WLANRssi);
            }

			if (_currentDefaultInetConnection == null)
			{
				_currentDefaultInetConnection = defaultInetConn;
			}
			else
			{ 
				// Same connection (by Equals) while already online: keep the running timer and
				// shown name.
				if(defaultInetConn.Equals(_currentDefaultInetConnection) && _onlineStatus == MiniNMOnlineStatus.MiniNMOnline)
					return;
			}

			_currentDefaultInetConnection = defaultInetConn;
			_onlineStatus = MiniNMOnlineStatus.MiniNMOnline;

            if (_ctTimer != null)
			{
				_ctTimer.Dispose();
			}
			// The callback reads _modelMain.OnlineSince on every tick.
			_ctTimer = new Timer((s) =>
			{
				vm.UpdateOnlineDuration(_modelMain.OnlineSince);

			}, null, 0, ConnectionTimeTimerInterval);
			// Only LAN, MBN and WLAN set image and name; any other type keeps the previous ones.
			if (defaultInetConn.eConnectionType == ConnectionType.LAN)
			{ 
				vm.CurrentInetConnImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.img_32x63_computerdesktop32) as ImageSource;
				vm.CurrentInetConnName.Value = defaultInetConn.WLANSSID; 
			}
			else if (defaultInetConn.eConnectionType == ConnectionType.MBN)
			{
				vm.CurrentInetConnImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.img_32x63_phone_32) as ImageSource;
				vm.CurrentInetConnName.Value = defaultInetConn.RASEntryName;
			}
			else if (defaultInetConn.eConnectionType == ConnectionType.WLAN)
			{
                // A hotspot gets a fixed name and logo instead of a signal-strength image.
                if (IsConnectedToWLANHotSpot(defaultInetConn))
                {
                    vm.CurrentInetConnName.Value = "HotSpot";
                    vm.CurrentInetConnImage.Value = ImageLoaderExt.GetImageFromEnum(ImagesEnum.img_32x45_altielogo) as ImageSource;
                }
                else
                {
                    // The profile name is preferred; the SSID is shown only when the profile is
                    // null or empty.
                    if (!String.IsNullOrEmpty(defaultInetConn.WLANProfile))
                    {
                        vm.CurrentInetConnName.Value = defaultInetConn.WLANProfile;
                        UpdateWlanRssi((uint)defaultInetConn.WLANRssi);
                    }
                    else
                    {
                        vm.CurrentInetConnName.Value = defaultInetConn.WLANSSID;
                        UpdateWlanRssi((uint)defaultInetConn.WLANRssi);
                    }
                }
            }
		}

        /// <summary>
        /// True only when app model, connection, WLAN type, client info and the BSSID record for
        /// WLANBSSID_Key all exist and that record has IsHotspot set; any missing piece gives
        /// false.
        /// </summary>
        private bool IsConnectedToWLANHotSpot(CMIOB_Connection defaultInetConn)
        {
            if (_lorravexAppModelMain == null || defaultInetConn == null || defaultInetConn.eConnectionType != ConnectionType.WLAN)
                return false;
            MInfraISClientInfoMain infraISClientInfoMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            if (infraISClientInfoMain == null)
            {
                return false;
            }
            CMIOB_WLanBssid mIOB_WLanBssid = infraISClientInfoMain.GetWLanBssid4Bssid(defaultInetConn.WLANBSSID_Key);
            if (mIOB_WLanBssid == null)
                return false;

            return mIOB_WLanBssid.IsHotspot; 
        }

        private void UpdateWlanRssi(uint wlanrssi)
        {
            if (_converterWLanBssidRssi2Image == null)
            {
                _converterWLanBssidRssi2Image = new ConverterWLanBssidRssi2Image();
            }
            // Null goes in for the other three converter arguments; a result that is not an
            // ImageSource leaves the image null.
            vm.CurrentInetConnImage.Value = _converterWLanBssidRssi2Image.Convert(wlanrssi, null, null, null) as ImageSource;
        }

        internal void StartInet()
        {	
        }

		internal void DisconnectInet()
		{
		}

		internal void OpenNM()
		{
			// Posted to the application's dispatcher, so this returns before the switch happens;
			// the application must implement IAppXWindowHandling for the cast.
			_lorravexAppModelMain.GetLorravexAppDispatcher().BeginInvoke(DispatcherPriority.Normal,
				(DispatcherOperationCallback)delegate(object a)
				{
					((IAppXWindowHandling)_lorravexAppModelMain).TryToSwitchToMainView(true);
					return null;
				} , null);
		}

        internal void OpenSettings()
        {
           _PM.SetActivePage((int)PageIDDlgManager.PageDlgMiniNMSettings, false, true);
		}

        internal void CloseMiniNM()
        {
            ((IAppXWindowHandling)_lorravexAppModelMain).MiniNMCloseClicked();
		}

		/// <summary>
		/// Same switch as OpenNM, but called directly instead of being posted.
		/// </summary>
		internal void CMDSwitchToMainView()
        {
            ((IAppXWindowHandling)_lorravexAppModelMain).TryToSwitchToMainView(true);
        }

        #region HelperMethods ...
        /// <summary>
        /// Conditional: calls and their argument evaluation are dropped unless the calling file
        /// defines DEBUG_OUT, as this one does.
        /// </summary>
        [Conditional("DEBUG_OUT")]
		private void Debugout(string str)
		{
			OutputHelper.WriteLine("Kompaktmodus:: \t" + str);
		}

		[Conditional("DEBUG_OUT")]
		private void Debugout(string str, params Object[] args)
		{
			// String.Format throws FormatException when str has a placeholder without a matching
			// argument.
			OutputHelper.WriteLine("Kompaktmodus:: \t" + String.Format(str, args));
		}

		/// <summary>
		/// Same as Debugout, but tied to EXCESSIVE_DEBUG_OUT.
		/// </summary>
		[Conditional("EXCESSIVE_DEBUG_OUT")]
		private void DebugoutEx(string str)
		{
			OutputHelper.WriteLine("Kompaktmodus:: \t" + str);
		}

		[Conditional("EXCESSIVE_DEBUG_OUT")]
		private void DebugoutEx(string str, params Object[] args)
		{
			OutputHelper.WriteLine("Kompaktmodus:: \t" + String.Format(str, args));
		}
        #endregion HelperMethods ...

	}
}
