/*
 * Builds and wires the controller layer of the access-error wizard. Init first runs the base
 * initialization, then creates a bottom-navigation manager and a page manager. It gives both a
 * back-reference to this controller and the shared view-model factory, registers them with the
 * base class and creates them. After that, bottom-bar button commands arrive through WizBtnCMD and
 * are passed on to the page manager as next, cancel, apply-OK or finish requests.
 */
namespace WizAccessErrorNS.Main
{
    using ObmeRia.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.View.Helper;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;

    internal class VMLWizAccessErrorMain : VMLMainBase
    {
        /// <summary>
        /// Created in Init. WizBtnCMD and SelectPageCMD use it, so they rely on Init having run
        /// first.
        /// </summary>
        private VMLPageManagWizAccessError _vmlPageManag;
        private VMLNavigBottomManagWizAccessError _vmlNavigbottomManag;

        public VMLWizAccessErrorMain()
            : base()
        {
        }

        /// <summary>
        /// Only a NavTopBack target reaches the page manager; a null target or any other page id
        /// does nothing here.
        /// </summary>
        public override void SelectPageCMD(int? sourceID, int? targetID, bool? killstack)
        {
            if (targetID != null)
            {
                if (targetID == (int)PageIDWizAccessError.NavTopBack)
                {
                    this._vmlPageManag.GetActivePageID();
                }
            }
        }

        /// <summary>
        /// Commit maps to the apply-OK request and Abort to the cancel request. A null id or any
        /// button other than these four is ignored.
        /// </summary>
        public override void WizBtnCMD(NavigBottomBtnID? btnID)
        {
            if (btnID != null)
            {
                if (btnID == NavigBottomBtnID.NavNext)
                {
                    this._vmlPageManag.ImformCmdReqNext();
                }
                else if (btnID == NavigBottomBtnID.NavAbort)
                {
                    this._vmlPageManag.ImformCmdReqCancel();
                }
                else if (btnID == NavigBottomBtnID.NavCommit)
                {
                    this._vmlPageManag.ImformCmdReqApplyOK();
                }
                else if (btnID == NavigBottomBtnID.NavFinish)
                {
                    this._vmlPageManag.ImformCmdReqFinish();
                }
            }
        }

        public override bool Init()
        {
            bool wasOk = false;
            // If the base initialization fails, Init returns false before any manager exists.
            wasOk = base.Init();

            if (!wasOk)
            {
                return wasOk;
            }

            this._vmlNavigbottomManag = new VMLNavigBottomManagWizAccessError();
            this._vmlPageManag = new VMLPageManagWizAccessError();

            this._vmlNavigbottomManag.SetVMLMainBase(this);
            this._vmlPageManag.SetVMLMainBase(this);


            // The factory field comes from the base class; both managers share it with the window
            // and the main view model.
            this._vmlNavigbottomManag.SetVMFactory(this._ivmFactory);
            this._vmlPageManag.SetVMFactory(this._ivmFactory);


            // The bottom-bar manager is registered and created before the page manager. If its
            // Create fails, the page manager is never created and Init returns false.
            this.AddPageManager(this._vmlNavigbottomManag);
            this.AddPageManager(this._vmlPageManag);

            wasOk = this._vmlNavigbottomManag.Create();

            if (!wasOk)
            {
                return wasOk;
            }
            wasOk = this._vmlPageManag.Create();


            return wasOk;
        }
    }
}
