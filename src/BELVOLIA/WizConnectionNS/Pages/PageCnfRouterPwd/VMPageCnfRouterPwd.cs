/*
 * Holds three related parts for the router password and WLAN channel step. The first is a set of
 * static error descriptions shown under the password box. The second is the password page's view
 * model, which clears the error on every password edit and hides the password-location image while
 * an error is shown. The third is RouterWLANChannelManager, which runs a modal progress dialog
 * whose worker sets the channel through a router agent proxy. The worker then waits, lets the user
 * cancel once with a warning, and redials the WLAN profile. Results travel from the worker back to
 * SetWlanChannel through instance fields, and separate helpers show the outcome messages.
 */
using System;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using System.Windows;
using System.ComponentModel;
using WizConnectionNS.Shared.MView;
using ObmeRia.MView.BaseClasses;
using DlgMisc;
using Fendavel.CommonUtils;
using Fendavel.MInfraIS2.Info;
using System.Threading;
using System.Windows.Threading;
using MCommon.Router;
using Fendavel.RtrAgent;
using Fendavel.MSystemHlp.SystemNetwork;
using System.Text;
using DlgManagerNS;
using Visibility = System.Windows.Visibility;
using MessageBox = DlgManagerNS.MessageBox;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfRouterPwd
{
	/// <summary>
	/// Each description except _NoError builds on _NoError and targets "PwdBox", with a resource
	/// text and a warning image. PwdBrush is true only for wrong password and wrong character
	/// input.
	/// </summary>
	public class CnfRouterPwdDialogueNotifications
    {
        /// <summary>
        /// Page id used to look up this page's language resource entries.
        /// </summary>
        private static int? _pageID = (int)PageIDWizConnection.PageIDCnfRouterPwd;
        private static object GetRDEntry(string key)
        {
            return WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(CnfRouterPwdDialogueNotifications._pageID, key);
        }

        /// <summary>
        /// Base state that clears the notification text and image and resets PwdBrush.
        /// Error_PropertyChanged compares against this exact instance.
        /// </summary>
        public static NewErrorDescription _NoError = new NewErrorDescription(null, "", new ErrorSetting[] { 
            new ErrorSetting("notification", null),
            new ErrorSetting("notification_image", null),
            new ErrorSetting("PwdBrush", false)});

        /// <summary>
        /// Static field initialisers run in textual order, so _NoError is already set here.
        /// Declaring these above it would pass null as their base.
        /// </summary>
        public static NewErrorDescription _WrongPassword
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("WrongPassword")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", true)});
        public static NewErrorDescription _WrongCharacterInput
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("WrongCharacterInput")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", true)});
        public static NewErrorDescription _OtherWebConfigurationActive
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("OtherWebConfigurationActive")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", false)});
        public static NewErrorDescription _AAKConfigurationActive
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("AAKConfigurationActive")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", false)});
        public static NewErrorDescription _OtherTR64ConfigurationActive
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("OtherTR64ConfigurationActive")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", false)});
        public static NewErrorDescription _TR64RouterNotAvailable
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("TR64RouterNotAvailable")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", false)});
        public static NewErrorDescription _TR64RouterUnknownError
            = new NewErrorDescription(_NoError, "PwdBox", new ErrorSetting[] {
                new ErrorSetting("notification", GetRDEntry("TR64RouterUnknownError")),
                new ErrorSetting("notification_image", ImageLoaderExt.GetImageFromEnum(ImagesEnum.InformationSymbol_32x32_gelb)),
                new ErrorSetting("PwdBrush", false)});
    }

	public class VMPageCnfRouterPwd : VMPageBaseEx<VMLPageCnfRouterPwd, WizConnectionParameter>
	{
		public PasswordBoxPlainTextDatabinding PasswordBoxDB { get; set; }
		public MViewType<NewErrorDescription> Error {get;set; }
		public MViewType<string> HeaderTxtMVT { get; set; }
        public MViewType<Visibility> HeaderDescriptionPwdVisibility { get; set; }
        public MViewType<Visibility> HeaderDescriptionCnfWLANVisibility { get; set; }

        public MViewType<Visibility> RouterPwdLocationImageVisibility { get; set; }

        public VMPageCnfRouterPwd() 
        {
            RouterPwdLocationImageVisibility = new MViewType<Visibility>(Visibility.Visible);
            HeaderTxtMVT = new MViewType<string>("Funknetzwerk (WLAN)-Einstellungen ändern");
            PasswordBoxDB = new PasswordBoxPlainTextDatabinding();
            // Any edit of the password resets the error to _NoError, which removes a shown
            // notification.
            PasswordBoxDB.Passwd.PropertyChanged += Passwd_PropertyChanged;
            HeaderDescriptionPwdVisibility = new MViewType<Visibility>(Visibility.Visible);
            HeaderDescriptionCnfWLANVisibility = new MViewType<Visibility>(Visibility.Hidden);
            // The handler is attached only after the initial value is set, so the image visibility
            // gets its own Visible start value above.
            Error = new MViewType<NewErrorDescription>(CnfRouterPwdDialogueNotifications._NoError);
            Error.PropertyChanged += Error_PropertyChanged;
        }

        void Error_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This is a reference comparison: any other description, even one with the same
            // settings, hides the image.
            if (Error.Value == CnfRouterPwdDialogueNotifications._NoError)
            {
                RouterPwdLocationImageVisibility.Value = Visibility.Visible;
            }
            else
            {
                RouterPwdLocationImageVisibility.Value = Visibility.Hidden;
            }
        }

        void Passwd_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Error.Value = CnfRouterPwdDialogueNotifications._NoError;
        }

        /// <summary>
        /// Switches the page from password entry to channel change by swapping the header and which
        /// description is visible.
        /// </summary>
        public void SetCnfWlanChannelMode()
        {
            HeaderTxtMVT.Value = "Funknetzwerk-(WLAN)-Kanal ändern";
            HeaderDescriptionPwdVisibility.Value = Visibility.Hidden;
            HeaderDescriptionCnfWLANVisibility.Value = Visibility.Visible;
        }
    }

    public class RouterWLANChannelManager
    {
        /// <summary>
        /// Seconds to wait after the channel is set before the WLAN is redialled.
        /// </summary>
        private const int TIMEOUTBEFORERECONNECT = 25;
        /// <summary>
        /// Number of dial attempts, passed to DialWLANFromWorkerThread.
        /// </summary>
        private const uint WLANREDIALTRIES = 3;

        private CMIOB_TR64Router _router;
        private CMIOB_WLanBssid _wlanConnectionToRouter;
        private DlgMisc.DlgTProgress _dlg;
        /// <summary>
        /// This field and _routerActionResult are written by the worker and read by SetWlanChannel
        /// after the dialog returns. Each call overwrites all of these fields.
        /// </summary>
        private WLANChannelSetError _wlanChannelSetError;
        private uint _channel;
        private string _routerPwd;
        private TRtrAgentDoXXXEventArgs _routerActionResult;

        /// <summary>
        /// Stores the inputs and runs DlgProgressWorkerThread inside a progress dialog owned by
        /// owner. It then returns the worker's error code and hands out the agent result through
        /// routerActionResult.
        /// </summary>
        public WLANChannelSetError SetWlanChannel(Window owner, uint channel, CMIOB_TR64Router router, 
            CMIOB_WLanBssid wlanConnectionToRouter, string routerPwd, out TRtrAgentDoXXXEventArgs routerActionResult)
        {
            // Checks the reference arguments for null before any state is set. channel is a value
            // type and is not part of this check.
            ParameterTester.TestObjectArgumentsOnNull(owner, router, wlanConnectionToRouter, routerPwd);
            _channel = channel;
            _routerPwd = routerPwd;
            routerActionResult = null;
            _router = router;
            _wlanConnectionToRouter = wlanConnectionToRouter;
	
            _dlg = new DlgTProgress();
	        HelperWindow.SetWndOwnerSafe(_dlg, owner);
	        _dlg.DialogText = "WLAN-Kanal wird geändert ...";
	        _dlg.CancelAllowed = true;
            DlgProgressSettings settings = new DlgProgressSettings();
            settings.StartIncValue = 0;
            settings.EndIncValue = 100;
	        // _routerActionResult and _wlanChannelSetError are read right after this call returns.
	        _dlg.RunWorkerThread(settings, DlgProgressWorkerThread);
	        // Detaching and dropping the dialog means ShowMessageBoxAbortAfterChannelSet, which
	        // uses _dlg, only works while the dialog is running.
	        _dlg.Owner = null;
	        _dlg = null;
            routerActionResult = _routerActionResult;
	        return _wlanChannelSetError;
        }

        void DlgProgressWorkerThread(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DlgProgressSettings settings = e.Argument as DlgProgressSettings;
            BackgroundWorker worker = sender as BackgroundWorker;

            int percent = 0;
            worker.ReportProgress(percent, "Die Änderung erfordert einen Neustart Ihres Speedport-Routers und erneuten Verbindungsaufbau zu Ihrem WLAN. Dies kann insgesamt mehrere Minuten in Anspruch nehmen!");
            
            // Preset to the agent error so the outcome stays an error unless a later step changes
            // it.
            _wlanChannelSetError = WLANChannelSetError.TRtrAgentError;
            _routerActionResult = SetWlanChannel(_channel, _routerPwd, _router);

            // A failed agent call skips both the wait and the redial.
            if (CheckRouterActionResult4Error(_routerActionResult))
            {
                _wlanChannelSetError = WLANChannelSetError.TRtrAgentError;
                return;
            }

            // Waits in one-second sleeps until TIMEOUTBEFORERECONNECT seconds have passed. For
            // example, starting at 0 s the loop sleeps about 25 times and breaks at the first
            // check at or after 25 s.
            DateTime startTime = DateTime.Now;
            bool wantAbortAfterChannelSet = false;
            while (true)
            {
                if (startTime.AddSeconds(TIMEOUTBEFORERECONNECT) > DateTime.Now)
                {
                    Thread.Sleep(1000);
                    // Cancel is asked about only once. Yes ends with AbortedBeforeReconnect while
                    // the channel is already changed. No sets the flag, so CancellationPending,
                    // which stays true, is ignored from then on.
                    if (worker.CancellationPending && !wantAbortAfterChannelSet)
                    {
                        if (ShowMessageBoxAbortAfterChannelSet())
                        {
                            _wlanChannelSetError = WLANChannelSetError.AbortedBeforeReconnect;
                            return;
                        }
                        else
                        {
                            wantAbortAfterChannelSet = true;
                        }
                    }
                }
                else
                {
                    break;
                }
            }

            // Redials through the profile and adapter of the WLAN connection the router was
            // reached over. Success is reported only if this redial works.
            bool wlanDialSuccess = DialWLANFromWorkerThread(_wlanConnectionToRouter.ProfileName,
                _wlanConnectionToRouter.AdapterGuid, WLANREDIALTRIES);
            if (wlanDialSuccess == false)
            {
                _wlanChannelSetError = WLANChannelSetError.CouldNotReconnectToWlan;
                return;
            }

            _wlanChannelSetError = WLANChannelSetError.Success;
        }

        private TRtrAgentDoXXXEventArgs SetWlanChannel(uint channel, string routerpwd, CMIOB_TR64Router router)
        {
            // Creates a fresh proxy for each call. It sets credentials for the router's MAC with a
            // null user name and the given password, sends the channel, and disposes the proxy
            // afterwards.
            TRtrProxy RtrProxy = new TRtrProxy();
            RtrProxy.Init();

            TSetWLANChannelData SetWLANChannelData = new TSetWLANChannelData();
            SetWLANChannelData.m_uiChannel = channel;

            RtrProxy.SetRouterCredentials(router.MacAddressRtr, null, routerpwd);

            TRtrAgentDoXXXEventArgs StatusArgsSetWLANData = RtrProxy.SetWLANChannelData(
                router.MacAddressRtr, router.LocalIPAddr, SetWLANChannelData);

            RtrProxy.Dispose();

            return StatusArgsSetWLANData;
        }

        /// <summary>
        /// Returns false without dialling when the application does not implement
        /// ITAHMAppModelMain. Otherwise it tries numbers 0 to redialTries-1 (0, 1 and 2 for 3
        /// tries), passes each try number, and stops at the first success.
        /// </summary>
        private bool DialWLANFromWorkerThread(string profileName, Guid? wlanDeviceGuid, uint redialTries)
        {
            ITAHMAppModelMain appModelMain = Application.Current as ITAHMAppModelMain;
            if (appModelMain == null)
            { return false; }
            bool wlanDialSuccess = false;
            for (uint tryNr = 0; tryNr < redialTries; tryNr++)
            {
                if (appModelMain.DialWLANWithoutGui(profileName, wlanDeviceGuid, tryNr))
                {
                    wlanDialSuccess = true;
                    break;
                }
            }
            return wlanDialSuccess;
        }

        /// <summary>
        /// True means failure: a missing result, a result other than OK, or a configuration that is
        /// not ready.
        /// </summary>
        private bool CheckRouterActionResult4Error(TRtrAgentDoXXXEventArgs routerActionResult)
        {
            return (routerActionResult == null) || (routerActionResult.m_eResult != E_ACTIONRESULT.OK) 
                || (routerActionResult.m_configready == false);
        }

        private bool ShowMessageBoxAbortAfterChannelSet()
        {
            MessageBoxResult res = MessageBoxResult.None;
            // The worker runs on a background thread, so the box is shown on the dialog's UI
            // thread. Dispatcher.Invoke blocks until the box closes, which means res is set before
            // it is read.
            _dlg.Dispatcher.Invoke(
                new ThreadStart(delegate
                {
                    StringBuilder msg = new StringBuilder();
                    msg.Append("Warnhinweis");
                    msg.Append("\n\n");
                    msg.Append("Achtung: Die Änderung des Funknetzwerk-(WLAN-)Kanals wurde in Ihrem Router bereits vorgenommen!");
                    msg.Append("\n\n");
                    msg.Append("Wenn Sie jetzt den Vorgang abbrechen, müssen Sie entweder den Funknetzwerk-(WLAN-)Kanal im Router manuell zurücksetzen oder sich über den Menüpunkt Verbindungen erneut manuell zu Ihrem Funknetzwerk (WLAN) verbinden.");
                    msg.Append("\n\n");
                    msg.Append("Wollen Sie den Vorgang abbrechen?");
                    res = MessageBox.Show(_dlg, "Online Manager", msg.ToString(), MessageBoxButton.YesNo, MessageBoxImage.Warning);
                }), System.Windows.Threading.DispatcherPriority.Normal);

            if (res == MessageBoxResult.Yes)
            { return true; }
            return false;
        }

        /// <summary>
        /// These helpers only show the outcome. Choosing which one to call by the returned
        /// WLANChannelSetError is up to the caller.
        /// </summary>
        public void ShowErrorMessageCouldNotSetChannel(Window owner)
        {
            MessageBox.Show(owner, "Online Manager", "Der Funknetzwerk-(WLAN-)Kanal konnte nicht geändert werden.\n\nBitte versuchen Sie es später noch einmal.", MessageBoxButton.OK,
                MessageBoxImage.Error);
        }

        public void ShowErrorMessageCouldNotReconnect(Window owner)
        {
            StringBuilder msg = new StringBuilder();
            msg.Append("Die Verbindung zu Ihrem Funknetzwerk (WLAN) konnte nicht wieder hergestellt werden.");
            msg.Append("\n\n");
            msg.Append("Bitte Versuchen Sie Ihr Funknetzwerk (WLAN) manuell über den Menüpunkt Verbindungen zu verbinden.");
            msg.Append("Wählen Sie dafür Ihr Funknetzwerk (WLAN) in der Liste der eingerichteten Verbindungen aus und klicken Sie auf den Link Verbinden.");
            MessageBox.Show(owner, "Online Manager", msg.ToString(), MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowSuccessMessageBox(Window owner, uint channel)
        {
            string successMsg = null;
            // Channel 0 gets the reset-to-default text, and any other number is formatted into the
            // changed-channel text.
            if (channel == 0)
            {
                successMsg = "Ihr WLAN-Kanal wurde auf die Standardeinstellung Ihres Routers zurückgesetzt.";
            }
            else
            {
                successMsg = String.Format("Ihr WLAN-Kanal wurde auf Kanal {0} geändert.", channel);
            }
            MessageBox.Show(owner, "Online Manager", successMsg, MessageBoxButton.OK, MessageBoxImage.Information);
        }
	
    }
}
