/*
 * View-model logic for the router-wiring selector page. Each lifecycle and navigation hook is
 * handed to the matching PageCalledOn method with the page itself as argument, so the decisions
 * are made there rather than here. ShowWiringImages is the page's own action: it shows the chosen
 * wiring images as a modal dialog, records the user's answer in the dialog parameter and then
 * closes the wizard.
 */
using System.ComponentModel; // BackgroundWorker

using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.View;

using ObmeRia.View.Controls;

using DlgMisc;


namespace DlgManagerNS.Pages.PageDlgRouterWiringSelector
{
    public class VMLPageDlgRouterWiringSelector : VMLPageBase
    {
        public DlgRouterWiringSelectorParameter param
        {
            get
            {
                return this.GetParam<DlgRouterWiringSelectorParameter>();
            }
        }

        public VMPageDlgRouterWiringSelector vm
        {
            get
            {
                return this.GetVM<VMPageDlgRouterWiringSelector>();
            }
        }

        public override void OnInitPage()
        {
            // The base initialization runs before the page is passed on to PageCalledOnInitPage.
            base.OnInitPage();

            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            return PageCalledOnSetActive(this);
        }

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

        // -----------------------------------------------------------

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

        // -----------------------------------------------------------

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

        // -----------------------------------------------------------

        internal void ShowWiringImages(WiringImage wiringImage)
        {
            // The page manager's window becomes the owner of the modal dialog.
            Window owner = this._PM.wndOwnable;


            // The images view for the requested variant is wrapped in a WndGrayBackground window,
            // which is what is shown modally.
            WndGrayBackground wnd = WndGrayBackground.GetInstance(DlgRouterWiringImages.GetInstance(wiringImage));

            bool? dlgOk = null;

            dlgOk = wnd.ShowDialog(owner);

            // Only an explicit true from ShowDialog counts as Continue; false and null both record
            // Abort.
            if (dlgOk == true)
            {
                param.Result = DlgRouterWiringSelectorResult.Continue;
            }
            else
            {
                this.param.Result = DlgRouterWiringSelectorResult.Abort;
            }

            // The wizard closes in the normal state in both cases; the outcome is carried only by
            // param.Result.
            this._PM.CloseWizWithCleanup(WizCloseState.normal);
        }
    }
}
