/*
 * Walks the user through checking a wireless (WLAN) connection inside the connection wizard and
 * decides whether a router was reached. The routed command on VMPageCheckWLANConnection forwards
 * to VMLPageCheckWLANConnection.OnCMDWlanAnalyse, which dials the WLAN through the application
 * model and then waits behind a 20-second progress dialog. After the wait it scans the TR-64
 * router objects. The result goes into the shared wizard parameter as
 * pageCheckWLANConnectionRouterFound and Tr64RouterFound. OnSetActive clears both values each time
 * the page is entered, so a result from an earlier visit never carries over.
 */
using System.Windows;
using System.Windows.Input;
using DlgMisc;
using DlgManagerNS;
using MCommon;
using MCommon.Container;
using ObmeRia.Model;
using Fendavel.MInfraIS2.Info;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizConnectionNS.Shared;
using WizConnectionNS.Shared.MView;
using MCommon.Dialer;

namespace WizConnectionNS.Pages.PageCheckWLANConnection
{
    /// <summary>
    /// Page logic for the WLAN check; most overrides only pass the call to the matching
    /// PageCalledOn... helper of the base class with this page as the argument.
    /// </summary>
    public class VMLPageCheckWLANConnection : VMLPageBaseEx<VMPageCheckWLANConnection, WizConnectionParameter>
    {
        private ITAHMAppModelMain _lorravexAppModelMain;
        private MInfraISClientInfoMain _mis;

        public void OnCMDWlanAnalyse()
        {
            // Passed to WaitShowProgressDlg as the length of the wait, in seconds.
            int TimeOutSec = 20;    // Sekunden

            // Model holen
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            // The application object is reached through Application.Current. _mis is only fetched
            // when the cast succeeds, so a failed cast leaves _mis as it was.
            if (_lorravexAppModelMain != null)
                _mis = _lorravexAppModelMain.GetMInfraISClientInfoMain();

            // Without the model or the infrastructure info nothing can be dialed or scanned, so
            // the user gets a generic error box and the method stops.
            if (_lorravexAppModelMain == null || _mis == null)
            {
                string se = string.Format("Es ist ein Fehler in der internen Verarbeitung aufgetreten.");
                DlgManagerNS.MessageBox.Show(base.SafeOwner(), "Verbindungsassistent", se, MessageBoxButton.OK, MessageBoxImage.Hand);
                return;
            }

            // Reset before dialing, so a failed dial or an early return leaves the flag false.
            this.param.pageCheckWLANConnectionRouterFound = false;

            // An adapter that is not found leaves connectionName as an empty string, and that
            // empty name is what DialWLan then receives.
            CMIOB_Adapter adapter = _mis.GetAdapter(param.pageCheckWLANConnectionGuid, true);
            string connectionName = string.Empty;
            if (adapter != null)
            {
                connectionName = adapter.NetConnectionID;
            }

            const bool createNetworkGroup = true;
            DialResult dialRes = _lorravexAppModelMain.DialWLan(param.pageCheckWLANConnectionSsid, param.pageCheckWLANConnectionGuid, connectionName, createNetworkGroup, SafeOwner());
            // A null result or any error code other than S_OK ends the analysis here without a
            // message from this method.
            if (dialRes == null || dialRes.DialError != DialError.S_OK)
                return;


            DlgTProgressImpl progressDlg = new DlgTProgressImpl();
            string text = "Die Funknetzwerk (WLAN) Verbindung wird analysiert.";

            // The router scan and the follow-up dialogs only run when WaitShowProgressDlg returns
            // false.
            if (!progressDlg.WaitShowProgressDlg(_PM.wnd, TimeOutSec, text))
            {
                CMIOB_TR64Router[] tr64RO = null;
                tr64RO = _mis.GetTR64RouterObjects();
                // der Router TCP-Stack sein muß bereits oben sein!! (Visibility == Visible)
                if (tr64RO != null && tr64RO.Length > 0)
                {
                    // Every router that is both signaled and Detected sets the flag, so
                    // Tr64RouterFound ends up as the last match in array order. For example, with
                    // three routers where the first and third match, the third is kept.
                    foreach (CMIOB_TR64Router o in tr64RO)
                    {
                        if (o.isSignaled && o.Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                        {
                            param.pageCheckWLANConnectionRouterFound = true;
                            param.Tr64RouterFound = o;
                        }
                    }
                }
                // No matching router: with OK the wizard closes, and with Cancel the page stays
                // open so the analysis command can be run again.
                if (!param.pageCheckWLANConnectionRouterFound)
                {
                    string se1 = string.Format("Es wurde kein kabellos angeschlossener Router erkannt. Die Einrichtung der Verbindung ist beendet.\n\nKlicken Sie <OK> um den Assistenten zu schließen oder <Abbrechen> wenn Sie die Erkennung wiederholen wollen.");
                    MessageBoxResult MBRes = DlgManagerNS.MessageBox.Show(base.SafeOwner(), "Verbindungsassistent", se1, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk);

                    if (MBRes == MessageBoxResult.OK)
                    {
                        // Closes the wizard in the Cancel state, with cleanup.
                        _PM.CloseWizWithCleanup(WizCloseState.Cancel);
                    }
                }
                else
                {
                    // A router was found, so the page manager navigates on directly from this
                    // page.
                    _PM.OnRealizePageCMDDirectNavig(this);
                }
            }
        }

        public override void OnInitPage()
        {
            base.OnInitPage();
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // Only Back is offered and Next is shown disabled. Moving forward happens through
            // OnCMDWlanAnalyse and the direct navigation, not through Next.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack | VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledNext | VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);
            // Clears the result of any earlier analysis each time the page is activated.
            this.param.pageCheckWLANConnectionRouterFound = false;
            this.param.Tr64RouterFound = null;
            base.PageTopNavigBackButtonEnabled = false;
            return base.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {

            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {

            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {

            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {

            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return base.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            base.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return base.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }
    }

    public class VMPageCheckWLANConnection : VMPageBaseEx<VMLPageCheckWLANConnection, WizConnectionParameter>
    {
        public VMPageCheckWLANConnection()
        {
            // Wires the WlanAnalyse routed command to its handler. The view must register
            // BindingCMDWlanAnalyse for the command to reach it.
            this.BindingCMDWlanAnalyse = new CommandBinding(CMDWlanAnalyse, new ExecutedRoutedEventHandler(HandleExecutedWlanAnalyse));
        }


        public CommandBinding BindingCMDWlanAnalyse { get; set; }

        public static readonly RoutedCommand CMDWlanAnalyse = new RoutedCommand("WlanAnalyse", typeof(VMPageCheckWLANConnection));

        #region Command handling
        public void HandleExecutedWlanAnalyse(object sender, ExecutedRoutedEventArgs e)
        {
            // The page logic object may not be attached yet; in that case the command does
            // nothing.
            if (this.vml != null)
                this.vml.OnCMDWlanAnalyse();
        }
        #endregion
    }
}
