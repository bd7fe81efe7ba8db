/*
 * Builds the wizard page where the user chooses the kind of connection to set up by hand. The view
 * model binds five routed commands, and each forwards to a matching method of the logic class when
 * vml is set. The logic class forwards the page lifecycle to PageCalled hooks, and on activation
 * it resets the stored choice and any found router. Each command method writes its choice into the
 * shared param and asks the page manager to navigate directly. The WLAN and hotspot paths may then
 * close the wizard, and the router path first looks for a router or a default gateway, showing a
 * message when neither is found.
 */
using System;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MCommon;
using ObmeRia.MView.Helper;
using WizConnectionNS.Shared.MView;
using ObmeRia.MView.DatabindingHelper;
using Fendavel.MInfraIS2.Info;
using DlgManagerNS;


namespace WizConnectionNS.Pages.PageConnNewManual
{
	/// <summary>
	/// View model side of the page: it holds only routed commands and their bindings, and the
	/// decisions sit in VMLPageConnNewManual.
	/// </summary>
	public class VMPageConnNewManual :
		VMPageBaseEx<VMLPageConnNewManual, WizConnectionParameter>
	{

        /// <summary>
        /// Every command follows the same pattern: a static RoutedCommand, a per-instance binding
        /// created in the constructor, and a handler that does nothing while vml is unset.
        /// </summary>
        public static readonly RoutedCommand CMDConnTypeWLAN = new RoutedCommand("ConnTypeWLAN", typeof(VMPageConnNewManual));
        public CommandBinding BindingCMDConnTypeWLAN { get; set; }
        public void HandleExecutedConnTypeWLAN(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.OnCMDConnTypeWLAN();
            }
        }

        public static readonly RoutedCommand CMDConnTypeTalvoZoHS = new RoutedCommand("ConnTypeTalvoZoHS", typeof(VMPageConnNewManual));
        public CommandBinding BindingCMDConnTypeTalvoZoHS { get; set; }
        public void HandleExecutedConnTypeTalvoZoHS(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.OnCMDConnTypeTalvoZoHS();
            }
        }

        public static readonly RoutedCommand CMDConnTypeISDNModem = new RoutedCommand("ConnTypeISDNModem", typeof(VMPageConnNewManual));
        public CommandBinding BindingCMDConnTypeISDNModem { get; set; }
        public void HandleExecutedConnTypeISDNModem(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.OnCMDConnTypeISDNModem();
            }
        }

        public static readonly RoutedCommand CMDConnTypeLANDSLPPPoE = new RoutedCommand("ConnTypeLANDSLPPPoE", typeof(VMPageConnNewManual));
        public CommandBinding BindingCMDConnTypeLANDSLPPPoE { get; set; }
        public void HandleExecutedConnTypeLANDSLPPPoE(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.OnCMDConnTypeLANDSLPPPoE();
            }
        }

        public static readonly RoutedCommand CMDConnTypeLANDSLRouter = new RoutedCommand("ConnTypeLANDSLRouter", typeof(VMPageConnNewManual));
        public CommandBinding BindingCMDConnTypeLANDSLRouter { get; set; }
        public void HandleExecutedConnTypeLANDSLRouter(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
            {
                vml.OnCMDConnTypeLANDSLRouter();
            }
        }


        /// <summary>
        /// These bindings are the only link between the five commands and their handlers in this
        /// class.
        /// </summary>
        public VMPageConnNewManual()
            : base()
        {
            this.BindingCMDConnTypeWLAN = new CommandBinding(CMDConnTypeWLAN, HandleExecutedConnTypeWLAN);
            this.BindingCMDConnTypeTalvoZoHS = new CommandBinding(CMDConnTypeTalvoZoHS, HandleExecutedConnTypeTalvoZoHS);
            this.BindingCMDConnTypeISDNModem = new CommandBinding(CMDConnTypeISDNModem, HandleExecutedConnTypeISDNModem);
            this.BindingCMDConnTypeLANDSLPPPoE = new CommandBinding(CMDConnTypeLANDSLPPPoE, HandleExecutedConnTypeLANDSLPPPoE);
            this.BindingCMDConnTypeLANDSLRouter = new CommandBinding(CMDConnTypeLANDSLRouter, HandleExecutedConnTypeLANDSLRouter);
        }
    }

    /// <summary>
    /// Logic side of the page, reached from the view model as vml; it works on param and the page
    /// manager _PM from its generic base.
    /// </summary>
    public class VMLPageConnNewManual : 
        ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageConnNewManual, WizConnectionParameter>
        {

            #region Pageevents

            /// <summary>
            /// Base initialisation runs before the hook, so the hook sees an initialised page.
            /// </summary>
            public override void OnInitPage()
            {
                base.OnInitPage();
                PageCalledOnInitPage(this);
            }
            /// <summary>
            /// Clears the previous choice and any found router each time the page becomes active,
            /// so returning here starts from an undefined state. The None button flag is set, and
            /// the hook's result decides the return value.
            /// </summary>
            public override bool OnSetActive()
            {
                GetParam<WizConnectionParameter>().pageConnNewManualCMDType = PageConnNewManualCMDType.undefined;
                param.Tr64RouterFound = null;
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
                return PageCalledOnSetActive(this);
            }
            /// <summary>
            /// This and the remaining overrides pass the page to the matching PageCalled hook and
            /// return its result unchanged.
            /// </summary>
            public override void OnShowPage()
            {
                PageCalledOnShowPage(this);
            }
            public override bool OnKillActive()
            {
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
            #endregion

            #region Commands
            /// <summary>
            /// Stores the WLAN choice, then navigates. The result is read only after
            /// OnRealizePageCMDDirectNavig returns, so a StartErrorAssistanceOnWLANError result set
            /// during that navigation closes the whole wizard with HardCancel. Without a page
            /// manager, nothing happens.
            /// </summary>
            internal void OnCMDConnTypeWLAN()
            {
                if (_PM != null)
                {
                    param.pageConnNewManualCMDType = PageConnNewManualCMDType.WLAN;
                    _PM.OnRealizePageCMDDirectNavig(this);
                    if (param.Result == WizConnectionResult.StartErrorAssistanceOnWLANError)
                    {
                        _PM.CloseWizWithCleanup(WizCloseState.HardCancel);
                    }
                }
            }
            internal void OnCMDConnTypeTalvoZoHS()
            {
                if (_PM != null)
                {
                    // Resets the hotspot settings in param before navigating: encryption becomes
                    // unknown, a new profile is requested, and the device GUID, SSID and profile
                    // name are cleared, so values from an earlier run do not carry over.
                    param.VMDPageCnfTalvoZoHS.EncType = MCommon.Helper.WlanHelper.WLanBssidFlatEncType.Unknown;
                    param.VMDPageCnfTalvoZoHS.CreateNewProfile = true;
                    param.VMDPageCnfTalvoZoHS.DeviceGuidString = null;
                    param.VMDPageCnfTalvoZoHS.Ssid.Value = null;
                    param.VMDPageCnfTalvoZoHS.ProfileName.Value = null;
                    param.pageConnNewManualCMDType = PageConnNewManualCMDType.TalvoZoHS;
                    _PM.OnRealizePageCMDDirectNavig(this);
                    if (param.Result == WizConnectionResult.StartErrorAssistanceOnWLANError)
                    {
                        _PM.CloseWizWithCleanup(WizCloseState.HardCancel);
                    }
                }
            }
            /// <summary>
            /// The ISDN/modem and PPPoE choices only store the type and navigate, with no follow-up
            /// result check.
            /// </summary>
            internal void OnCMDConnTypeISDNModem()
            {
                if (_PM != null)
                {
                    param.pageConnNewManualCMDType = PageConnNewManualCMDType.ISDNModem;
                    _PM.OnRealizePageCMDDirectNavig(this);
                }
            }
            internal void OnCMDConnTypeLANDSLPPPoE()
            {
                if (_PM != null)
                {
                    param.pageConnNewManualCMDType = PageConnNewManualCMDType.LANDSLPPPoE;
                    _PM.OnRealizePageCMDDirectNavig(this);
                }
            }
            /// <summary>
            /// Chooses between a detected TR-64 router and the active default gateway. Both
            /// outcomes navigate with LANDSLRouter and differ in which of Tr64RouterFound and
            /// pageConnNewUnknownDefaultGW is set. If neither is found, a message is shown and the
            /// page stays.
            /// </summary>
            internal void OnCMDConnTypeLANDSLRouter()
            {
                param.Tr64RouterFound = null;

                MCommon.MInfraISClientInfoMain infBase = null;
                // If the application object does not implement ITAHMAppModelMain, infBase stays
                // null. The router search and the gateway query are then both skipped, and the
                // message box path is taken.
                ObmeRia.Model.ITAHMAppModelMain appModel = System.Windows.Application.Current as ObmeRia.Model.ITAHMAppModelMain;
                if (appModel != null)
                {
                    infBase = appModel.GetMInfraISClientInfoMain();
                }
                if (infBase != null)
                {
                    CMIOB_TR64Router[] tRouterObjs = infBase.GetTR64RouterObjects();
                    if (tRouterObjs != null && tRouterObjs.Length > 0)
                    {
                        // The first router that is both signaled and in Detected state is taken
                        // and later ones are ignored. For example, with three routers where only
                        // the second qualifies, the second is stored.
                        foreach (CMIOB_TR64Router tr in tRouterObjs)
                        {
                            if (tr.isSignaled && tr.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                            {
                                param.Tr64RouterFound = tr;
                                break;
                            }
                        }
                    }
                }
                // Cleared before the branch, so the router path navigates with an empty gateway
                // and no address from an earlier call remains.
                param.pageConnNewUnknownDefaultGW = String.Empty;
                if (param.Tr64RouterFound == null)
                {
                    string IP = null;
                    Fendavel.MInfraIS2.Info.CMIOB_Connection conn = null;
                    Fendavel.MInfraIS2.Info.CMIOB_IPMac sender = null;
                    Fendavel.MInfraIS2.Info.CMIOB_Adapter act = null;
                    bool isSignaled = false;
                    bool defaultGWRetrieved = false;
                    if (infBase != null)
                    {
                        // Only the IP and the returned flag are used; the adapter, connection,
                        // sender and signaled state are discarded.
                        defaultGWRetrieved = infBase.GetActiveDefaultGatewayInfo(out IP, out act, out conn, out sender, out isSignaled);
                    }
                    if (defaultGWRetrieved)
                    {
                        param.pageConnNewUnknownDefaultGW = IP;
                        param.pageConnNewManualCMDType = PageConnNewManualCMDType.LANDSLRouter;
                        _PM.OnRealizePageCMDDirectNavig(this);
                    }
                    else
                    {
                        string msgBoxText = string.Format("Es wurde kein Router erkannt.\n\nSchliessen Sie einen Speedport " +
                                                          "Router an und schalten Sie ihn ein. Warten Sie ein bis " +
                                                          "zwei Minuten und versuchen Sie diese Auswahl noch einmal.");
                        // Shown with SafeOwner() as owner, an OK button and the Hand icon. No
                        // navigation follows, so the user stays on this page and can choose again.
                        DlgManagerNS.MessageBox.Show(
                            SafeOwner(),
                            "Verbindungsassistent",
                            msgBoxText,
                            MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    // A router was found: pageConnNewUnknownDefaultGW stays empty and
                    // param.Tr64RouterFound carries the router into the navigation.
                    if (_PM != null)
                    {
                        param.pageConnNewManualCMDType = PageConnNewManualCMDType.LANDSLRouter;
                        _PM.OnRealizePageCMDDirectNavig(this);
                    }
                }
            }
            #endregion

        }
}
