/*
 * Logic for the network overview page, which shows one child card at a time in a central frame.
 * OnInitPage builds a VMLNetworkOverviewManageApp bound to this page and registers the page as a
 * query-cancel target, which OnCleanupPage removes again. Activation and deactivation are passed
 * to whichever child card is active and then to the base. Once the view has loaded, the overview
 * card is made active and loaded into the frame.
 */
using ObmeRia.MView.Helper;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView;
using BELVOLIA.Shared.Model;
using ObmeRia.View.Controls;
using BELVOLIA.Main;
using System.Windows;
using Microsoft.Win32;
using DlgManagerNS;
using System.Windows.Controls;

namespace BELVOLIA.OM2bPages.PageOM2b_NetworkOverview
{
    class VMLPageOM2b_NetworkOverview : VML_OM2b_FullPageBase<VMLPageOM2b_NetworkOverview, VMPageOM2b_NetworkOverview>
    {
        VMLNetworkOverviewManageApp _vmlNetworkOverviewManageApp;

        public VMLPageOM2b_NetworkOverview()
            : base(PageIDApp.PageOM2b_NetworkOverview)
        {
        }

        public override void OnInitPage()
        {
            base.OnInitPage();

            _vmlNetworkOverviewManageApp = new VMLNetworkOverviewManageApp(this);
            _vmlNetworkOverviewManageApp.Create();

            _appxWindowHandling.RegisterQueryCancelTarget(this);
        }

        public override void OnCleanupPage()
        {
            _appxWindowHandling.UnregisterQueryCancelTarget(this);
            base.OnCleanupPage();
        }

        public override bool OnSetActive()
        {
            // The active child is activated before the page itself; with no active card only the
            // base runs.
            var vMLPageBase = this._vmlNetworkOverviewManageApp.GetActivePage();
            if (vMLPageBase != null)
                vMLPageBase.OnSetActive();

            return base.OnSetActive();
        }
        public override bool OnKillActive()
        {
            var vMLPageBase = this._vmlNetworkOverviewManageApp.GetActivePage();
            if (vMLPageBase != null)
                vMLPageBase.OnKillActive();

            return base.OnKillActive();
        }

        public void Pageloaded()
        {

            // frameCardCenter is assigned by the view constructor, before Loaded fires.
            setCenterCardTo(PageIDApp.Card_Network_Overview);
        }


        private bool setCenterCardTo(PageIDApp id)
        {
            return this.SetUpdateCardTo(id, this._vmlNetworkOverviewManageApp, this.vm.frameCardCenter);
        }

        /// <summary>
        /// Returns false without changing anything when the frame is missing, and false when the
        /// manager refuses the ID. The frame is refilled only when the active ID actually changed
        /// or there was none. On the first call oldId is null, so the frame is filled; repeating
        /// with the same ID, SetActivePage succeeds but the frame keeps its content.
        /// </summary>
        private bool SetUpdateCardTo(PageIDApp id, VMLNetworkOverviewManageApp manag, Frame frame)
        {
            bool retVal = false;
            if (frame != null)
            {
                var oldId = manag.GetActivePageID();
                retVal = manag.SetActivePage((int)id);
                if (retVal)
                {
                    if (oldId != (int)id || oldId == null)
                    {
                        this.FillPageFrame(id, frame);
                    }
                }
            }
            return retVal;
        }



    }
}
