/*
 * Shows the result of the wizard's connection analysis: whether the computer is already online,
 * and whether a WLAN access point is in range. When the page becomes active,
 * VMLPageINetAvailability.RealizeDlgContent gathers connection objects, established connections
 * and availability from the application model. It hands the connections to ConnectionsCtrlLogic
 * for the display and fills the view-model values the page binds to. The wizard buttons and the
 * bottom cancel button are also changed to match. VMPageINetAvailability holds those bound values
 * and the "new connection" command, which records the choice in the shared parameter and asks the
 * page manager to navigate directly.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MCommon;
using MCommon.Container;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using ObmeRia.View.Helper;
using Fendavel.MInfraIS2.Info;
using WizConnectionNS.Shared;
using WizConnectionNS.Shared.MView;
using Visibility = System.Windows.Visibility;

namespace WizConnectionNS.Pages.PageINetAvailability
{
    /// <summary>
    /// Page logic for the availability page. Apart from OnSetActive, the overrides only forward to
    /// the base class helpers.
    /// </summary>
    public class VMLPageINetAvailability : VMLPageBaseEx<VMPageINetAvailability, WizConnectionParameter>
    {

        #region Methods
        private void RealizeDlgContent()
        {
            // All three start at "not available". If the model or the infrastructure info is
            // missing, the page shows the "not connected" state with no WLAN hint.
            string strActuallyConnection = string.Empty;
            bool isWlanAvailable = false;
            bool isInetAvailable = false;

            ITAHMAppModelMain LORRAVEXAppModelMain = Application.Current as ITAHMAppModelMain;
            if (LORRAVEXAppModelMain != null)
            {
                MInfraISClientInfoMain MInfraIS = LORRAVEXAppModelMain.GetMInfraISClientInfoMain();
                if (MInfraIS != null)
                {
                    CMIOB_Connection[] cMIOB_Connections = MInfraIS.GetConnectionObjects();
                    if (cMIOB_Connections != null)
                    {
                        string SenderName = "Dieser Computer";
                        // The connection display is rebuilt from the infrastructure connection
                        // objects, the connections the model reports as established, and the
                        // current default internet connection. The display is labelled with the
                        // local computer as the sender.
                        CMIOB_Connection curCMIOB_Connection = LORRAVEXAppModelMain.GetDefaultInetConnection();

                        MConnection[] estabConnectionsNM = LORRAVEXAppModelMain.GetModelMain().GetEstablishedConnectionsFromNM();
                        vm.ConnCtrlLogic.AnalyzeConnectionsAndDisplay(cMIOB_Connections, MInfraIS, estabConnectionsNM, vm.ConnCtrlApi, SenderName, curCMIOB_Connection);
                    }
                    // A WLAN counts as available when GetStrongestAccesspoint returns any access
                    // point at all.
                    isWlanAvailable = MInfraIS.GetStrongestAccesspoint(null) != null;

                }
                // Compared with true, so any result other than true counts as offline, and the
                // connection name is then not fetched.
                isInetAvailable = LORRAVEXAppModelMain.IsINetAvailable() == true;
                if (isInetAvailable)
                {
                    strActuallyConnection = LORRAVEXAppModelMain.GetCurrentConnectionName();
                }
            }

            ImageLoaderExt imageLoaderExt = new ImageLoaderExt();
            // Already online: info icon and a message naming the connection. Next is disabled, and
            // the bottom cancel button is hidden and disabled.
            if (isInetAvailable)
            {
                imageLoaderExt.Image = ImagesEnum.dsInfoCircle;
                vm.INetAvailMessage.Value = string.Format("Die Verbindungsanalyse hat ergeben, dass Sie bereits über die Verbindung „{0}“ mit dem Internet verbunden sind.", strActuallyConnection);
                // die Wiz-Buttons setzen:
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone | VMLPageManagBase.PageManagWizButtonsFlags.wbuttDisabledNext);
                // den Abort-Button umsetzen:
                _PM.OnRealizeBottomButton(WizConnectionNS.Shared.MView.WizConnectionParameter.BottomBtnIDCancelWiz, new ObmeRia.MView.Helper.NavigBottomParameter(null, Visibility.Collapsed, false, false, false));
            }
            else
            {
                // Not online: warning icon. Back is enabled, and the bottom cancel button is shown
                // with the manager's abort text.
                imageLoaderExt.Image = ImagesEnum.dsExclCircle;
                vm.INetAvailMessage.Value = "Die Verbindungsanalyse hat ergeben, dass Sie noch nicht mit dem Internet verbunden sind.";
                // die Wiz-Buttons setzen:
                _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttBack);
                // den Abort-Button umsetzen:
                _PM.OnRealizeBottomButton(WizConnectionNS.Shared.MView.WizConnectionParameter.BottomBtnIDCancelWiz, new ObmeRia.MView.Helper.NavigBottomParameter(_PM.AbortButtonText, Visibility.Visible, true, false, true));
            }

            // The WLAN hint only appears when an access point was found.
            vm.WLANAvailVisibility.Value = isWlanAvailable == true ? Visibility.Visible : Visibility.Collapsed;
            // The new-connection command is hidden only when the computer is online and no WLAN
            // was found. For example, online with a WLAN in range shows it, and offline always
            // shows it.
            vm.CMDNewConnVisibility.Value = isInetAvailable == false || isWlanAvailable == true ? Visibility.Visible : Visibility.Collapsed;
            // The icon chosen above is turned into an ImageSource through
            // ImageLoaderExt.ProvideValue, called without a service provider.
            vm.INetAvailImageSource.Value = imageLoaderExt.ProvideValue(null) as System.Windows.Media.ImageSource;
        }
        #endregion

        #region VMLPage

        public override void OnInitPage()
        {

            base.OnInitPage();
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // An exception thrown while filling the page is caught and ignored.
            // PageCalledOnSetActive still runs, and the page keeps whatever values were set before
            // the exception.
            try
            {
                RealizeDlgContent();
            }
            catch (Exception)
            { }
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

        #endregion
    }

    public class VMPageINetAvailability : VMPageBaseEx<VMLPageINetAvailability, WizConnectionParameter>
    {
        public VMPageINetAvailability()
        {
            // Starts with the warning icon, which matches the "not connected" state until
            // RealizeDlgContent runs.
            this.INetAvailImageSource = new MViewType<System.Windows.Media.ImageSource>(null);

            ImageLoaderExt imageLoaderExt = new ImageLoaderExt();
            imageLoaderExt.Image = ImagesEnum.dsExclCircle;
            this.INetAvailImageSource.Value = imageLoaderExt.ProvideValue(null) as System.Windows.Media.ImageSource;

            this.INetAvailMessage = new MViewType<string>(null);

            this.VMConnCtrl = new VMConnectionCtrl();
            this.ConnCtrlApi = new ConnectionsCtrlAPI(this.VMConnCtrl);
            // The connection display on this page only shows information and does not respond to
            // clicks.
            this.ConnCtrlApi.IsClickable = false;
            this.ConnCtrlLogic = new ConnectionsCtrlLogic();
            this.BindingCMDConnectedNewConn = new CommandBinding(CMDConnectedNewConn, new ExecutedRoutedEventHandler(HandleExecutedConnectedNewConn));

            // Both visibilities start as Visible and are recalculated on each activation.
            this.WLANAvailVisibility = new MViewType<Visibility>(Visibility.Visible);
            this.CMDNewConnVisibility = new MViewType<Visibility>(Visibility.Visible);


            if (HelperDesignTime.IsInDesignTime)
            {
                this.INetAvailMessage.Value = "Die Verbindungsanalyse hat ergeben, dass Sie noch nicht mit dem Internet verbunden sind.";
            }
        }

        public MViewType<ImageSource> INetAvailImageSource { get; private set; }

        public MViewType<string> INetAvailMessage { get; set; }

        public VMConnectionCtrl VMConnCtrl { get; set; }

        public ConnectionsCtrlAPI ConnCtrlApi;

        public ConnectionsCtrlLogic ConnCtrlLogic;


        public static readonly RoutedCommand CMDConnectedNewConn = new RoutedCommand("ConnectedNewConn", typeof(VMPageINetAvailability));

        public CommandBinding BindingCMDConnectedNewConn { get; set; }

        /// <summary>
        /// Does nothing while the page logic or its page manager is missing.
        /// </summary>
        public void HandleExecutedConnectedNewConn(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.vml != null && this.vml._PM != null)
            {
                // The choice is stored in the shared parameter before OnRealizePageCMDDirectNavig
                // is called, so it is already there when navigation runs.
                this.param.pageConnectedCMDType = PageINetAvailableCMDType.NewConn;
                this.vml._PM.OnRealizePageCMDDirectNavig(this.vml);
            }
        }

        public MViewType<Visibility> WLANAvailVisibility { get; set; }

        public MViewType<Visibility> CMDNewConnVisibility { get; set; }
    }
}
