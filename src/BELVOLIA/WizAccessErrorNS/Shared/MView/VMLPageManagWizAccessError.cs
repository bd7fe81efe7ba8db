/*
 * Runs the access-error wizard's page manager. Create registers the four page view-models under
 * their PageIDWizAccessError values and picks the start page from the gateway adapter and router
 * that the application's model reports. View requests such as the back stack, closing and bottom
 * buttons are forwarded to _vmlMainBase, which comes from the base class. Resource lookups go to
 * the shared factory's LanguageResourceManager. The page lifecycle callbacks accept every request;
 * only the modified query looks at the page.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;
using ObmeRia.MView;
using WizAccessErrorNS.PageFault;
using WizAccessErrorNS.PageHotlineCall;
using WizAccessErrorNS.PageResult;
using WizAccessErrorNS.PageSolution;

using MCommon;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizAccessErrorNS.Shared.MView;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.MView
{
    internal class VMLPageManagWizAccessError : VMLPageManagBase
    {
        /// <summary>
        /// The application object seen through ITAHMAppModelMain; set in Create and used to reach
        /// the model and the infrastructure info object. If the application does not implement the
        /// interface, the as cast yields null and the next call in Create throws.
        /// </summary>
        private ITAHMAppModelMain _lorravexAppModelMain;
        private ModelMain _modelmain;
        private MCommon.MInfraISClientInfoMain _misMain;

        public VMLPageManagWizAccessError()
            : base()
        {
        }

        /// <summary>
        /// Adds nothing to the base behaviour and returns its result unchanged.
        /// </summary>
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage); ;
        }

        public override bool Create()
        {
            bool bRes = false;

            bRes = base.Create();
            // If base setup fails, return false before any page is added or any event is
            // subscribed.
            if (bRes == false)
            {
                return bRes;
            }
            // Each page gets _PM set to this manager before it is registered, so the page can call
            // back into the PageCalledOn methods below. The int key is the enum value, for example
            // 6 for PageFault.
            VMLPageFault tmpVMLPageFault = new VMLPageFault();
            tmpVMLPageFault._PM = this;
            base.AddPage(tmpVMLPageFault, (int)PageIDWizAccessError.PageFault);
            VMLPageHotlineCall tmpVMLPageHotlineCall = new VMLPageHotlineCall();
            tmpVMLPageHotlineCall._PM = this;
            base.AddPage(tmpVMLPageHotlineCall, (int)PageIDWizAccessError.PageHotlineCall);
            VMLPageResult tmpVMLPageResult = new VMLPageResult();
            tmpVMLPageResult._PM = this;
            base.AddPage(tmpVMLPageResult, (int)PageIDWizAccessError.PageResult);
            VMLPageSolution tmpVMLPageSolution = new VMLPageSolution();
            tmpVMLPageSolution._PM = this;
            base.AddPage(tmpVMLPageSolution, (int)PageIDWizAccessError.PageSolution);
            _lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            _modelmain = _lorravexAppModelMain.GetModelMain();

            // From here the model holds a delegate to this manager, so raising the availability
            // event reaches INetAvailable_StateChanged.
            _modelmain.INetAvailableStateChanged += new EventHandler<MISCBCustomEventArgs<bool?>>(INetAvailable_StateChanged);

            _misMain = _lorravexAppModelMain.GetMInfraISClientInfoMain();
            String routerIP;
            Fendavel.MInfraIS2.Info.CMIOB_Adapter injectEthAdapter;
            Fendavel.MInfraIS2.Info.CMIOB_Connection injectEthConnection;
            Fendavel.MInfraIS2.Info.CMIOB_IPMac injectEthIPMac;
            bool injectEthernetAdapterDHCPEnabled; // DHCP-Server aktiviert?

            // Of these outputs, only injectEthAdapter takes part in the start-page decision below,
            // through its DeviceID.
            _misMain.GetActiveDefaultGatewayInfo(out routerIP, out injectEthAdapter, out injectEthConnection, out injectEthIPMac, out injectEthernetAdapterDHCPEnabled);
            Fendavel.MInfraIS2.Info.CMIOB_TR64Router current_TR64Router;
            // A null router means none is known for the default gateway, and the wizard then
            // starts on the result page.
            current_TR64Router = _misMain.GetDefaultGatewayTR64Router();
            if (current_TR64Router != null)
            {
                // The solution page opens only when the router is visible and was last seen on the
                // same adapter as the active gateway. A visible router on another adapter starts
                // on the result page.
                if (current_TR64Router._Visibility == Fendavel.MInfraIS2.Info.Visibility.Detected)
                {
                    // Without a reported gateway adapter the router counts as seen on another one.
                    if (injectEthAdapter != null && injectEthAdapter.DeviceID == current_TR64Router.DeviceIDAdapterLastSeen_Ref)
                    {
                        // The result of SetActivePage becomes Create's return value, so a failed
                        // page switch reports Create as failed.
                        bRes = SetActivePage((int)PageIDWizAccessError.PageSolution, false);
                    }
                    else
                        bRes = SetActivePage((int)PageIDWizAccessError.PageResult, false);
                }
                else
                    bRes = SetActivePage((int)PageIDWizAccessError.PageResult, false);
            }
            else
            {
                // Example: no router → PageResult (8) becomes active.
                bRes = SetActivePage((int)PageIDWizAccessError.PageResult, false);
            }
            return bRes;
        }

        #region Implement ViewManager      
        /// <summary>
        /// Hands the view a new stack instead of the real one. It holds one placeholder entry (-1,
        /// "dummy") when pageBackStack has any pages and is empty otherwise. So the view learns
        /// only whether going back is possible, not which pages lie behind. Example: a Count of 3
        /// gives a single dummy entry; a Count of 0 gives an empty stack.
        /// </summary>
        public override bool OnRealizePageBackStackView(System.Collections.Stack pageBackStack, VMLPageBase actPage)
        {
            // pageBackStack contains:
            // - the VMLMainWBase VMLPage starting the wizard from wizard paged called
            // ~ the wizard pages called, but the current called one

            // wizard wants to set the new pagebackstack.
            // - but C# not support the inverted stack as view.
            // - additionally the current active page is sometimes set after this is called; this disturb the initial state
            //   of the wizard...
            ObmeRia.View.Helper.VPageBackStackInfoStack localPageBackStack = new ObmeRia.View.Helper.VPageBackStackInfoStack(); ;
            if (pageBackStack.Count > 0)
            {
                localPageBackStack.Push(-1, "dummy");
            }
            return _vmlMainBase.OnSetStack(localPageBackStack, actPage);
        }
        public override string GetResourceString(int? pageid, string key)
        {
            // The as cast gives null when the entry exists but is not a string.
            return WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key) as string;
        }
        public override object GetResourceObject(int? pageid, string key)
        {
            return WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key);
        }

        public override void OnRealizeClose(WizCloseState closedState)
        {
            // Close and bottom-button requests are passed straight to the main view-model without
            // local handling.
            _vmlMainBase.OnRealizeClose(closedState);
        }
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }
        #endregion

        #region Implement VMLPageManagBase
        // pages call our manager to process this command
        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }
        /// <summary>
        /// Returning true lets every page become active without a check here.
        /// </summary>
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }
        public override void PageCalledOnShowPage(VMLPageBase page)
        {
        }
        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }
        public override void PageCalledOnHidePage(VMLPageBase page)
        {
        }
        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
        }
        /// <summary>
        /// A null page counts as unmodified; otherwise the page's own IsModified flag decides.
        /// </summary>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            return (page != null && page.IsModified == true);
        }
        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            // Cancel is never refused at manager level.
            return true;
        }
        public override void PageCalledOnCancel(VMLPageBase page)
        {
        }


        public override bool PageCalledOnApply(VMLPageBase page)
        {
            return true;
        }
        public override void PageCalledOnOK(VMLPageBase page)
        {
        }
        /// <summary>
        /// Next, Back and Finish are likewise always allowed here, so navigation limits come only
        /// from the base class or the pages.
        /// </summary>
        public override bool PageCalledOnNext(VMLPageBase page)
        {
            return true;
        }
        public override bool PageCalledOnBack(VMLPageBase page)
        {
            return true;
        }
        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            return true;
        }
        #endregion Implement VMLPageManagBase
        #region INetAvailable_StateChanged
        /// <summary>
        /// Receives the nullable internet-availability flag from the model; the body reads nothing
        /// from it.
        /// </summary>
        private void INetAvailable_StateChanged(object sender, MISCBCustomEventArgs<bool?> e)
        {
            if (e != null)
            {
            }
        }
        #endregion
    }
}
