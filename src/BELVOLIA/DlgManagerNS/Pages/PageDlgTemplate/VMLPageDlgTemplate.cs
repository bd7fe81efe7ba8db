/*
 * Minimal page VML for the template dialog. Each lifecycle override forwards to the matching
 * PageCalled* method of the page manager with itself as argument and returns the result unchanged.
 * param and vm fetch the dialog parameter and view model on each access.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgTemplate
{
    public class VMLPageDlgTemplate : VMLPageBase
    {
        #region Properties

        public DlgTemplateParameter param
        {
            get
            {
                return GetParam<DlgTemplateParameter>() as DlgTemplateParameter;
            }
        }

        /// <summary>
        /// the VM for this VML
        /// </summary>
        public VMPageDlgTemplate vm
        {
            get { return GetVM<VMPageDlgTemplate>() as VMPageDlgTemplate; }
        }

        #endregion

        public override void OnInitPage()
        {
            // Base initialisation runs first, then the manager is told the page is initialised.
            base.OnInitPage();
            base.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // VMLPageDlgTemplateManag answers true here, so activation does not fail for this
            // page.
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
            // The manager refuses Back for every page.
            return base.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return base.PageCalledOnFinish(this);
        }

    }
}
