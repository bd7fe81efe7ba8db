/*
 * Gathers the PC's security status on a background thread and shows it as rows, each with a
 * traffic-light state. OnCMDRefreshInformation starts a button animation and a one-shot timer that
 * stops it after a fixed delay. It then clears the rows and starts
 * WorkerThread_AcquireSecurityInfos, which writes its results into the member fields. The worker
 * then hands control to the GUI dispatcher, where OnWorkerThreadComplete reads those fields and
 * appends rows in a fixed order: antivirus, anti-spyware, firewall, connection and, except on
 * Windows 10, Windows Update. The fields are shared by both threads, so the worker must finish
 * writing before the dispatched call reads them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WMI;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.Model;
using Fendavel.MSystemHlp;
using MCommon.Helper;

namespace BELVOLIA.OM2bPages.PageOM2b_Security
    {
    /// <summary>
    /// The row states are kept in fields so the worker thread can set them and the GUI thread can
    /// read them later.
    /// </summary>
    internal class VMLPageOM2b_Security : VML_OM2b_FullPageBase<VMLPageOM2b_Security, VMPageOM2b_Security>
        {
        #region Public members
        public VMLPageOM2b_Security()
            : base(PageIDApp.PageOM2b_Security)
            {
            }

        public override void OnInitPage()
            {
            base.OnInitPage();
            // Paired with the unregister call in OnCleanupPage; both must stay balanced over the
            // page's life.
            _appxWindowHandling.RegisterQueryCancelTarget(this);
            }

        public override void OnCleanupPage()
            {
            // Unregistering happens before base cleanup, and the refresh timer is disposed so its
            // pending one-shot callback no longer posts StopAnimation to a page that is gone.
            _appxWindowHandling.UnregisterQueryCancelTarget(this);
            if (_timerRefreshList != null)
                {
                _timerRefreshList.Dispose();
                _timerRefreshList = null;
                }

            base.OnCleanupPage();
            }

        /// <summary>
        /// OnSetActive Overriden method.
        /// </summary>
        /// <returns></returns>
        public override Boolean OnSetActive()
            {
            return base.OnSetActive();
            }

        public override Boolean OnKillActive()
            {
            return base.OnKillActive();
            }
        #endregion
        #region Private members
        /// <summary>
        /// Names from the WMI array and the Vista array are merged; either may be null or empty.
        /// With products "A" and "B" the row name is the two joined by the separator text, and with
        /// none it is the fallback text. The state passed in is used as is, whatever names were
        /// found.
        /// </summary>
        private void ShowAntivirusInformation(TrafficLightState securityStateAntivirus, AntiVirusProduct[] avProducts, VistaSecurityProductInfos[] avProductsVista)
            {
            var avSoftwareNames = new List<string>();
            // Anti-Virus preparations        
            if (avProducts != null && avProducts.Length > 0)
                foreach (var p in avProducts)
                    avSoftwareNames.Add(p.displayName);

            if (avProductsVista != null && avProductsVista.Length > 0)
                {
                foreach (var p in avProductsVista)
                    avSoftwareNames.Add(p.displayName);
                }

            vm.SecurityItems.Add(
                new MViewType<SecurityItem>(
                    new SecurityItem()
                        {
                        Category = R.B(25615)/* Antivirus   */,
                        Name = (avSoftwareNames.Count > 0) ? string.Join(R.B(88364/*, */), avSoftwareNames) : R.B(25833)/* Cannot identify protection status */,
                        TrafficLightState = securityStateAntivirus
                        }));
            }

        /// <summary>
        /// Works the same way as the antivirus row: the names from both arrays are joined, a
        /// fallback text is used when there are none, and the state passed in is kept.
        /// </summary>
        private void ShowAntiSpywareInformation(TrafficLightState securityStateAntiSpyware, AntiSpywareProduct[] antiSpywareProducts, VistaSecurityProductInfos[] antispywareVista)
            {
            var spywareSoftwareName = new List<string>();
            // Anti-Spyware preparations         
            if ((antiSpywareProducts != null) && (antiSpywareProducts.Length > 0))
                foreach (var p in antiSpywareProducts)
                    spywareSoftwareName.Add(p.displayName);

            if (antispywareVista != null && antispywareVista.Length > 0)
                {
                foreach (var p in antispywareVista)
                    spywareSoftwareName.Add(p.displayName);
                }

            vm.SecurityItems.Add(
               new MViewType<SecurityItem>(
                   new SecurityItem()
                   {
                       Category = R.B(88369),
                       Name = (spywareSoftwareName.Count > 0) ? string.Join(R.B(88364/*, */), spywareSoftwareName) : R.B(26032),
                       TrafficLightState = securityStateAntiSpyware
                   }));
            }

        /// <summary>
        /// Builds the firewall row from product names and the Windows firewall flag that the worker
        /// read.
        /// </summary>
        private void ShowFirewallInformation(TrafficLightState securityStateFirewall, FirewallProduct[] fwProducts, VistaSecurityProductInfos[] fwProductsVista)
            {
            var fwSoftwareNames = new List<string>();
            if (fwProducts != null && fwProducts.Length > 0)
                foreach (var p in fwProducts)
                    fwSoftwareNames.Add(p.displayName);

            if (fwProductsVista != null && fwProductsVista.Length > 0)
                {
                foreach (var p in fwProductsVista)
                    fwSoftwareNames.Add(p.displayName);
                }
            // Windows Firewall is added when no product was found or when the worker saw it
            // enabled. With product "A" and the flag set, the name becomes "A" plus the separator
            // plus Windows Firewall.
            if (fwSoftwareNames.Count == 0 || _isWindowsFirewallActive)
                fwSoftwareNames.Add(R.B(25958)/* Windows Firewall */);


            vm.SecurityItems.Add(new MViewType<SecurityItem>(
              new SecurityItem()
              {
                  Category = R.B(25900)/* Firewall    */,
                  Name = (fwSoftwareNames.Count > 0) ? string.Join(R.B(88364)/*, */, fwSoftwareNames) : R.B(88402),
                  TrafficLightState = securityStateFirewall
              }));
            }

        /// <summary>
        /// Defaults are "Not connected", an empty subtext and Green. A null connection, a wired one
        /// or a WLAN that is not connected keeps all three.
        /// </summary>
        private void ShowConnectionInformation(VMDConnection conn)
            {
            string networkName = R.B(88463)/* Not connected */;
            String connectionTypeText = string.Empty;
            var connectionState = TrafficLightState.Green;
            if (conn != null && conn.IsWlan && conn.ConnState == VMConnectionState.Connected)
                {
                networkName = conn.WLanName;
                // Open gives Red, WPA and WEP give Orange, and WPA2 gives Green. Any other
                // encryption value leaves the Green default and an empty subtext.
                switch (conn.Encrypt)
                    {

                    case WlanHelper.WLanBssidFlatEncType.Open:
                        connectionTypeText = R.B(88518)/* none */;
                        connectionState = TrafficLightState.Red;
                        break;
                    case WlanHelper.WLanBssidFlatEncType.WPA:
                        connectionTypeText = R.B(88600)/* WPA */;
                        connectionState = TrafficLightState.Orange;
                        break;
                    case WlanHelper.WLanBssidFlatEncType.WPA2:
                        connectionTypeText = R.B(88639)/* WPA2 */;
                        connectionState = TrafficLightState.Green;
                        break;
                    case WlanHelper.WLanBssidFlatEncType.WEP:
                        connectionTypeText = R.B(88561)/* WEP */;
                        connectionState = TrafficLightState.Orange;
                        break;
                    default:
                        break;
                    }
                }

            vm.SecurityItems.Add(new MViewType<SecurityItem>(new SecurityItem()
            {
                Category = R.B(88680)/* Connection   */,
                Name = networkName,
                SubText = connectionTypeText,
                TrafficLightState = connectionState
            }));
            }

        /// <summary>
        /// The default text is used when the settings are null, and the passed-in state is kept.
        /// </summary>
        private void ShowWindowsUpdateSettings(TrafficLightState securityStateAutomaticUpdates, WinAutoUpdateSettings updateSettings)
            {
            String updateSettingText = R.B(27100);
            if (updateSettings != null)
                {
                var automaticUpdateState = TrafficLightState.Orange;

                // AUOptions 1 gives Red, 2 and 3 give Orange, and 4 and 5 share the same text and
                // Green. Any other value keeps the default text and an Orange local state.
                switch (updateSettings.AUOptions)
                    {
                    case 1:
                        updateSettingText = R.B(26776);
                        automaticUpdateState = TrafficLightState.Red;
                        break;
                    case 2:
                        updateSettingText = R.B(26799);
                        automaticUpdateState = TrafficLightState.Orange;
                        break;
                    case 3:
                        updateSettingText = R.B(26943);
                        automaticUpdateState = TrafficLightState.Orange;
                        break;
                    case 4:
                        updateSettingText = R.B(27081);
                        automaticUpdateState = TrafficLightState.Green;
                        break;
                    case 5:
                        updateSettingText = R.B(27081);
                        automaticUpdateState = TrafficLightState.Green;
                        break;
                    }
                // Only on XP does the value computed from AUOptions replace the state. On later
                // systems the worker's security-center state stays and only the text comes from
                // AUOptions.
                if (OSInfo.IsOSWinXP())
                    securityStateAutomaticUpdates = automaticUpdateState;
                }

            vm.SecurityItems.Add(
                new MViewType<SecurityItem>(
                    new SecurityItem()
                        {
                        Category = R.B(88711)/* Windows Updates */,
                        Name = updateSettingText,
                        TrafficLightState = securityStateAutomaticUpdates,
                        HasCmdButton = true,
                        }));
            }
        #endregion

        #region Event Handling

        #region Dervice error info update.
        internal void OnCMDRefreshInformation()
            {
            // While a worker still queries, a new refresh is skipped; its result fills the list.
            if (_isAcquiring)
                return;
            // The animation is stopped by the timer after the fixed delay, not when the worker
            // finishes.
            vm.BeginAnimation(vm.refreshBtn);

            // A period of -1 makes the timer fire once, on a pool thread. The callback therefore
            // marshals StopAnimation to the GUI dispatcher instead of calling it directly.
            _timerRefreshList = new Timer(
                 delegate(object o)
                 {
                     var waitOperation = _guiDispatcher.BeginInvoke(
                            System.Windows.Threading.DispatcherPriority.Normal,
                            new DispatcherOperationCallback(delegate(object x)
                            {
                                vm.StopAnimation(vm.refreshBtn);
                                return null;
                            }), null);
                 },
                    null,
                    _refreshTimeMs,
                    -1);

            // Rows are cleared before the worker starts, because OnWorkerThreadComplete only
            // appends. Without this, every refresh would repeat the rows.
            vm.SecurityItems.Clear();
            var thAcquire = new Thread(new ParameterizedThreadStart(WorkerThread_AcquireSecurityInfos));
            thAcquire.Name = R.B(88740)/* ThreadAcquireSecurityInfos */;
            // As a background thread, a query still running does not keep the process alive at
            // exit.
            thAcquire.IsBackground = true;
            // The flag is set before Start, so a second click during the query returns at the
            // guard above.
            _isAcquiring = true;
            thAcquire.Start(this);
            }

        /// <summary>
        /// Runs on the GUI thread through the dispatch at the end of the worker. It reads the
        /// fields the worker filled and appends one row per category.
        /// </summary>
        private void OnWorkerThreadComplete()
            {
            ShowAntivirusInformation(_securityStateAntivirus, _avProducts, _avProductsVista);
            ShowAntiSpywareInformation(_securityStateAntiSpyware, _antiSpywareProduct, _antiSpywareProductsVista);
            ShowFirewallInformation(_securityStateFirewall, _fwProducts, _fwProductsVista);
            ShowConnectionInformation(_bestRouteConn);
            if (!OSInfo.IsOsWin10()) // no info changes for win10
                {
                ShowWindowsUpdateSettings(_securityStateAutomaticUpdates, _updateSettings);
                }
            }

        /// <summary>
        /// Runs on its own thread and only writes fields; it does not touch the rows. On non-XP
        /// systems each state changes only when its health query returns true, otherwise the last
        /// value stays (Red at start). On XP the antivirus and firewall states are derived from the
        /// WMI arrays, and the anti-spyware and update states are left as they were.
        /// </summary>
        private void WorkerThread_AcquireSecurityInfos(object sender)
            {
            _avProducts = SystemInfos.GetAntivirusInfos();
            _fwProducts = SystemInfos.GetFirewallInfos();
            _isWindowsFirewallActive = SecuritySettings.IsWindowsFirewallEnabled();
            _updateSettings = SystemInfos.GetCurrentWindowsAutoUpdateSettings();
            _antiSpywareProduct = SystemInfos.GetAntiSpywareInfos();

            if (!OSInfo.IsOSWinXP())
                {
                // The variable is passed as out, so each call assigns it. The initial value only
                // satisfies definite assignment.
                var securityProviderState = SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_SNOOZE;
                if (SecuritySettings.GetSecurityProviderHealth(
                        SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_ANTIVIRUS,
                        out securityProviderState))
                    _securityStateAntivirus = ConvertSecurityProviderHealth2NullableBool(securityProviderState);

                if (SecuritySettings.GetSecurityProviderHealth(
                        SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_FIREWALL,
                        out securityProviderState))
                    _securityStateFirewall = ConvertSecurityProviderHealth2NullableBool(securityProviderState);
                if (SecuritySettings.GetSecurityProviderHealth(
                        SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_WINDOWS_UPDATE,
                        out securityProviderState))
                    _securityStateAutomaticUpdates = ConvertSecurityProviderHealth2NullableBool(securityProviderState);
                if (SecuritySettings.GetSecurityProviderHealth(
                        SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_ANTISPYWARE,
                        out securityProviderState))
                    _securityStateAntiSpyware = ConvertSecurityProviderHealth2NullableBool(securityProviderState);

                //This additional search is related to a windows 7 specific security api
                _fwProductsVista = SystemInfos.GetFirewallInfosVISTA();
                _avProductsVista = SystemInfos.GetAntivirusInfosVISTA();
                _antiSpywareProductsVista = SystemInfos.GetAntiSpywareVISTA();
                }
            else
                {
                _securityStateAntivirus = ExtractAntivirusStateFromWMIAntivirusInfo(_avProducts);
                _securityStateFirewall = ExtractFirewallStateFromWMIFirewallInfo(_fwProducts, _isWindowsFirewallActive);
                }

            // If the model is null, the connection from the previous run is kept. A null snapshot
            // gives null, which shows as "Not connected".
            if (_om2bMM != null)
                {
                var mainState = _om2bMM.MainState_Snap;
                _bestRouteConn = mainState == null ? null : mainState.bestConnVMD;
                }

            // The flag is cleared in the same dispatched action that builds the rows, so a new
            // refresh cannot clear the list between the two steps.
            _doOnGuiDispatcher(() => { _isAcquiring = false; OnWorkerThreadComplete(); });
            }
        #endregion

        #endregion

        #region Privates - ACQUIRING DATA
        /// <summary>
        /// GOOD maps to Green and POOR to Red. NOTMONITORED, SNOOZE and any unknown value map to
        /// Orange.
        /// </summary>
        private TrafficLightState ConvertSecurityProviderHealth2NullableBool(SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH secProvHealth)
            {
            var securityState = TrafficLightState.Orange;
            switch (secProvHealth)
                {
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_GOOD:
                    securityState = TrafficLightState.Green;
                    break;
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED:
                    securityState = TrafficLightState.Orange;
                    break;
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_POOR:
                    securityState = TrafficLightState.Red;
                    break;
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_SNOOZE:
                    securityState = TrafficLightState.Orange;
                    break;
                default:
                    break;
                }
            return securityState;
            }

        /// <summary>
        /// Used on XP only. A null or empty array gives Orange. Otherwise the state is Green only
        /// when every product is up to date and has on-access scanning enabled. With two products,
        /// one of them outdated, the state is Red.
        /// </summary>
        private TrafficLightState ExtractAntivirusStateFromWMIAntivirusInfo(AntiVirusProduct[] avProducts)
            {
            var state = TrafficLightState.Orange;
            if (avProducts == null || avProducts.Length == 0)
                return state;

            var allProductsUpToDate = true;
            var allProductsEnabled = true;
            foreach (var avProd in avProducts)
                {
                if (!avProd.productUptoDate)
                    allProductsUpToDate = false;
                if (avProd.onAccessScanningEnabled)
                    continue;
                allProductsEnabled = false;
                }

            if (allProductsEnabled && allProductsUpToDate)
                state = TrafficLightState.Green;
            else
                state = TrafficLightState.Red;

            return state;
            }

        /// <summary>
        /// Used on XP only. An enabled Windows firewall gives Green whatever the products are.
        /// Otherwise a null or empty array gives Red, and products give Green only when all of them
        /// are enabled.
        /// </summary>
        private TrafficLightState ExtractFirewallStateFromWMIFirewallInfo(FirewallProduct[] fwProducts, bool isWindowsFirewallActive)
            {
            var state = TrafficLightState.Red;
            if (isWindowsFirewallActive)
                {
                state = TrafficLightState.Green;
                return state;
                }
            if (fwProducts == null || fwProducts.Length == 0)
                return state;

            Boolean allProductsEnabled = true;
            foreach (var secProd in fwProducts)
                {
                if (!secProd.enabled)
                    allProductsEnabled = false;
                }
            state = allProductsEnabled ? TrafficLightState.Green : TrafficLightState.Red;
            return state;
            }
        #endregion



        internal void OnCMDChangeWindowsUpdatesSettings()
            {
            var success = SystemControlPanel.OpenWindowsUpdateDlg();
            }

        /// <summary>
        /// Rebuilds the rows from the cached fields without a new query. It appends and does not
        /// clear.
        /// </summary>
        private void ShowSecurityInformation()
            {
            OnWorkerThreadComplete();
            }

        #region Member Variables
        /// <summary>
        /// A new one-shot timer is created per refresh; OnCleanupPage disposes the current one.
        /// </summary>
        private Timer _timerRefreshList = null;
        /// <summary>
        /// Set on refresh and cleared on the GUI thread when the results are shown; it blocks
        /// overlapping refreshes.
        /// </summary>
        private Boolean _isAcquiring = false;
        /// <summary>
        /// The worker writes these fields and OnWorkerThreadComplete reads them after the dispatch.
        /// </summary>
        private AntiVirusProduct[] _avProducts;
        private VistaSecurityProductInfos[] _avProductsVista;
        private FirewallProduct[] _fwProducts;
        private Boolean _isWindowsFirewallActive;
        private VistaSecurityProductInfos[] _fwProductsVista;
        private AntiSpywareProduct[] _antiSpywareProduct;
        private VistaSecurityProductInfos[] _antiSpywareProductsVista;
        private VMDConnection _bestRouteConn;
        private WinAutoUpdateSettings _updateSettings;
        //managed security state
        private TrafficLightState _securityStateFirewall = TrafficLightState.Red;
        /// <summary>
        /// Every state starts Red and keeps its last value when a health query fails.
        /// </summary>
        private TrafficLightState _securityStateAntivirus = TrafficLightState.Red;
        private TrafficLightState _securityStateAutomaticUpdates = TrafficLightState.Red;
        private TrafficLightState _securityStateAntiSpyware = TrafficLightState.Red;
        /// <summary>
        /// Delay in milliseconds before the refresh animation stops.
        /// </summary>
        private const int _refreshTimeMs = 1500;
        #endregion




        }
    }
