/*
 * Drives the page that offers to edit the router's WLAN or switch it on or off. On activation it
 * looks up the router by the serial number carried in the shared wizard parameter. It then sets
 * the ON/OFF link visibility and text on its view model from the router's WLANEnabled status. The
 * command methods write the chosen mode into the shared parameter and move the page manager to the
 * next page. OnCMDSwitchRouterWLAN relies on _router having been loaded by OnSetActive. The
 * remaining lifecycle overrides forward to the matching PageCalled hooks.
 */
using MCommon.Helper;
using Fendavel.MInfraIS2.Info;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.View.Controls;
using WizConnectionNS.Shared.MView;
using WizConnectionNS.Shared.View.Helper;

namespace WizConnectionNS.Pages.PageCnfRouterWLANSwitch
{
    /// <summary>
    /// Logik für die View (XAML) "Page_cnftr064wl".
    /// </summary>
    public class VMLPageCnfRouterWLANSwitch : VMLPageBaseEx<VMPageCnfRouterWLANSwitch, WizConnectionParameter>
    {
        /// <summary>
        /// Set in OnSetActive and kept between activations. They are not reset, so a later
        /// activation without an ITAHMAppModelMain application keeps the previous router.
        /// </summary>
        MCommon.MInfraISClientInfoMain _misMain;
        CMIOB_TR64Router _router;
        #region OnCommand
        #region OnCMDEditRouterWLAN

        /// <summary>
        /// Command: RoutedCommand "EditRouterWLAN"
        /// </summary>
        internal void OnCMDEditRouterWLAN()
        {
            // The next page reads this mode from the shared parameter, so it must be set before
            // switching pages.
            param.pageCnfTR64RouterConfigMode = PageCnfTR64RouterConfigMode.Edit;
            _PM.SetActivePage((int)PageIDWizConnection.PageCnfRouterWLAN2, true, false);
        }

        #endregion

        #region OnCMDSwitchRouterWLAN

        /// <summary>
        /// Command: RoutedCommand "SwitchRouterWLAN"
        /// </summary>
        internal void OnCMDSwitchRouterWLAN()
        {
            // Chooses the mode from the router's current state. If WLAN is enabled, the mode
            // becomes SwitchOFF; otherwise it becomes SwitchON. Both branches set
            // noProfileCreation to true and open the hint page. StatusExtData is read here without
            // a null check.
            if (_router.StatusExtData.WLANEnabled)
            {
                param.VMDPageCnfRouterWLAN.noProfileCreation = true;
                param.pageCnfTR64RouterConfigMode = PageCnfTR64RouterConfigMode.SwitchOFF;
                _PM.SetActivePage((int)PageIDWizConnection.PageIDCnfRouterHint, true, false);
            }
            else
            {
                param.VMDPageCnfRouterWLAN.noProfileCreation = true;
                param.pageCnfTR64RouterConfigMode = PageCnfTR64RouterConfigMode.SwitchON;
                _PM.SetActivePage((int)PageIDWizConnection.PageIDCnfRouterHint, true, false);
            }
        }
        #endregion
        #endregion

        #region Methoden für Basisklasse
        public override void OnInitPage()
        {
            base.OnInitPage();

            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // If the application does not implement ITAHMAppModelMain, both fields keep their
            // earlier values.
            ITAHMAppModelMain app = System.Windows.Application.Current as ITAHMAppModelMain;
            if (app != null)
            {
                _misMain = app.GetMInfraISClientInfoMain();
                // The serial number key comes from the wizard parameter shared between pages; a
                // null result skips all link updates below.
                _router = _misMain.GetTR64Router4SerialNumber(param.VMDPageCnfRouterWLAN.rtrSerialnumber_Key);
            }

            if (_router != null)
            {
                ObmeRia.View.Helper.ImageLoaderExt test = new ObmeRia.View.Helper.ImageLoaderExt();
                // With status data, exactly one link is shown. WLANEnabled true shows the OFF link
                // with the "abschalten" text; false shows the ON link with the "aktivieren" text.
                if (this._router.StatusExtData != null)
                {
                    if (this._router.StatusExtData.WLANEnabled)
                    {
                        this.vm.VisibilityLinkCMDON.Value = System.Windows.Visibility.Collapsed;
                        this.vm.VisibilityLinkCMDOFF.Value = System.Windows.Visibility.Visible;
                        this.vm.TextLinkCMDSwitchRouterWLANMViewType.Value = this.vm._CMDSwitchRouterWLANOFF;
                    }
                    else
                    {
                        this.vm.VisibilityLinkCMDON.Value = System.Windows.Visibility.Visible;
                        this.vm.VisibilityLinkCMDOFF.Value = System.Windows.Visibility.Collapsed;
                        this.vm.TextLinkCMDSwitchRouterWLANMViewType.Value = this.vm._CMDSwitchRouterWLANON;
                    }
                }
                else
                {
                    // Without status data, both links are collapsed and the text is empty, so no
                    // switch action is offered.
                    this.vm.VisibilityLinkCMDON.Value = System.Windows.Visibility.Collapsed;
                    this.vm.VisibilityLinkCMDOFF.Value = System.Windows.Visibility.Collapsed;
                    this.vm.TextLinkCMDSwitchRouterWLANMViewType.Value = "";
                }
            }
            // The page hides all wizard buttons.
            _PM.SetWizardButtons(VMLPageManagBase.PageManagWizButtonsFlags.wbuttNone);

            return this.PageCalledOnSetActive(this); //true=Page soll aktiviert werden
        }

        /// <summary>
        /// This and the following overrides do no work of their own; each one forwards to the
        /// matching PageCalled hook.
        /// </summary>
        public override void OnShowPage()
        {
            this.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return this.PageCalledOnKillActive(this); //true=Erlaubt den Seitenwechsel
        }

        public override void OnHidePage()
        {
            this.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            this.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return this.PageCalledOnQueryIsModified(this); //false=Benutzer-Eingaben sind vollständig (aktiviert z.B. die "Weiter"-Schalfläche).
        }

        public override bool OnQueryCancel()
        {
            return this.PageCalledOnQueryCancel(this); //true=Benutzer kann den Dialog abbrechen (aktiviert z.B. die "Abbrechen"-Schalfläche).
        }

        public override void OnCancel()
        {
            this.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return this.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            this.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return this.PageCalledOnNext(this); //false=Erlaubt keinen Seitenwechsel
        }

        public override bool OnBack()
        {
            return this.PageCalledOnBack(this); //false=Erlaubt keinen Seitenwechsel
        }

        public override bool OnFinish()
        {
            return this.PageCalledOnFinish(this); //false=Erlaubt keinen Seitenwechsel
        }


        #endregion
    }
}
