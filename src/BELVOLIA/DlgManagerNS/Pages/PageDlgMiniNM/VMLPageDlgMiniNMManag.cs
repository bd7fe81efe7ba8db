/*
 * Drives a small dialog that switches between an online page, a settings page and an offline page.
 * Create registers the three pages under their PageIDDlgManager IDs, reads the dialog parameter,
 * subscribes to the model's internet-availability event, and picks the first page to show. Each
 * later availability change is queued onto the application dispatcher and passed to
 * SeobleNorStatePage. That method leaves the settings page in place unless told otherwise, and
 * otherwise shows the online page for true and the offline page for false or null. Cleanup removes
 * the event subscription only when the base cleanup succeeds.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Threading;

using Fendavel.CommonUtils;


using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using MCommon;
using DlgManagerNS.Shared.View.Helper;


namespace DlgManagerNS.Pages.PageDlgMiniNM
{
    internal class VMLPageDlgMiniNMManag : VMLPageManagBase
    {
        /// <summary>
        /// Set in Create and used to raise and remove the availability subscription, so it is null
        /// until Create has run.
        /// </summary>
        private ModelMain _modelMain;

        /// <summary>
        /// Set in Create from Application.Current; the one-argument SeobleNorStatePage returns
        /// false while this is still null.
        /// </summary>
        private ITAHMAppModelMain _lorravexAppModelMain;

        private DlgMiniNMParameter _para;

        public VMLPageDlgMiniNMManag()
            : base()
        {
        }


        /// <summary>
        /// Returns the result of the first page switch, so false means no initial page was made
        /// active. If Application.Current does not implement ITAHMAppModelMain, the cast gives null
        /// and the next line throws.
        /// </summary>
        public override bool Create()
        {
            bool retVal = false;

            // Instance of the main model
            this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            this._modelMain = this._lorravexAppModelMain.GetModelMain();

            // Create ViewModel Layer PAGES with the corresponding ViewModel Manager Layer
            VMLPageDlgMiniNM pageDlgWelcomeNM = new VMLPageDlgMiniNM();
            pageDlgWelcomeNM._PM = this;
            // The IDs given here are the ones SetActivePage and GetActivePageID use later, so each
            // page needs a distinct ID.
            this.AddPage(pageDlgWelcomeNM, (int)PageIDDlgManager.PageDlgMiniNM);

            VMLPageDlgMiniNMSettings DlgMiniNMSettings = new VMLPageDlgMiniNMSettings();
            DlgMiniNMSettings._PM = this;
            this.AddPage(DlgMiniNMSettings, (int)PageIDDlgManager.PageDlgMiniNMSettings);

            VMLPageDlgMiniNMOffline DlgMiniNMOffline = new VMLPageDlgMiniNMOffline();
            DlgMiniNMOffline._PM = this;
            this.AddPage(DlgMiniNMOffline, (int)PageIDDlgManager.PageDlgMiniNMOffline);

            // Get Parameter
            DlgMiniNMParameter dlgMiniNMPara = this._ivmFactory.GetParameter() as DlgMiniNMParameter;
            this._para = dlgMiniNMPara;

            // This pairs with the removal in Cleanup; a second Create without Cleanup would add
            // the handler twice.
            this._modelMain.INetAvailableStateChanged += _modelMain_INetAvailableStateChanged;

            if (this._modelMain.MISClientMain != null)
            {
                bool? curOnlineState = this._modelMain.MISClientMain.IsHttpInetAvailable();
                // Only a definite true from the HTTP check selects the online page here; false and
                // null fall through.
                if (curOnlineState == true)
                {
                    retVal = this.SeobleNorStatePage(true, false);
                }
                else
                {
                    // This resolves to the one-parameter overload, so false is
                    // overrideSettingsPage and the page is chosen from the app model's
                    // IsINetAvailable(), not forced offline.
                    retVal = this.SeobleNorStatePage(false);
                }
            }
            else
            {
                retVal = this.SeobleNorStatePage(false);
            }

            return retVal;
        }

        /// <summary>
        /// The event may arrive off the UI thread, so the switch is queued with BeginInvoke and
        /// runs later without this handler waiting. Passing false for the override keeps the
        /// settings page open while the user is on it.
        /// </summary>
        void _modelMain_INetAvailableStateChanged(object sender, MCommon.MISCBCustomEventArgs<bool?> e)
        {

            try
            {
                this._lorravexAppModelMain.GetLorravexAppDispatcher().BeginInvoke(DispatcherPriority.Normal,
                    (DispatcherOperationCallback)delegate(object obj) {
                        {
                            this.SeobleNorStatePage(e.Data, false);
                            return null;
                        }
                    }, null);
            }
            catch (Exception)
            {
                // Maybe object has been disposed
            }
        }



        public override bool ImformCmdReqApplyOK()
        {
            DlgMiniNMParameter dlgPara = this._para;
            return base.ImformCmdReqApplyOK();
        }

        public override bool ImformCmdReqCancel()
        {
            DlgMiniNMParameter dlgPara = this._para;
            return base.ImformCmdReqCancel();
        }

        public override bool ImformCmdReqFinish()
        {
            DlgMiniNMParameter dlgPara = this._para;
            return base.ImformCmdReqFinish();
        }



        /// <summary>
        /// Reads the current availability from the app model and delegates to the two-argument
        /// overload.
        /// </summary>
        internal bool SeobleNorStatePage(bool overrideSettingsPage)
        {
            bool retVal = false;
            if (this._lorravexAppModelMain != null)
            {
                retVal = this.SeobleNorStatePage(this._lorravexAppModelMain.IsINetAvailable(), overrideSettingsPage); ;
            }
            return retVal;
        }


        /// <summary>
        /// For example, with onlineState true while the settings page is active, an override of
        /// false returns false and changes nothing, but an override of true switches to the online
        /// page. Null and false both lead to the offline page.
        /// </summary>
        internal bool SeobleNorStatePage(bool? onlineState, bool overrideSettingsPage)
        {
            bool retVal = false;
            if (overrideSettingsPage == false)
            {
                int? curPage = this.GetActivePageID();
                if (curPage != null)
                {
                    if (curPage == (int)PageIDDlgManager.PageDlgMiniNMSettings)
                    {
                        // do not switch page, if actual page is Settings page
                        return retVal;
                    }
                }
            }

            if (onlineState == null)
            {
                retVal = this.SetActivePage((Int32)PageIDDlgManager.PageDlgMiniNMOffline, false);
            }
            else if (onlineState == true)
            {
                retVal = this.SetActivePage((Int32)PageIDDlgManager.PageDlgMiniNM, false);
            }
            else if (onlineState == false)
            {
                retVal = this.SetActivePage((Int32)PageIDDlgManager.PageDlgMiniNMOffline, false);
            }

            return retVal;
        }

        /// <summary>
        /// Direct navigation uses the same rule as Next, so it succeeds for any non-null page.
        /// </summary>
        public override bool OnRealizePageCMDDirectNavig(VMLPageBase actPage)
        {
            return this.PageCalledOnNext(actPage);
        }

        public override bool PageCalledOnNext(VMLPageBase actPage)
        {
            if (actPage == null)
                return false;

            return true;
        }

        /// <summary>
        /// Back navigation is refused for every page of this dialog.
        /// </summary>
        public override bool PageCalledOnBack(VMLPageBase page)
        {
            return false;
        }

        public override bool PageCalledOnFinish(VMLPageBase page)
        {
            if (page == null)
                return false;

            return true;
        }

        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
            
        }

        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnShowPage(VMLPageBase page)
        {
            // none
        }

        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnHidePage(VMLPageBase page)
        {
            // none
        }

        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
            // none
        }

        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            // A null page counts as unmodified.
            return (page != null && page.IsModified);
        }

        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnCancel(VMLPageBase page)
        {
            // none
        }

        public override bool PageCalledOnApply(VMLPageBase page)
        {
            return true;
        }

        public override void PageCalledOnOK(VMLPageBase page)
        {
            // none
        }


        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }


        /// <summary>
        /// The pageBackStack argument is not read; a new VPageBackStackInfoStack is handed to the
        /// main view model together with the active page.
        /// </summary>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            VPageBackStackInfoStack infoStack = new VPageBackStackInfoStack();
            return _vmlMainBase.OnSetStack(infoStack, actPage);
        }

        /// <summary>
        /// Closing and bottom-button handling are forwarded unchanged to _vmlMainBase.
        /// </summary>
        public override void OnRealizeClose(WizCloseState closedState)
        {
            this._vmlMainBase.OnRealizeClose(closedState);
        }
        public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
        {
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
        }

        /// <summary>
        /// If the base cleanup returns false, the subscription stays in place, so availability
        /// events can still switch pages afterwards.
        /// </summary>
        public override bool Cleanup(bool forceRelease)
        {
            bool retVal = base.Cleanup(forceRelease);
            if (retVal == true)
            {
                if (this._modelMain != null)
                {
                    this._modelMain.INetAvailableStateChanged -= _modelMain_INetAvailableStateChanged;
                }
            }

            return retVal;
        }


    }
}
