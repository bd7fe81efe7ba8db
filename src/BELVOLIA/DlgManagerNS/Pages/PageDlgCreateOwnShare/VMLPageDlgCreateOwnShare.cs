/*
 * Acts as one page that passes each lifecycle call on to two sub-parts, one for sharing a device
 * and one for sharing a path. Every hook calls the path part first, then the device part, and then
 * the matching PageCalledOn method with this page. That callback's answer is the hook's result.
 * SetVM, SetParam and SetPM hand the same view model, parameter and manager to both parts and to
 * the page itself.
 */
using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgCreateOwnShare
{
    public class VMLPageDlgCreateOwnShare : VMLPageBase
    {
        /// <summary>
        /// Both parts are created in the constructor, so they are non-null unless a caller replaces
        /// them.
        /// </summary>
        public VMLPageDlgCreateOwnShareDevice VMLShareDevice { get; set; }
        public VMLPageDlgCreateOwnSharePath VMLSharePath { get; set; }
        /// <summary>
        /// Typed views over the base class's parameter and view model.
        /// </summary>
        public DlgCreateOwnShareParameter param { get { return GetParam<DlgCreateOwnShareParameter>(); } }
        public VMPageDlgCreateOwnShare vm { get { return GetVM<VMPageDlgCreateOwnShare>(); } }
        public VMLPageDlgCreateOwnShare()
        {
            VMLSharePath = new VMLPageDlgCreateOwnSharePath();
            VMLShareDevice = new VMLPageDlgCreateOwnShareDevice();
        }
        /// <summary>
        /// The parts get the view model before the base does; SetParam uses the same order.
        /// </summary>
        public override void SetVM(VMPageBase vmParam)
        {
            this.VMLShareDevice.SetVM(vmParam);
            this.VMLSharePath.SetVM(vmParam);
            base.SetVM(vmParam);
        }
        public override void SetParam(ParameterBase param)
        {
            this.VMLShareDevice.SetParam(param);
            VMLSharePath.SetParam(param);
            base.SetParam(param);
        }
        /// <summary>
        /// The parts' _PM is reached through a cast to VMLPage2ManagWrapper; the manager calls this
        /// before adding the page.
        /// </summary>
        internal void SetPM(VMLPageManagBase vMLPageManagBase)
        {
            this._PM = vMLPageManagBase;
            ((VMLPage2ManagWrapper)this.VMLShareDevice)._PM = vMLPageManagBase;
            ((VMLPage2ManagWrapper)this.VMLSharePath)._PM = vMLPageManagBase;
        }
        /// <summary>
        /// The base runs first, before the parts; apart from OnLoaded, the other hooks make no base
        /// call.
        /// </summary>
        public override void OnInitPage()
        {
            base.OnInitPage();
            VMLSharePath.OnInitPage();
            VMLShareDevice.OnInitPage();
            PageCalledOnInitPage(this);
        }
        /// <summary>
        /// The parts' return values are not combined; only PageCalledOnSetActive decides the
        /// outcome, and the same holds for every bool hook below.
        /// </summary>
        public override bool OnSetActive()
        {
            VMLSharePath.OnSetActive();
            VMLShareDevice.OnSetActive();

            return PageCalledOnSetActive(this);
        }
        public override void OnShowPage()
        {
            VMLSharePath.OnShowPage();
            VMLShareDevice.OnShowPage();

            PageCalledOnShowPage(this);
        }
        public override bool OnKillActive()
        {
            VMLSharePath.OnKillActive();
            VMLShareDevice.OnKillActive();


            return PageCalledOnKillActive(this);
        }
        public override void OnHidePage()
        {
            VMLSharePath.OnHidePage();
            VMLShareDevice.OnHidePage();


            PageCalledOnHidePage(this);
        }
        /// <summary>
        /// Cleanup reaches the path part, then the device part, then PageCalledOnCleanupPage, with
        /// no base call.
        /// </summary>
        public override void OnCleanupPage()
        {
            VMLSharePath.OnCleanupPage();
            VMLShareDevice.OnCleanupPage();


            PageCalledOnCleanupPage(this);
        }
        public override bool OnQueryIsModified()
        {
            VMLSharePath.OnQueryIsModified();
            VMLShareDevice.OnQueryIsModified();

            return PageCalledOnQueryIsModified(this);
        }
        public override bool OnQueryCancel()
        {
            VMLSharePath.OnQueryCancel();
            VMLShareDevice.OnQueryCancel();

            return PageCalledOnQueryCancel(this);
        }
        public override void OnCancel()
        {
            VMLSharePath.OnCancel();
            VMLShareDevice.OnCancel();


            PageCalledOnCancel(this);
        }
        public override bool OnApply()
        {
            VMLSharePath.OnApply();
            VMLShareDevice.OnApply();


            return PageCalledOnApply(this);
        }
        public override void OnOK()
        {
            VMLSharePath.OnOK();
            VMLShareDevice.OnOK();

            PageCalledOnOK(this);
        }
        public override bool OnNext()
        {
            VMLSharePath.OnNext();
            VMLShareDevice.OnNext();

            return PageCalledOnNext(this);
        }
        public override bool OnBack()
        {
            VMLSharePath.OnBack();
            VMLShareDevice.OnBack();

            return PageCalledOnBack(this);
        }
        public override bool OnFinish()
        {
            VMLSharePath.OnFinish();
            VMLShareDevice.OnFinish();

            return PageCalledOnFinish(this);
        }
        /// <summary>
        /// OnLoaded ends with the base OnLoaded instead of a PageCalledOn callback.
        /// </summary>
        public override void OnLoaded()
        {
            VMLSharePath.OnLoaded();
            VMLShareDevice.OnLoaded();

            base.OnLoaded();
        }
    }
}
