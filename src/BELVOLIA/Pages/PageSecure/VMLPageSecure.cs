/*
 * Gathers antivirus, firewall, antispyware, Windows Update, browser zone and wireless information
 * and turns it into list entries and three-state indicators on the page's view model.
 * OnCMDRefreshInformation runs each time the page becomes active and opens a progress dialog whose
 * worker, DlgProgressWorkerThread, queries the system and stores the results in private fields.
 * After the dialog call returns, the method clears the view-model lists and states. Unless the
 * dialog reports cancellation, the Show methods then read those fields and fill the lists and
 * states again. The code takes a separate path when OSInfo.IsOSWinXP() is true: per-product WMI
 * data drives the states there, while other systems use security provider health queries.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.WMI;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using BELVOLIA.Pages.PageSystemDiag;
using ObmeRia.View.ValueConverter;
using Fendavel.MInfraIS2.Info;
using Visibility = System.Windows.Visibility;
using MCommon.Helper;
using DlgMisc;

namespace BELVOLIA.Pages.PageSecure
{
    /// <summary>
    /// The private fields hand data from the worker that collects it to the methods that render it,
    /// and they keep their values from one refresh to the next.
    /// </summary>
    internal class VMLPageSecure : VMLPageBase
    {
        #region Private Fields

        // Collected information for unity and WindowsSecurityCenter
        AntiVirusProduct[] _avProducts;

        /// <summary>
        /// Filled only when the system is not Windows XP; on XP the worker never assigns it, so it
        /// stays null.
        /// </summary>
        VistaSecurityProductInfos[] _avProductsVista;
 
        /// <summary>
        /// Per-product firewall data; each entry's state depends only on the product's enabled
        /// flag.
        /// </summary>
        FirewallProduct[] _fwProducts;
        /// <summary>
        /// Read on every refresh that gets past the worker's second cancellation check; when true
        /// it forces an extra Windows firewall entry and, on XP, a true firewall state.
        /// </summary>
        bool _isWindowsFirewallActive;
        VistaSecurityProductInfos[] _fwProductsVista;
 
        /// <summary>
        /// Antispyware products; shown like antivirus entries, but with the state decided by the
        /// enabled flag alone.
        /// </summary>
        AntiSpywareProduct[] _antiSpywareProduct;
 
        VistaSecurityProductInfos[] _antiSpywareProductsVista;

        /// <summary>
        /// Connection objects from the application model. They are left unchanged when
        /// Application.Current is not that model or it returns no info object, and set to null when
        /// that object returns no connections.
        /// </summary>
        CMIOB_Connection[] _connections;
 
        /// <summary>
        /// Expected to hold exactly four levels; ShowInternetExplorerInformation falls back to a
        /// single entry for any other count.
        /// </summary>
        IESecurityLevel[] _ieSecurityLevel;
 
        /// <summary>
        /// Null when no settings were read, which makes ShowWindowsUpdateSettings add a single
        /// fallback entry.
        /// </summary>
        WinAutoUpdateSettings _updateSettings;

        // Informations for security status screen representation
        Nullable<bool> _securityStateFirewall;
        
        /// <summary>
        /// The six state fields use null as a third state beside true and false. On systems other
        /// than XP, a provider state whose health query returns false keeps the value from the
        /// previous refresh.
        /// </summary>
        Nullable<bool> _securityStateAntivirus;
        Nullable<bool> _securityStateWireless;

        /// <summary>
        /// On Windows XP this state is set by ShowWindowsUpdateSettings, not by the worker, so that
        /// method must run before ShowSecurityStateInformation.
        /// </summary>
        Nullable<bool> _securityStateAutomaticUpdates;
        /// <summary>
        /// On Windows XP no code assigns this state or the antispyware state, so both stay null
        /// there.
        /// </summary>
        Nullable<bool> _securityStateIE;
        Nullable<bool> _securityStateAntiSpyware;
        #endregion

        public VMLPageSecure()
        {
        }

        #region Property Access
        /// <summary>
        /// Typed access to the page's view model through the base class's GetVM, fetched again on
        /// every use.
        /// </summary>
        public VMPageSecure vm
        {
            get { return GetVM<VMPageSecure>(); }
        }
        #endregion

        #region Overridden Behavior Methods
        public override void OnInitPage()
        {
            base.OnInitPage();

            // Do never remove the following code.
            PageCalledOnInitPage(this);
        }

        /// <summary>
        /// The refresh, including the rebuild of every list, finishes before PageCalledOnSetActive
        /// is called and its result returned.
        /// </summary>
        public override bool OnSetActive()
        {
            OnCMDRefreshInformation();

            // Do never remove the following code.
            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            // Do never remove the following code.
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            // Do never remove the following code.
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            // Do never remove the following code.
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            // Do never remove the following code.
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
        #endregion

        #region Private Methods
        /// <summary>
        /// Fills the antivirus, firewall and antispyware lists from the collected arrays. Each
        /// section resets addedSomething, so a section with no entries still gets exactly one
        /// fallback entry.
        /// </summary>
        private void ShowSecurityInformation(AntiVirusProduct[] avProducts, FirewallProduct[] fwProducts, VistaSecurityProductInfos[] avProductsVista, VistaSecurityProductInfos[] fwProductsVista, AntiSpywareProduct[] antiSpywareProducts, VistaSecurityProductInfos[] antispywareVista)
        {
            bool addedSomething = false;

            // Detailed entries: company, display name and version each pass through a resource
            // format string, followed by two status lines.
            if (avProducts != null && avProducts.Length > 0)
            {
                foreach (AntiVirusProduct avProd in avProducts)
                {
                    SingleEntry avInfo = new SingleEntry(R.BA("SGallus"));
                    StringBuilder sbAntivir = new StringBuilder();
                    sbAntivir.AppendFormat(R.BA("SGallus"), avProd.companyName);
                    sbAntivir.AppendFormat(R.BA("SGallus"), avProd.displayName);
                    sbAntivir.AppendFormat(R.BA("SGallus"), avProd.versionNumber);
                    // Starts true and drops to false if on-access scanning is off or the product
                    // is not up to date; for example, scanning on but outdated gives false.
                    Nullable<bool> avState = true;

                    sbAntivir.Append(R.BA("SGallus"));
                    if (avProd.onAccessScanningEnabled)
                        sbAntivir.Append(R.BA("SGallus"));
                    else
                    {
                        avState = false;
                        sbAntivir.Append(R.BA("SGallus"));
                    }
                    sbAntivir.Append(R.BA("SGallus"));
                    if (avProd.productUptoDate)
                        sbAntivir.Append(R.BA("SGallus"));
                    else
                    {
                        avState = false;
                        sbAntivir.Append(R.BA("SGallus"));
                    }
                    avInfo.TrafficLightState = avState;

                    // Only on Windows XP are the traffic light made visible and a tooltip set; on
                    // other systems the state is set but its visibility is not touched here.
                    if (OSInfo.IsOSWinXP())
                    {
                        avInfo.TrafficLightVisibility = Visibility.Visible;
                        avInfo.Tooltiptext = ConvertSecurityState2TooltipText(avInfo.TrafficLightState);
                    }

                    avInfo.Data = sbAntivir.ToString();

                    vm.AntivirInformation.Add(avInfo);

                    addedSomething = true;
                }
            }
            // These entries carry only the display name and get no state, visibility or tooltip.
            if (avProductsVista != null && avProductsVista.Length > 0)
            {
                foreach (VistaSecurityProductInfos avProt in avProductsVista)
                {
                    SingleEntry avInfo = new SingleEntry(R.BA("SGallus"));
                    StringBuilder sb = new StringBuilder();

                    sb.AppendFormat(R.BA("SGallus"), avProt.displayName);
                    avInfo.Data = sb.ToString();

                    vm.AntivirInformation.Add(avInfo);
                    addedSomething = true;
                }
            }
            // addedSomething is still false here only when both antivirus arrays are null or
            // empty.
            if (!addedSomething)
                vm.AntivirInformation.Add(new SingleEntry(R.BA("SGallus")));

            // Add firewall information
            addedSomething = false;
            if (fwProducts != null && fwProducts.Length > 0)
            {
                foreach (FirewallProduct fwProd in fwProducts)
                {
                    SingleEntry fwInfo = new SingleEntry(R.BA("SGallus"));
                    StringBuilder sbFw = new StringBuilder();
                    
                    sbFw.AppendFormat(R.BA("SGallus"), fwProd.companyName);
                    sbFw.AppendFormat(R.BA("SGallus"), fwProd.displayName);
                    sbFw.AppendFormat(R.BA("SGallus"), fwProd.versionNumber);

                    // Enabled gives true and disabled gives false; no other flag affects a
                    // firewall entry.
                    Nullable<bool> avState = true;
                    sbFw.Append(R.BA("SGallus"));
                    if (fwProd.enabled)
                        sbFw.Append(R.BA("SGallus"));
                    else
                    {
                        avState = false;
                        sbFw.Append(R.BA("SGallus"));
                    }
                    fwInfo.TrafficLightState = avState;
                    if (OSInfo.IsOSWinXP())
                    {
                        fwInfo.TrafficLightVisibility = Visibility.Visible;
                        fwInfo.Tooltiptext = ConvertSecurityState2TooltipText(fwInfo.TrafficLightState);
                    }

                    fwInfo.Data = sbFw.ToString();
                    vm.FirewallInformation.Add(fwInfo);
                    addedSomething = true;
                }
            }

            if (fwProductsVista != null && fwProductsVista.Length > 0)
            {
                foreach (VistaSecurityProductInfos fwProd in fwProductsVista)
                {
                    SingleEntry fwInfo = new SingleEntry(R.BA("SGallus"));
                    StringBuilder sbFw = new StringBuilder();

                    sbFw.AppendFormat(R.BA("SGallus"), fwProd.displayName);

                    fwInfo.Data = sbFw.ToString();
                    vm.FirewallInformation.Add(fwInfo);
                    addedSomething = true;
                }
            }

            // Equivalent to !addedSomething || _isWindowsFirewallActive. The Windows firewall
            // entry appears whenever that firewall is active, and otherwise only when no product
            // entry was added, in which case it carries the inactive text and a false state. For
            // example, one disabled product with the Windows firewall off gives only the product
            // entry.
            if (!addedSomething || (addedSomething && _isWindowsFirewallActive))
            {
                SingleEntry swFwInfo = new SingleEntry(R.BA("SGallus"));
                swFwInfo.Data = R.BA("SGallus");
                if (_isWindowsFirewallActive)
                {
                    swFwInfo.Data += R.BA("SGallus");
                    swFwInfo.TrafficLightState = true;
                }
                else
                {
                    swFwInfo.Data += R.BA("SGallus");
                    swFwInfo.TrafficLightState = false;
                }
                if (OSInfo.IsOSWinXP())
                {
                    swFwInfo.TrafficLightVisibility = Visibility.Visible;
                    swFwInfo.Tooltiptext = ConvertSecurityState2TooltipText(swFwInfo.TrafficLightState);
                }

                vm.FirewallInformation.Add(swFwInfo);
            }

            // Add antispyware information
            addedSomething = false;
            // Same layout as the antivirus section, but the state depends only on the enabled
            // flag.
            if (antiSpywareProducts != null && antiSpywareProducts.Length > 0)
            {
                foreach (AntiSpywareProduct avProd in antiSpywareProducts)
                {
                    SingleEntry avInfo = new SingleEntry(R.BA("SGallus"));
                    StringBuilder sbAntivir = new StringBuilder();
                    sbAntivir.AppendFormat(R.BA("SGallus"), avProd.companyName);
                    sbAntivir.AppendFormat(R.BA("SGallus"), avProd.displayName);
                    sbAntivir.AppendFormat(R.BA("SGallus"), avProd.versionNumber);

                    Nullable<bool> avState = true;
                    sbAntivir.Append(R.BA("SGallus"));
                    if (avProd.enabled)
                        sbAntivir.Append(R.BA("SGallus"));
                    else
                    {
                        avState = false;
                        sbAntivir.Append(R.BA("SGallus"));
                    }
                    avInfo.TrafficLightState = avState;
                    if (OSInfo.IsOSWinXP())
                    {
                        avInfo.TrafficLightVisibility = Visibility.Visible;
                        avInfo.Tooltiptext = ConvertSecurityState2TooltipText(avInfo.TrafficLightState);
                    }

                    avInfo.Data = sbAntivir.ToString();

                    vm.AntiSpywareInformation.Add(avInfo);
                    addedSomething = true;
                }
            }
            if (antispywareVista != null && antispywareVista.Length > 0)
            {
                foreach (VistaSecurityProductInfos avProt in antispywareVista)
                {
                    SingleEntry avInfo = new SingleEntry(R.BA("SGallus"));
                    StringBuilder sb = new StringBuilder();

                    sb.AppendFormat(R.BA("SGallus"), avProt.displayName);
                    avInfo.Data = sb.ToString();

                    vm.AntiSpywareInformation.Add(avInfo);
                    addedSomething = true;
                }
            }

            // The antispyware fallback entry is added only when both antispyware arrays are null
            // or empty.
            if (!addedSomething)
                vm.AntiSpywareInformation.Add(new SingleEntry(R.BA("SGallus")));

        }

        /// <summary>
        /// Copies the six collected states to the view model and derives each tooltip from the same
        /// value, so every tooltip matches its state.
        /// </summary>
        private void ShowSecurityStateInformation()
        {
            vm.SecurityStateAntivirus.Value = _securityStateAntivirus;
            vm.ToolTipTextAntivirus.Value = ConvertSecurityState2TooltipText(_securityStateAntivirus);
            vm.SecurityStateAutomaticUpdates.Value = _securityStateAutomaticUpdates;
            vm.ToolTipTextAutomaticUpdates.Value = ConvertSecurityState2TooltipText(_securityStateAutomaticUpdates);
            vm.SecurityStateFirewall.Value = _securityStateFirewall;
            vm.ToolTipTextFirewall.Value = ConvertSecurityState2TooltipText(_securityStateFirewall);
            vm.SecurityStateIE.Value = _securityStateIE;
            vm.ToolTipTextIE.Value = ConvertSecurityState2TooltipText(_securityStateIE);
            vm.SecurityStateWireless.Value = _securityStateWireless;
            vm.ToolTipTextWireless.Value = ConvertSecurityState2TooltipText(_securityStateWireless);
            vm.SecurityStateAntiSpyware.Value = _securityStateAntiSpyware;
            vm.ToolTipTextAntiSpyware.Value = ConvertSecurityState2TooltipText(_securityStateAntiSpyware);

        }

        /// <summary>
        /// Lists only connections that are signaled, of WLAN type and connected; all others are
        /// skipped, and if none qualify a single fallback entry is added.
        /// </summary>
        private void ShowConnectionInformation(CMIOB_Connection[] connections)
        {
            bool addedSomething = false;

            if (connections != null && connections.Length > 0)
            {
                foreach (CMIOB_Connection connection in connections)
                {
                    if (    connection.isSignaled
                        &&  connection.eConnectionType == ConnectionType.WLAN
                        &&  connection.WLANConnectedState == WlanConnectionState.Connected)
                    {
                        SingleEntry connInfo = new SingleEntry(R.BA("SGallus"));
                        // Unlike the product entries, wireless traffic lights are made visible on
                        // every system.
                        connInfo.TrafficLightVisibility = Visibility.Visible;
                        StringBuilder sbWlanInfo = new StringBuilder();
                        sbWlanInfo.AppendFormat(R.BA("SGallus"), connection.WLANSSID);

                        // Maps the cipher to a flat category: open gives false, WEP gives null,
                        // and WPA and WPA2 give true, each with its own tooltip.
                        switch (ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(connection.WLANEncryption))
                        {
                            case WlanHelper.WLanBssidFlatEncType.Open:
                                sbWlanInfo.AppendFormat(R.BA("SGallus"));
                                connInfo.TrafficLightState = false;
                                connInfo.Tooltiptext = R.BA("SGallus");
                                break;

                            case WlanHelper.WLanBssidFlatEncType.WEP:
                                sbWlanInfo.AppendFormat(R.BA("SGallus"));
                                connInfo.TrafficLightState = null;
                                connInfo.Tooltiptext = R.BA("SGallus");
                                break;

                            case WlanHelper.WLanBssidFlatEncType.WPA:
                                sbWlanInfo.AppendFormat(R.BA("SGallus"));
                                connInfo.TrafficLightState = true;
                                connInfo.Tooltiptext = R.BA("SGallus");
                                break;

                            case WlanHelper.WLanBssidFlatEncType.WPA2:
                                sbWlanInfo.AppendFormat(R.BA("SGallus"));
                                connInfo.TrafficLightState = true;
                                connInfo.Tooltiptext = R.BA("SGallus");
                                break;

                            // Undefined and Unknown append nothing more and set neither state nor
                            // tooltip, so the entry holds only the SSID line.
                            case WlanHelper.WLanBssidFlatEncType.Undefined:
                            case WlanHelper.WLanBssidFlatEncType.Unknown:
                                break;
                        }
                        connInfo.Data = sbWlanInfo.ToString();
                        vm.WirelessInformation.Add(connInfo);
                        addedSomething = true;
                    }
                }
            }
            if (!addedSomething)
                vm.WirelessInformation.Add(new SingleEntry(R.BA("SGallus")));
        }
        /// <summary>
        /// Builds one row per zone level from a four-element array, taking elements 0 to 3 in
        /// order. A null or empty array, or any other length, gives a single fallback entry
        /// instead.
        /// </summary>
        private void ShowInternetExplorerInformation(IESecurityLevel[] ieSecurityLevel)
        {
            if (ieSecurityLevel != null && ieSecurityLevel.Length > 0)
            {
                if (ieSecurityLevel.Length == 4)
                {
                    vm.ExplorerInformation.Add(ConvertSecurityLevel2SingleEntry(R.BA("SGallus"), ieSecurityLevel[0]));
                    vm.ExplorerInformation.Add(ConvertSecurityLevel2SingleEntry(R.BA("SGallus"), ieSecurityLevel[1]));
                    vm.ExplorerInformation.Add(ConvertSecurityLevel2SingleEntry(R.BA("SGallus"), ieSecurityLevel[2]));
                    vm.ExplorerInformation.Add(ConvertSecurityLevel2SingleEntry(R.BA("SGallus"), ieSecurityLevel[3]));
                    // Returning here keeps the fallback below from being added after the four
                    // rows.
                    return;
                }
            }
            vm.ExplorerInformation.Add(new SingleEntry(R.BA("SGallus")));
        }

        /// <summary>
        /// Turns AUOptions into one entry: 1 gives false, 2 and 3 give null, and 4 and 5 give true.
        /// Any other value appends no text and sets no state, so secState stays null.
        /// </summary>
        private void ShowWindowsUpdateSettings(WinAutoUpdateSettings updateSettings)
        {
            if (updateSettings != null)
            {
                SingleEntry winupdateInfo = new SingleEntry(R.BA("SGallus"));
                StringBuilder sb = new StringBuilder();

                Nullable<bool> secState = null;
                if (updateSettings.AUOptions == 1)
                {
                    sb.Append(R.BA("SGallus"));
                    secState = false;
                    winupdateInfo.TrafficLightState = false;
                }
                else if (updateSettings.AUOptions == 2)
                {
                    sb.Append(R.BA("SGallus"));
                    secState = null;
                    winupdateInfo.TrafficLightState = null;
                }
                else if (updateSettings.AUOptions == 3)
                {
                    sb.Append(R.BA("SGallus"));
                    secState = null;
                    winupdateInfo.TrafficLightState = null;
                }
                else if (updateSettings.AUOptions == 4)
                {
                    sb.Append(R.BA("SGallus"));
                    secState = true;
                    winupdateInfo.TrafficLightState = true;
                }
                else if (updateSettings.AUOptions == 5)
                {
                    sb.Append(R.BA("SGallus"));
                    secState = true;
                    winupdateInfo.TrafficLightState = true;
                }

                // Only on XP does this method write the page-wide automatic updates state and show
                // the light; on other systems that state comes from the worker's provider health
                // query.
                if (OSInfo.IsOSWinXP())
                {
                    _securityStateAutomaticUpdates = secState;
                    winupdateInfo.Tooltiptext = ConvertSecurityState2TooltipText(_securityStateAutomaticUpdates);
                    winupdateInfo.TrafficLightVisibility = Visibility.Visible;
                }
                winupdateInfo.Data = sb.ToString();

                vm.UpdatesInformation.Add(winupdateInfo);
            }
            else
                vm.UpdatesInformation.Add(new SingleEntry(R.BA("SGallus")));
        }

        #region Helper Methods
        /// <summary>
        /// Creates an entry with the given title and one text per listed zone level; a value
        /// outside the listed cases leaves Data as an empty string.
        /// </summary>
        SingleEntry ConvertSecurityLevel2SingleEntry(string title, IESecurityLevel secLevel)
        {
            SingleEntry retElem = new SingleEntry(title);
            StringBuilder sb = new StringBuilder();

            switch (secLevel)
            {
                case IESecurityLevel.ZONE_C_CUSTOM:
                    sb.Append(R.BA("SGallus"));
                    break;
                case IESecurityLevel.ZONE_L_LOW:
                    sb.Append(R.BA("SGallus"));
                    break;
                case IESecurityLevel.ZONE_M_MEDIUM:
                    sb.Append(R.BA("SGallus"));
                    break;
                case IESecurityLevel.ZONE_MH_MEDIUMHIGH:
                    sb.Append(R.BA("SGallus"));
                    break;
                case IESecurityLevel.ZONE_H_HIGH:
                    sb.Append(R.BA("SGallus"));
                    break;
                case IESecurityLevel.ZONE_D_DISABLED:
                    sb.Append(R.BA("SGallus"));
                    break;
                case IESecurityLevel.ZONE_M_ACTIVX:
                    sb.Append(R.BA("SGallus"));
                    break;
            }
            retElem.Data = sb.ToString();

            return retElem;

        }
        /// <summary>
        /// Picks one of three tooltip texts: null is tested first, then true, and false falls
        /// through to the last return.
        /// </summary>
        private string ConvertSecurityState2TooltipText(Nullable<bool> state)
        {
            if(!state.HasValue)
                return R.BA("SGallus");
            if (state == true)
                return R.BA("SGallus");

            return R.BA("SGallus");

        }
        #endregion
        #endregion

        #region Command/Operation Methods
        internal void OnCMDInfoSecurityPackage()
        {
        }

        internal void OnCMDInfoGerSecureInINet()
        {
        }
        /// <summary>
        /// Runs the data collection in the progress dialog's worker with cancelling disabled and a
        /// 0 to 100 range, then rebuilds the page. The lists and states are cleared after the
        /// dialog call and before the Show methods, so each refresh replaces the previous rows
        /// instead of appending to them.
        /// </summary>
        internal void OnCMDRefreshInformation()
        {
            DlgTProgress dlgProg = new DlgTProgress();
            HelperWindow.SetWndOwnerSafe(dlgProg, _PM.wndOwnable);
            dlgProg.DialogText = R.BA("SGallus");
            dlgProg.CancelAllowed = false;
            dlgProg.RunWorkerThread(new DlgProgressSettings() { StartIncValue = 0, EndIncValue = 100 }, DlgProgressWorkerThread);

            vm.FirewallInformation.Clear();
            vm.AntivirInformation.Clear();
            vm.ExplorerInformation.Clear();
            vm.UpdatesInformation.Clear();
            vm.WirelessInformation.Clear();
            vm.AntiSpywareInformation.Clear();

            vm.SecurityStateAntivirus.Value = null;
            vm.SecurityStateAutomaticUpdates.Value = null;
            vm.SecurityStateFirewall.Value = null;
            vm.SecurityStateIE.Value = null;
            vm.SecurityStateWireless.Value = null;
            vm.SecurityStateAntiSpyware.Value = null;

            // When the dialog reports cancellation, the lists stay empty and every state stays
            // null.
            if(!dlgProg.Cancelled)
            {
                // Order matters: ShowWindowsUpdateSettings can set the automatic updates state on
                // XP, so ShowSecurityStateInformation comes last.
                ShowSecurityInformation(_avProducts, _fwProducts, _avProductsVista, _fwProductsVista, _antiSpywareProduct, _antiSpywareProductsVista);
                ShowConnectionInformation(_connections);
                ShowInternetExplorerInformation(_ieSecurityLevel);
                ShowWindowsUpdateSettings(_updateSettings);
                ShowSecurityStateInformation();
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker passed as sender and writes results only into the private
        /// fields, which OnCMDRefreshInformation reads after the dialog call. It reports progress
        /// at 20, 60, 80 and 100. Each early return on CancellationPending leaves the remaining
        /// fields with their values from the previous refresh.
        /// </summary>
        void DlgProgressWorkerThread(Object sender, DoWorkEventArgs e)
        {
            BackgroundWorker Waiter = (BackgroundWorker)sender;
            DlgProgressSettings progressSettings = (DlgProgressSettings)e.Argument;
            Waiter.ReportProgress(20, R.BA("SGallus"));
            if (Waiter.CancellationPending) return;

            _avProducts = SystemInfos.GetAntivirusInfos();

            if (Waiter.CancellationPending) return;
            Waiter.ReportProgress(60, R.BA("SGallus"));
            _fwProducts = SystemInfos.GetFirewallInfos();
            _isWindowsFirewallActive = SecuritySettings.IsWindowsFirewallEnabled();

            if (Waiter.CancellationPending) return;
            // There is no cancellation check after this point, so once the third check passes the
            // rest of the method always runs.
            _updateSettings = SystemInfos.GetCurrentWindowsAutoUpdateSettings();
            _antiSpywareProduct = SystemInfos.GetAntiSpywareInfos();

            Waiter.ReportProgress(80, R.BA("SGallus"));
            // On systems other than XP, the states come from provider health queries and the
            // product lists from the VISTA queries.
            if (!OSInfo.IsOSWinXP())
            {
                // The starting value is replaced through the out argument, and each result is used
                // only when its call returns true.
                SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH secProvHealth = SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_SNOOZE;
                if (SecuritySettings.GetSecurityProviderHealth(SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_ANTIVIRUS, out secProvHealth))
                    _securityStateAntivirus = ConvertSecurityProviderHealth2NullableBool(secProvHealth);

                if(SecuritySettings.GetSecurityProviderHealth(SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_FIREWALL, out secProvHealth))
                    _securityStateFirewall = ConvertSecurityProviderHealth2NullableBool(secProvHealth);

                if (SecuritySettings.GetSecurityProviderHealth(SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_AUTOUPDATE_SETTINGS, out secProvHealth))
                    _securityStateAutomaticUpdates = ConvertSecurityProviderHealth2NullableBool(secProvHealth);

                if (SecuritySettings.GetSecurityProviderHealth(SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_INTERNET_SETTINGS, out secProvHealth))
                    _securityStateIE = ConvertSecurityProviderHealth2NullableBool(secProvHealth);

                if (SecuritySettings.GetSecurityProviderHealth(SecuritySettings.WSC_SECURITY_PROVIDER.WSC_SECURITY_PROVIDER_ANTISPYWARE, out secProvHealth))
                    _securityStateAntiSpyware = ConvertSecurityProviderHealth2NullableBool(secProvHealth);

                _fwProductsVista = SystemInfos.GetFirewallInfosVISTA();
                _avProductsVista = SystemInfos.GetAntivirusInfosVISTA();
                _antiSpywareProductsVista = SystemInfos.GetAntiSpywareVISTA();
            }
            else
            {
                // On XP the states are derived from the WMI product arrays read above.
                _securityStateAntivirus = ExtractAntivirusStateFromWMIAntivirusInfo(_avProducts);
                _securityStateFirewall = ExtractFirewallStateFromWMIFirewallInfo(_fwProducts, _isWindowsFirewallActive);
            }
            _ieSecurityLevel = SystemInfos.GetCurrentLevel4IEZones();

            // Starts true and can only be lowered. Any open network makes it false for the rest of
            // the loop; WEP, Unknown or Undefined turn true into null; WPA and WPA2 leave it as it
            // is. For example, WPA2 then WEP gives null, and WEP then Open gives false. With no
            // qualifying connection, or no application model, it stays true.
            Nullable<bool> isWlanEnabled = true;
            // Connections are read only when the application object implements ITAHMAppModelMain;
            // otherwise _connections keeps its previous value.
            if (Application.Current is ITAHMAppModelMain)
            {
                ITAHMAppModelMain model = (ITAHMAppModelMain)Application.Current;
                MCommon.MInfraISClientInfoMain infraIS = model.GetMInfraISClientInfoMain();

                if (infraIS != null)
                {
                    CMIOB_Connection[] objects = infraIS.GetConnectionObjects();
                    if (objects != null && objects.Length > 0)
                    {
                        foreach (CMIOB_Connection connection in objects)
                        {
                            if (connection.isSignaled && connection.eConnectionType == ConnectionType.WLAN && connection.WLANConnectedState == WlanConnectionState.Connected)
                            {
                                WlanHelper.WLanBssidFlatEncType encType = ConverterWLanBssidEncType2Image.ConvertDot11CipherAlgorithm2FlatEncType(connection.WLANEncryption);
                                switch (encType)
                                {
                                    case WlanHelper.WLanBssidFlatEncType.Open:
                                        isWlanEnabled = false;
                                        break;
                                    case WlanHelper.WLanBssidFlatEncType.Unknown:
                                        if (isWlanEnabled == true)
                                            isWlanEnabled = null;
                                        break;
                                    case WlanHelper.WLanBssidFlatEncType.WEP:
                                        if(isWlanEnabled == true)
                                            isWlanEnabled = null;
                                        break;
                                    case WlanHelper.WLanBssidFlatEncType.Undefined:
                                        if (isWlanEnabled == true)
                                            isWlanEnabled = null;
                                        break;
                                    case WlanHelper.WLanBssidFlatEncType.WPA:
                                    case WlanHelper.WLanBssidFlatEncType.WPA2:
                                        break;
                                }
                            }
                        }
                        // The whole array is stored, not only the qualifying connections, because
                        // ShowConnectionInformation applies the same filter again.
                        _connections = objects;
                    }
                    else
                        _connections = null;
                }
            }
            _securityStateWireless = isWlanEnabled;
            
            Waiter.ReportProgress(100, R.BA("SGallus"));
        }
        
        /// <summary>
        /// GOOD gives true and POOR gives false; NOTMONITORED, SNOOZE and any unlisted value give
        /// null.
        /// </summary>
        Nullable<bool> ConvertSecurityProviderHealth2NullableBool(SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH secProvHealth)
        {
            Nullable<bool> retVal = null;
            switch (secProvHealth)
            {
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_GOOD:
                    retVal = true;
                    break;
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_NOTMONITORED:
                    retVal = null;
                    break;
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_POOR:
                    retVal = false;
                    break;
                case SecuritySettings.WSC_SECURITY_PROVIDER_HEALTH.WSC_SECURITY_PROVIDER_HEALTH_SNOOZE:
                    retVal = null;
                    break;
            }
            return retVal;
        }

        

        /// <summary>
        /// Null when there are no products; otherwise true only if every product is up to date and
        /// has on-access scanning on. For example, two products where one is outdated gives false.
        /// </summary>
        Nullable<bool> ExtractAntivirusStateFromWMIAntivirusInfo(AntiVirusProduct[] avProducts)
        {
            Nullable<bool> retVal = null;

            if (avProducts == null || avProducts.Length == 0)
                return retVal;

            bool uptodate = true;
            bool onaccess = true;
            foreach (AntiVirusProduct avProduct in avProducts)
            {
                if (!avProduct.productUptoDate)
                    uptodate = false;
                if (!avProduct.onAccessScanningEnabled)
                    onaccess = false;
            }
            if (onaccess && uptodate)
                retVal = true;
            else
                retVal = false;
            
            return retVal;
        }

        /// <summary>
        /// An active Windows firewall gives true regardless of the products. Otherwise no products
        /// gives false, and products give true only if all are enabled; for example, one enabled
        /// and one disabled product gives false.
        /// </summary>
        Nullable<bool> ExtractFirewallStateFromWMIFirewallInfo(FirewallProduct[] fwProducts, bool isWindowsFirewallActive)
        {
            Nullable<bool> retVal = false;
   
            if(isWindowsFirewallActive)
            {
                retVal = true;
                return retVal;
            }

            if (fwProducts == null || fwProducts.Length == 0)
                return retVal;

            bool allEnabled = true;
            foreach (FirewallProduct fwProduct in fwProducts)
            {
                if (!fwProduct.enabled)
                    allEnabled = false;

            }
            retVal = allEnabled;

            return retVal;
        }

        /// <summary>
        /// Opens the system Windows Update dialog through SystemControlPanel; the page itself is
        /// not refreshed here.
        /// </summary>
        internal void OnCMDChangeWindowsUpdatesSettings()
        {
            bool retVal = SystemControlPanel.OpenWindowsUpdateDlg();
        }

        /// <summary>
        /// Opens the system Internet settings dialog at its Security property; as with the update
        /// dialog, the page is not refreshed here.
        /// </summary>
        internal void OnCMDChangeIESecuritySettings()
        {
            bool retVal = SystemControlPanel.OpenInternetSettingsDlg(SystemControlPanel.IESettingsProperty.Security);
        }
        #endregion
    }
}
