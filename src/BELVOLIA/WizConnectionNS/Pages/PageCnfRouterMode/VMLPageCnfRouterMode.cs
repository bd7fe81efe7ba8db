/*
 * Lifecycle and wizard-navigation callbacks for the router-mode page. Each override hands this
 * page object to the base class's matching PageCalled method and passes on its result where one is
 * returned. Only OnInitPage and OnSetActive do work of their own. The user's choice is made
 * through the routed commands of VMPageCnfRouterMode.
 */
using System.Windows;
using System.Windows.Interop;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;

namespace WizConnectionNS.Pages.PageCnfRouterMode
{
    public class VMLPageCnfRouterMode : ObmeRia.MView.BaseClasses.VMLPageBaseEx<VMPageCnfRouterMode, WizConnectionNS.Shared.MView.WizConnectionParameter>
    {
        // Construction and Destruction
        public override void OnInitPage()
        {
            // Base initialisation runs first, so the hook is raised for an already initialised
            // page.
            base.OnInitPage();
            PageCalledOnInitPage(this);
        }

        // Overrides
        public override bool OnSetActive()
        {
            // A zero flag value is passed here, while the hotspot page passes wbuttNext or
            // wbuttFinish. Leaving this page goes through the commands that call
            // OnRealizePageCMDDirectNavig.
            this._PM.SetWizardButtons(0); 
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

        // MWizard overrides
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
    }
}
