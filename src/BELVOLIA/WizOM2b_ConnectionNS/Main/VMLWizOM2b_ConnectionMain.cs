/*
 * Sets up and steers the connection wizard's main logic. Init runs the base setup, creates the
 * page manager, links it back to this object and to the view-model factory, registers it, has it
 * build its pages, and then picks the first page from the wizard mode in the shared parameter.
 * After that, bottom-bar buttons become request calls on the page manager, and top back navigation
 * is checked against the active page. Both command handlers use the page manager that Init
 * creates, so Init has to succeed before any command arrives.
 */
#region using
using System.Windows;
using ObmeRia.View.Helper;
using ObmeRia.MView;
using ObmeRia.MView.DatabindingHelper;
using WizOM2b_ConnectionNS.Shared.MView;
using ObmeRia.MView.BaseClasses;
using WizOM2b_ConnectionNS.Shared.View.Helper;
#endregion

namespace WizOM2b_ConnectionNS.Main
{
    /// <summary>
    /// Main logic of the wizard: creates the page manager and picks the first page from the wizard
    /// mode.
    /// </summary>
    internal class VMLWizOM2b_ConnectionMain : VMLMainBase
    {
        /// <summary>
        /// Stays null until Init has passed base.Init. Every later use of it depends on that.
        /// </summary>
        private VMLPageManagWizOM2b_Connection _vmlPageManag;

        public VMLWizOM2b_ConnectionMain()
            : base()
        {
        }

        /// <summary>
        /// Only top back navigation is handled here, and both known pages currently do nothing for
        /// it.
        /// </summary>
        public override void SelectPageCMD(int? sourceID, int? targetID, bool? killstack)
        {
            if (targetID != null)
            {
                switch (targetID)
                {
                    case (int)PageIDWizOM2b_Connection.NavTopBack:
                        {
                            // The null check on the first call is what keeps the int cast on the
                            // next line from failing.
                            if (this._vmlPageManag.GetActivePageID() != null)
                            {
                                int tmpActivePageID = (int)this._vmlPageManag.GetActivePageID();
                                // Any active page other than the two listed matches no case and
                                // falls through with no effect.
                                switch (tmpActivePageID)
                                {
                                    case (int)PageIDWizOM2b_Connection.PageWLAN_SSID:
                                        {
                                            break;
                                        }
                                    case (int)PageIDWizOM2b_Connection.PageWLAN_Password:
                                        {
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Bottom buttons are forwarded to the page manager. Any other or null button ID is
        /// ignored.
        /// </summary>
        public override void WizBtnCMD(NavigBottomBtnID? btnID)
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

        public override bool Init() //eigenmain
        {
            bool blresult = false;
            // If the base setup fails, no page manager is created and the handlers have nothing to
            // forward to.
            blresult = base.Init();

            if (blresult == false)
            {
                return blresult;            //Abbruch
            }

            //02 - PageManager anlegen

            this._vmlPageManag = new VMLPageManagWizOM2b_Connection();

            // The manager gets its back-reference and factory before Create runs and builds the
            // pages.
            this._vmlPageManag.SetVMLMainBase(this);
            this._vmlPageManag.SetVMFactory(this._ivmFactory);

            // Registration happens before the pages are created, so the base knows about the
            // manager before its pages exist.
            this.AddPageManager(this._vmlPageManag);

            if (blresult == false)
            {
                return blresult;            //Abbruch
            }

            //03 - Pages erzeugen
            blresult = this._vmlPageManag.Create();

            if (blresult == false)
            {
                return blresult;            //Abbruch
            }

            // Key-related modes open directly on the key page; every other mode, UNKNOWN included,
            // opens on the network list.
            var param = this._ivmFactory.GetParameter() as WizOM2b_ConnectionParameter;
            // Example: in DIAL_ERROR_HIDDEN mode the first branch is taken, so page 7
            // (PageWLAN_Password) opens first. In SHOW_WLAN_LIST mode, page 6 (PageWLAN_SSID)
            // opens first.
            if (param._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_WRONG_WLAN_KEY ||
                param._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_WITHOUT_ERROR ||
                param._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.WLAN_KEY_PAGE_HIDDEN_WITHOUT_ERROR ||
                param._WizzardMode == WizOM2b_ConnectionParameter_WizzardMode.DIAL_ERROR_HIDDEN)
            {
                this._vmlPageManag.SetActivePage((int)PageIDWizOM2b_Connection.PageWLAN_Password);
            }
            else
            {
                this._vmlPageManag.SetActivePage((int)PageIDWizOM2b_Connection.PageWLAN_SSID);
            }
            // At this point blresult is the true value returned by Create.
            return blresult;
        }
        #region VML
        #endregion
    }
}
