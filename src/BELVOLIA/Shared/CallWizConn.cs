/*
 * Opens the connection wizard in one of several start modes, shown modally over the main window,
 * and turns its outcome into a WizConnectionResult. Most entry points build a WizConnection, fill
 * the page parameters their mode needs, and run it through CallWizConnection. Most then hand the
 * close state and parameters to CheckWizConnRetCheckDoDial, which may dial a connection or start a
 * troubleshooting step before returning. Profile-editing entry points copy edited values back
 * through their ref arguments only when the wizard closed with Ok. The one piece of shared state
 * is the static parameter saved by CallCnfInitialWelcome, which CallCnfInitialWelcomeDelayedDoDial
 * consumes and clears, so those two are meant to be called in that order.
 */
using System;
using System.Windows;
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Shared
{
    /// <summary>
    /// Every member is static. Each wizard is created with TAHMVMStatic.ViewModelFactory.MainWnd as
    /// owner, and the same window is passed on as owner to the follow-up dialogs and dial calls.
    /// </summary>
    public class CallWizConn
    {
        /// <summary>
        /// Chooses which dial branch of CheckWizConnRetCheckDoDial runs when the wizard closes with
        /// a plain Ok. undef adds no dial, so only an explicit Result set by the wizard can trigger
        /// one.
        /// </summary>
        private enum ForceDialMode { undef, Ras, WLan, TalvoZo }
        /// <summary>
        /// Carries the wizard parameters from a confirmed initial-welcome run to the later delayed
        /// dial. It is set only on an Ok close, cleared after every delayed call, and otherwise
        /// keeps its previous value.
        /// </summary>
        private static WizConnectionNS.Shared.MView.WizConnectionParameter _iInitialWelcomeDelayedDoDialParameter = null;

        /// <summary>
        /// Runs the initial-configuration welcome wizard but defers any follow-up. On Ok it stores
        /// the parameters for CallCnfInitialWelcomeDelayedDoDial instead of passing them to
        /// CheckWizConnRetCheckDoDial. The returned result is always the default-constructed value,
        /// whatever the close state.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfInitialWelcome()
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd, WizConnectionNS.Shared.MView.WizConnectionStartMode.Welcome_InitalConfig);

            CallWizConnection(wizConn);
            // A null container or a non-Ok close stores nothing. A later delayed call can
            // therefore still act on parameters kept from an earlier confirmed run.
            if (wizConn.ResultContainer != null)
            {
                if (wizConn.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Ok)
                {
                    _iInitialWelcomeDelayedDoDialParameter = wizConn.Parameter;
                }
            }

            return ret;
        }

        /// <summary>
        /// Performs the follow-up that the welcome wizard requested, after that wizard has already
        /// closed. A container is built with ClosedState Ok so CheckWizConnRetCheckDoDial always
        /// takes its Ok path; with no stored parameters, that path returns Error. Example: after
        /// one confirmed welcome run, the first call acts on the stored Result, and a second call
        /// returns Error because the field was cleared.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfInitialWelcomeDelayedDoDial()
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            ObmeRia.MView.Helper.WizResultContainer wizResultContainer = new ObmeRia.MView.Helper.WizResultContainer();

            wizResultContainer.ClosedState = ObmeRia.MView.Helper.WizCloseState.Ok;
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret, _iInitialWelcomeDelayedDoDialParameter, wizResultContainer, ForceDialMode.undef);
            // Clearing after use makes each stored run act at most once.
            _iInitialWelcomeDelayedDoDialParameter = null;
            return ret;
        }

        /// <summary>
        /// Runs the wizard in New mode with no forced dial. A dial happens only if the wizard sets
        /// a dial Result itself.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfNew()
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd, WizConnectionNS.Shared.MView.WizConnectionStartMode.New);

            CallWizConnection(wizConn);
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret, wizConn.Parameter, wizConn.ResultContainer, ForceDialMode.undef);
            // Cleanup is called only after the result check, because the dial branches in
            // CheckWizConnRetCheckDoDial still read wizConn.Parameter and its pages.
            wizConn.Cleanup();
            return ret;
        }

        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfSELROLIAServices()
        {
            return CallCnfSELROLIAServices(WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfSELROLIAServices);
        }

        /// <summary>
        /// Shows the services wizard in the given mode and ignores how it closed. No result check
        /// or dial runs, and the default result is returned even on Cancel.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfSELROLIAServices(WizConnectionNS.Shared.MView.WizConnectionStartMode mode)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd,
                    mode);

            CallWizConnection(wizConn);
            wizConn.Cleanup();
            return ret;
        }

        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfRouterWLAN(string rtrSerialnumber_Key)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd, 
                    WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfRouterWLAN);

            // The router serial key must be on the page parameters before CallWizConnection,
            // because that call initialises and shows the wizard.
            wizConn.Parameter.VMDPageCnfRouterWLAN.rtrSerialnumber_Key = rtrSerialnumber_Key;
            CallWizConnection(wizConn);
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret, wizConn.Parameter, wizConn.ResultContainer, ForceDialMode.undef);
            wizConn.Cleanup();
            return ret;
        }

        /// <summary>
        /// Edits or creates a dial-up profile. With CreateNewProfile false, EntryName preloads the
        /// page and the wizard works on that existing profile. EntryName receives the page's name
        /// back only on an Ok close, so Cancel leaves the caller's string untouched. A Result of
        /// ISDNModem_RasDial makes CheckWizConnRetCheckDoDial dial the name on this same page.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfDialUp(bool CreateNewProfile, ref string EntryName)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd, WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfDialUp);
            var p = wizConn.Parameter.VMDPageCnfDialUp;

            // For a new profile the page name keeps whatever the wizard starts with, so the
            // incoming EntryName is not used.
            if (!CreateNewProfile)
            {
                p.Name.Value = EntryName;
            }
            p.UseExistingProfil = !CreateNewProfile;
            CallWizConnection(wizConn);
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret, wizConn.Parameter, wizConn.ResultContainer, ForceDialMode.undef);
            // The write-back reads the same p.Name.Value that an ISDNModem_RasDial result dials,
            // so the returned name matches any dial that was started.
            if (wizConn.ResultContainer != null)
            {
                if (wizConn.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Ok)
                {
                    EntryName = p.Name.Value;
                }
            }
            wizConn.Cleanup();
            return ret;
        }

        /// <summary>
        /// Shows the hotspot list with WLan forced, so a plain Ok enters the WLAN dial branch. That
        /// branch dials only when the parameter's _resultMode is the manual, hotspot or WPS profile
        /// mode, and it reports Ok either way.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfWLANHSList()
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd, WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanHSList);
            var p = wizConn.Parameter.VMDPageWLANHSList;

            CallWizConnection(wizConn);
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret, wizConn.Parameter, wizConn.ResultContainer, ForceDialMode.WLan);
            wizConn.Cleanup();
            return ret;
        }

        /// <summary>
        /// Same round trip as CallCnfDialUp, but on the DSL page. A LANDSL_RasDial Result dials the
        /// name held on that page.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfDSL(bool CreateNewProfile, ref string EntryName)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd, WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfDSL);
            var p = wizConn.Parameter.VMDPageCnfDSL;

            if (!CreateNewProfile)
            {
                p.Name.Value = EntryName;
            }
            p.UseExistingProfil = !CreateNewProfile;
            CallWizConnection(wizConn);
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret, wizConn.Parameter, wizConn.ResultContainer, ForceDialMode.undef);
            if (wizConn.ResultContainer != null)
            {
                if (wizConn.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Ok)
                {
                    EntryName = p.Name.Value;
                }
            }
            wizConn.Cleanup();
            return ret;
        }
        
        /// <summary>
        /// Creates or edits a WLAN profile and chooses between two wizard pages. An empty profName
        /// falls back to ssid; if the name is still empty or no device GUID string is given, the
        /// manual page is used, otherwise the hotspot page. Example: profName "", ssid "Cafe" and
        /// deviceGuidString "" give profName "Cafe" and the manual page; with a non-empty GUID
        /// string the same inputs give the hotspot page. ForceDailOnOK turns a plain Ok into a WLAN
        /// dial. All four ref values are written back only on an Ok close.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfWLANHS(bool CreateNewProfile, 
                                                                                    ref string profName, ref string ssid,
                                                                                    ref string deviceGuidString, ref MCommon.Helper.WlanHelper.WLanBssidFlatEncType flatEncType,
                                                                                    bool ForceDailOnOK)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();

            // Because profName is a ref parameter, this fallback changes the caller's variable
            // even if the wizard is later cancelled.
            if (string.IsNullOrEmpty(profName))
            {
                profName = ssid;
            }
            if (string.IsNullOrEmpty(profName) || string.IsNullOrEmpty(deviceGuidString))
            {
                /************ PROFILE MANUAL ************/
                WizConnectionNS.Main.WizConnection wizConn =
                    new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd,
                        WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanProfManual);
                var p = wizConn.Parameter.VMDPageCnfWLANProfileManual;

                p.ProfileName.Value = profName;
                p.Ssid.Value = ssid;
                // An empty ssid starts the page as non-broadcast and collapses
                // NonBroadcastVisibility. With a known ssid, both values keep the page's own
                // defaults.
                p.NonBroadcast.Value = String.IsNullOrEmpty(ssid);
                if (p.NonBroadcast.Value)
                {
                    p.NonBroadcastVisibility.Value = Visibility.Collapsed;
                }
                p.DeviceGuidString = deviceGuidString;
                p.EncType = flatEncType;
                // CreateNewProfile is passed through unchanged; this method does not use it to
                // choose the page.
                p.CreateNewProfile = CreateNewProfile;
                CallWizConnection(wizConn);
                // The WLAN dial branch selects its page by _resultMode. The name and device from
                // this manual page are dialed only when that mode is CnfWlanProfManual.
                ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret,
                                                 wizConn.Parameter, wizConn.ResultContainer,
                                                 ForceDailOnOK ? ForceDialMode.WLan : ForceDialMode.undef);
                // DeviceGuidString and EncType are copied from the page, so any values the wizard
                // changed replace the caller's inputs.
                if (wizConn.ResultContainer != null)
                {
                    if (wizConn.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Ok)
                    {
                        profName = p.ProfileName.Value;
                        ssid = p.Ssid.Value;
                        deviceGuidString = p.DeviceGuidString;
                        flatEncType = p.EncType;
                    }
                }
                wizConn.Cleanup();
            }
            else
            {
                /************ PROFILE HOTSPOT ************/
                WizConnectionNS.Main.WizConnection wizConn =
                    new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd,
                        WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanProfHS);
                var p = wizConn.Parameter.VMDPageCnfWLANProfileHS;

                p.ProfileName.Value = profName;
                p.Ssid.Value = ssid;
                // This path is reached only with a non-empty profile name and device GUID string,
                // and NonBroadcast is fixed to false here regardless of ssid.
                p.NonBroadcast.Value = false;
                p.DeviceGuidString = deviceGuidString;
                p.EncType = flatEncType;
                p.CreateNewProfile = CreateNewProfile;
                CallWizConnection(wizConn);
                ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret,
                                                 wizConn.Parameter, wizConn.ResultContainer,
                                                 ForceDailOnOK ? ForceDialMode.WLan : ForceDialMode.undef);
                if (wizConn.ResultContainer != null)
                {
                    if (wizConn.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Ok)
                    {
                        profName = p.ProfileName.Value;
                        ssid = p.Ssid.Value;
                        deviceGuidString = p.DeviceGuidString;
                        flatEncType = p.EncType;
                    }
                }
                wizConn.Cleanup();
            }
            return ret;
        }

        /// <summary>
        /// Same round-trip rules as CallCnfWLANHS. ForceDailOnOK selects the TalvoZo dial path
        /// instead of the plain WLAN one.
        /// </summary>
        public static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfGalraTiaHS(bool CreateNewProfile,
                                                                                   ref string ProfileName, ref string Ssid,
                                                                                   ref string DeviceGuidString,
                                                                                   ref Fendavel.MSystemHlp.WLAN.WlanHotspotAuthentication HotspotAuth,
                                                                                   bool ForceDailOnOK)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                    new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd,
                        WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfTMobHS);
            // The TalvoZo dial branch of CheckWizConnRetCheckDoDial reads the profile name, the
            // selected device and HotspotAuth from this same page, so the values set here feed
            // that dial.
            var p = wizConn.Parameter.VMDPageCnfTalvoZoHS;

            // Unlike CallCnfWLANHS, no fallback from Ssid to ProfileName is applied, and the
            // inputs do not choose between pages.
            p.ProfileName.Value = ProfileName;
            p.Ssid.Value = Ssid;
            p.DeviceGuidString = DeviceGuidString;
            p.HotspotAuth = HotspotAuth;
            p.CreateNewProfile = CreateNewProfile;
            CallWizConnection(wizConn);
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret,
                                             wizConn.Parameter, wizConn.ResultContainer,
                                             ForceDailOnOK ? ForceDialMode.TalvoZo : ForceDialMode.undef);
            if (wizConn.ResultContainer != null)
            {
                if (wizConn.ResultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Ok)
                {
                    ProfileName = p.ProfileName.Value;
                    Ssid = p.Ssid.Value;
                    DeviceGuidString = p.DeviceGuidString;
                    HotspotAuth = p.HotspotAuth;
                }
            }
            wizConn.Cleanup();

            return ret;
        }

        /// <summary>
        /// Runs the WPS wizard for one adapter and always forces a WLAN dial on a plain Ok.
        /// DeviceGuid must have a value: reading Value on a null Guid? throws
        /// InvalidOperationException before any wizard is shown.
        /// </summary>
        internal static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfWLANWPS(string ssid, string DeviceID, Guid? DeviceGuid)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                    new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd,
                        WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanWPS);


            wizConn.Parameter.VMDPageCnfWLANWPS.DeviceParameter = new Fendavel.MSystemHlp.WLAN.WiFiProtectedSetup.WPSDeviceParameter(ssid, DeviceID, DeviceGuid.Value);
            CallWizConnection(wizConn);
            // The WPS dial uses wpsResultProfile.Name from the page, so the profile produced by
            // the wizard is the one connected, on the adapter given here.
            ret = CheckWizConnRetCheckDoDial(TAHMVMStatic.ViewModelFactory.MainWnd, ret,
                                                 wizConn.Parameter, wizConn.ResultContainer,
                                                 ForceDialMode.WLan);
            wizConn.Cleanup();
            return ret;

        }

        /// <summary>
        /// Hands the three router objects to the channel page before the wizard is shown. The
        /// result comes from that page instead of from CheckWizConnRetCheckDoDial.
        /// </summary>
        internal static WizConnectionNS.Shared.MView.WizConnectionResult CallCnfWLANChannel
                                                   (Fendavel.MInfraIS2.Info.CMIOB_WLanBssid wlanConnectionToRouter,
                                                    Fendavel.MInfraIS2.Info.CMIOB_Connection routerConnection,
                                                    Fendavel.MInfraIS2.Info.CMIOB_TR64Router routerToConfigure)
        {
            WizConnectionNS.Shared.MView.WizConnectionResult ret = new WizConnectionNS.Shared.MView.WizConnectionResult();
            WizConnectionNS.Main.WizConnection wizConn =
                    new WizConnectionNS.Main.WizConnection(TAHMVMStatic.ViewModelFactory.MainWnd,
                        WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanChannel);

            var p = wizConn.Parameter.VMDPageCnfWLANChannel;
            p.WLANConnection = routerConnection;
            p.WLANBssidOfRouter = wlanConnectionToRouter;
            p.RouterToConfigure = routerToConfigure;

            CallWizConnection(wizConn);
            // The channel wizard reports its outcome on its page rather than through
            // ResultContainer. Only the two error results produce a message, and the returned result
            // always stays the default.
            CheckCnfWLANChannelResult(p.Result);
            wizConn.Cleanup();
            return ret;
        }

        /// <summary>
        /// Maps the channel wizard's page result to an error box. Every other value, success
        /// included, shows nothing, and the box's return value is not used.
        /// </summary>
        private static void CheckCnfWLANChannelResult(WizConnectionNS.Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult result)
        {
            if (result == WizConnectionNS.Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult.Error_RouterConnectionMissing)
            {
                DlgManagerNS.MessageBox.Show(TAHMVMStatic.ViewModelFactory.MainWnd, A.R.B(1962),
                    A.R.B(112894), 
                    MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (result == WizConnectionNS.Shared.MView.VMDPageCnfWLANChannel.CnfWLANChannelResult.Error_WlanCtrlNotInitializedGhz)
            {
                var msgBoxResult = DlgManagerNS.MessageBox.Show(TAHMVMStatic.ViewModelFactory.MainWnd, A.R.B(1962),
                                             A.R.B(113128),
                                             MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Turns a closed wizard into a result and, on confirmation, starts the matching connection
        /// or troubleshooting step. Cancel gives Cancelled; any other non-Ok close leaves the incoming
        /// ret unchanged. On Ok the wizard's own Result wins over the plain Ok, and ForceDailMode
        /// adds a dial only when that result is plain Ok.
        /// </summary>
        private static WizConnectionNS.Shared.MView.WizConnectionResult CheckWizConnRetCheckDoDial(Window owner, WizConnectionNS.Shared.MView.WizConnectionResult ret, 
                                                                                                   WizConnectionNS.Shared.MView.WizConnectionParameter wizConnParam, ObmeRia.MView.Helper.WizResultContainer resultContainer,
                                                                                                   ForceDialMode ForceDailMode)
        {
            // With a null container there is no close state to evaluate, and ret is returned as
            // passed in. Every caller here passes a default-constructed value.
            if (resultContainer != null)
            {
                if (resultContainer.ClosedState != ObmeRia.MView.Helper.WizCloseState.Ok)
                {
                    if (resultContainer.ClosedState == ObmeRia.MView.Helper.WizCloseState.Cancel)
                    {
                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Cancelled;
                    }
                }
                else
                {
                    // This check runs before any page is read, because every follow-up branch
                    // dereferences wizConnParam. It is also the case
                    // CallCnfInitialWelcomeDelayedDoDial reaches when nothing was stored.
                    if (wizConnParam == null)
                    {
                        return WizConnectionNS.Shared.MView.WizConnectionResult.Error;
                    }
                    // undefined means the wizard asked for no follow-up step, so the close counts
                    // as a plain Ok.
                    if (wizConnParam.Result != WizConnectionNS.Shared.MView.WizConnectionResult.undefined)
                    {
                        ret = wizConnParam.Result;
                    }
                    else
                    {
                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    }

                    // This is not part of the else-if chain below. After the dialog, ret is still
                    // StartErrorAssistanceOnWLANError, and none of the later branches match that value.
                    if (ret == WizConnectionNS.Shared.MView.WizConnectionResult.StartErrorAssistanceOnWLANError)
                    {
                        // The troubleshooting dialog's answer is not used.
                        var res = DlgManagerNS.DlgSolveWlanProblems.Show(owner);
                    }

                    // Each branch that performs its step resets ret to Ok, so callers see Ok
                    // rather than the Start... or Restart... request. StartAAK is the
                    // exception and is returned unchanged.
                    if (ret == WizConnectionNS.Shared.MView.WizConnectionResult.DialWLANCheckAAK)
                    {
                        // The profile name and adapter come from the connection-check values on
                        // the parameter, not from a profile page. The boolean from
                        // DialAndWLANCheckAAK is not used, and ret becomes Ok whatever it reports.
                        var ProfName = wizConnParam.pageCheckWLANConnectionProfilename;
                        Guid? WLanDevGuid = wizConnParam.pageCheckWLANConnectionSelectedWLANDevInterfaceGuid;
                        var WLanDevInterfaceDescription = wizConnParam.pageCheckWLANConnectionSelectedWLANDevInterfaceDescription;
                        var newDialWLANCheckAAK = new DialWLANCheckAAK();

                        bool dialportal = newDialWLANCheckAAK.DialAndWLANCheckAAK(owner, ProfName,
                                                                           WLanDevGuid, WLanDevInterfaceDescription);
                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    }
                    else if (ret == WizConnectionNS.Shared.MView.WizConnectionResult.StartAAK)
                    {
                        // Without a found TR-64 router no browser is started, but StartAAK is
                        // still returned.
                        if (wizConnParam.Tr64RouterFound != null)
                        {
                            var x = AAKBrowserCall.AAKActiveCheckRedirectStartBrowser(wizConnParam.Tr64RouterFound.LocalIPAddr);
                        }
                    }
                    else if ((ret == WizConnectionNS.Shared.MView.WizConnectionResult.Ok &&
                             ForceDailMode == ForceDialMode.Ras) ||
                                    ret == WizConnectionNS.Shared.MView.WizConnectionResult.ISDNModem_RasDial)
                    {
                        DialerWithDlg.DialRas(owner,
                            ObmeRia.MView.VMConnectionType.CnfSummaryDialUp,
                            wizConnParam.VMDPageCnfDialUp.Name.Value, true);
                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    }
                    else if ((ret == WizConnectionNS.Shared.MView.WizConnectionResult.Ok &&
                             ForceDailMode == ForceDialMode.Ras) ||
                                    ret == WizConnectionNS.Shared.MView.WizConnectionResult.LANDSL_RasDial)
                    {
                        // Same Ras dial as the previous branch, but it uses the name from the DSL
                        // page.
                        DialerWithDlg.DialRas(owner, 
                            ObmeRia.MView.VMConnectionType.CnfSummaryDialUp, 
                            wizConnParam.VMDPageCnfDSL.Name.Value, true);
                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    }
                    else if (ret == WizConnectionNS.Shared.MView.WizConnectionResult.Ok &&
                             ForceDailMode == ForceDialMode.TalvoZo ||
                             ret == WizConnectionNS.Shared.MView.WizConnectionResult.TalvoZoHS_Dial)
                    {
                        var wizParam = wizConnParam.VMDPageCnfTalvoZoHS;
                        var ti = BELVOLIA.Shared.Model.Factory.Configuration;
                        Guid? DeviceGuid = wizParam.WLanDevSel.Value.InterfaceGuid.Value;
                        MCommon.Dialer.DialResult DialRes =
                        DialerWithDlg.ConnectTalvoZoHS(owner, 
                            ObmeRia.MView.VMConnectionType.CnfSummaryWLAN, 
                            wizParam.ProfileName.Value,
                            DeviceGuid, wizParam.WLanDevSel.Value.InterfaceDescription.Value,
                            ti.EMailUser, ti.EMailKennwort, ti.StartTMobVPN, true, wizParam.HotspotAuth,
                            MCommon.Dialer.HotSpotType.talvozo);

                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    }
                    else if (ret == WizConnectionNS.Shared.MView.WizConnectionResult.Ok &&
                             ForceDailMode == ForceDialMode.WLan ||
                             ret == WizConnectionNS.Shared.MView.WizConnectionResult.WLAN_Dial)
                    {
                        if(wizConnParam._resultMode == WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanProfManual)
                        {
                            var wizParam = wizConnParam.VMDPageCnfWLANProfileManual;

                            Guid? DeviceGuid = wizParam.WLanDevSel.Value.InterfaceGuid.Value;
                            MCommon.Dialer.DialResult DialRes = 
                                DialerWithDlg.DialWLan(owner, 
                                ObmeRia.MView.VMConnectionType.CnfSummaryWLAN,
                                ObmeRia.MView.VMWLanBssidType.Hotspot,
                                    wizParam.ProfileName.Value, DeviceGuid, 
                                    wizParam.WLanDevSel.Value.InterfaceDescription.Value, true);
                        }
                        else if(wizConnParam._resultMode == WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanProfHS)
                        {
                            var wizParam = wizConnParam.VMDPageCnfWLANProfileHS;
                            Guid? DeviceGuid = wizParam.WLanDevSel.Value.InterfaceGuid.Value;
                            MCommon.Dialer.DialResult DialRes = DialerWithDlg.DialWLan(owner, 
                                ObmeRia.MView.VMConnectionType.CnfSummaryWLAN,
                                ObmeRia.MView.VMWLanBssidType.Hotspot,
                                    wizParam.ProfileName.Value, DeviceGuid, wizParam.WLanDevSel.Value.InterfaceDescription.Value, true);
                        }
                        else if (wizConnParam._resultMode == WizConnectionNS.Shared.MView.WizConnectionStartMode.CnfWlanWPS)
                        {
                            // For WPS, the adapter comes from DeviceParameter and the profile name
                            // from the profile the wizard produced. DeviceID is passed where the
                            // other branches pass an interface description.
                            var wizParam = wizConnParam.VMDPageCnfWLANWPS;
                            Guid? DeviceGuid = wizParam.DeviceParameter.AdapterGuid;
                            MCommon.Dialer.DialResult DialRes = DialerWithDlg.DialWLan(owner,
                                ObmeRia.MView.VMConnectionType.CnfSummaryWLAN,
                                ObmeRia.MView.VMWLanBssidType.Hotspot,
                                wizParam.wpsResultProfile.Name, DeviceGuid, wizParam.DeviceParameter.DeviceID, true);
                        }
                        // ret is reset to Ok even when no _resultMode matched and nothing was
                        // dialed.
                        ret = WizConnectionNS.Shared.MView.WizConnectionResult.Ok;
                    }
                }
            }
            // On the Ok path the only early return is for a null parameter; every other path ends
            // here with ret as set above.
            return ret;
        }

        /// <summary>
        /// Initialises the wizard and shows it modally only if Init succeeds. The dialog result is
        /// discarded, so callers learn the outcome only from the wizard's ResultContainer and
        /// Parameter afterwards. When Init fails nothing is shown, but callers still read those
        /// properties.
        /// </summary>
        private static void CallWizConnection(WizConnectionNS.Main.WizConnection WizConn)
        {
            if (WizConn.Init())
            {
                var dialogResult = WizConn.ShowDialog();
            }
        }
    }
}
