/*
 * Drives a page that shows the details of one network adapter, picked by DeviceID, and of the
 * router that misMain finds for it. OnInitPage takes the app-wide model from the running
 * Application. OnSetActive looks the adapter up, copies it and any router into the view model and
 * subscribes to adapter-change callbacks; OnKillActive removes that subscription. Change callbacks
 * repeat the same fill on the GUI dispatcher, but only for the adapter already on display. The
 * lifecycle overrides pass themselves to the matching base PageCalled method, except when
 * OnSetActive bails out early for a missing DeviceID.
 */
using System.Windows;
using System.Windows.Input;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using MCommon;
using Fendavel.MInfraIS2.Info;
using System.Windows.Threading;
using Fendavel.MSystemHlp.OS;

namespace BELVOLIA.Pages.PageCnfConnHomeLAN
{
    class VMLPageCnfConnHomeLAN : VMLPageBase
    {

        #region Constructors

        public VMLPageCnfConnHomeLAN()
            : base()
        {

        }

        #endregion

        #region Properties / Variables

        /// <summary>
        /// Typed view model fetched from the base class on every access; the fill code relies on
        /// its Adapter and Router wrappers.
        /// </summary>
        public VMPageCnfConnHomeLAN vm { get { return GetVM<VMPageCnfConnHomeLAN>(); } }

        /// <summary>
        /// Must be set to a non-empty adapter id before the page is activated, since OnSetActive
        /// refuses activation otherwise and both adapter lookups use it.
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// Stays null when the running Application does not implement ITAHMAppModelMain, and then
        /// OnSetActive skips every lookup but still returns the base result.
        /// </summary>
        private ITAHMAppModelMain lorravexAppModelMain = null;
        private MInfraISClientInfoMain misMain = null;
        /// <summary>
        /// Kept from OnSetActive so OnKillActive can detach the same handler it attached.
        /// </summary>
        private MInfraISClientInfoCBImpl misCB = null;
        #endregion

        #region UserOrItemEvent

        public override void OnInitPage()
        {
            base.OnInitPage();

            lorravexAppModelMain = System.Windows.Application.Current as ITAHMAppModelMain;
            if (lorravexAppModelMain != null)
            {
                misMain = lorravexAppModelMain.GetMInfraISClientInfoMain();
            }

            PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {

            // A null or empty DeviceID returns false before any subscription or lookup, so the
            // page never becomes active without an adapter to show.
            if (this.DeviceID == null) return false;
            if (this.DeviceID.Length == 0) return false;

            if (lorravexAppModelMain != null)
            {
                this.misCB = lorravexAppModelMain.GetMInfraISClientInfoCBImpl();
                if (this.misCB != null) { 
                    // Each successful activation attaches one handler and OnKillActive detaches
                    // one, so the two calls have to stay paired to avoid repeated updates.
                    this.misCB.InfoCMIOB_Adapter_Changed += misCB_InfoCMIOB_Adaper_Changed; 
                }
                if (misMain != null)
                {
                    CMIOB_Adapter adp = misMain.GetAdapter4ID(this.DeviceID, true);
                    if (adp != null)
                    {
                        if (vm.Adapter != null)
                        {
                            vm.Adapter.Value.FillFromCMIOB_Adapter(adp);
                            vm.Adapter.ForcePropertyUpdate();

                            // The title becomes the localised prefix followed by the adapter's
                            // NetConnectionID and a closing quote, replacing the default title set
                            // in the view model constructor.
                            vm.Title.Value = ResManagerWiz.GetWizString(ResManagerWiz.R.ConnSetting_Adapter_Details_Of) + adp.NetConnectionID + " '";
                            // Router details start hidden and are shown only when a router is
                            // found and the Router wrapper exists.
                            vm.IsRouterAvailableVisibility.Value = System.Windows.Visibility.Collapsed;

                            CMIOB_TR64Router router = misMain.GetTR64Router4Adapter(adp);
                            if (router != null)
                            {
                                if (vm.Router != null)
                                {
                                    vm.IsRouterAvailableVisibility.Value = System.Windows.Visibility.Visible;
                                    vm.Router.Value.FillFromCMIOB_TR64Router(router);
                                    // Router view data is filled from the router first and then
                                    // from the same adapter, so both sources end up in one object.
                                    vm.Router.Value.FillFromCMIOB_Adapter(adp);
                                    vm.Router.ForcePropertyUpdate();
                                }
                            }
                            else
                            {
                                // A fresh VMDRouter discards router data from an earlier fill when
                                // no router is found for this adapter.
                                vm.Router.Value = new VMDRouter();
                            }
                        }
                    }
                }
            }



            return PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            if (misCB != null)
                misCB.InfoCMIOB_Adapter_Changed -= misCB_InfoCMIOB_Adaper_Changed;
            return PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            // Dropping misMain makes the connection settings command do nothing after cleanup.
            this.lorravexAppModelMain = null;
            this.misMain = null;
            PageCalledOnCleanupPage(this);
        }

        #endregion

        #region InputBinding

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


        internal void OnCMDRouterSettings()
        {

        }

        internal void OnCMDOpenConnectionSettings()
        {
            if(misMain != null)
            {
                // The adapter is looked up again at click time rather than taken from the view
                // model, and the device properties dialog is opened for its wmiGUID.
                CMIOB_Adapter adp = misMain.GetAdapter4ID(this.DeviceID, true);
                if(adp != null)
                {
                    SystemErrorCodes res = SystemControlPanel.OpenDevicePropertiesDlg(adp.wmiGUID.ToString());
                }
            }
        }

        #endregion

        private void misCB_InfoCMIOB_Adaper_Changed(object sender, MISCBCustomEventArgs<CMIOB_Adapter> e)
        {
            // Updates are queued on _guiDispatcher at normal priority instead of running in the
            // callback's own thread, and are dropped when no dispatcher is set.
            if (_guiDispatcher != null)
                _guiDispatcher.BeginInvoke(DispatcherPriority.Normal, (DispatcherOperationCallback)delegate(object arg) { 
                        
                    if (vm.Adapter != null)
                    {
                        // Changes for any other adapter are ignored; the displayed DeviceID comes
                        // from the fill done in OnSetActive.
                        if (vm.Adapter.Value.DeviceID == e.Data.DeviceID)
                        {
                            vm.Adapter.Value.FillFromCMIOB_Adapter(e.Data);
                            vm.Adapter.ForcePropertyUpdate();
                            // Repeats the OnSetActive fill with the changed adapter data,
                            // resetting router visibility before the router is looked up again.
                            vm.Title.Value = ResManagerWiz.GetWizString(ResManagerWiz.R.ConnSetting_Adapter_Details_Of) + e.Data.NetConnectionID + " '";
                            vm.IsRouterAvailableVisibility.Value = System.Windows.Visibility.Collapsed;

                            CMIOB_TR64Router router = misMain.GetTR64Router4Adapter(e.Data);
                            if (router != null)
                            {
                                if (vm.Router != null)
                                {
                                    vm.IsRouterAvailableVisibility.Value = System.Windows.Visibility.Visible;
                                    vm.Router.Value.FillFromCMIOB_TR64Router(router);
                                    vm.Router.Value.FillFromCMIOB_Adapter(e.Data);
                                    vm.Router.ForcePropertyUpdate();
                                }
                            }
                            else
                            {
                                vm.Router.Value = new VMDRouter();
                            }
                        }
                    }
                    return null; }, null);

        }

}
}
