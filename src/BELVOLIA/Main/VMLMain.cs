/*
 * Maps navigation, wizard-button and overlay-help commands from the main view model onto three
 * page managers: left navigation, top navigation and the page manager that holds the content
 * pages. Init builds all three and stops at the first failure. The other commands are then
 * forwarded mostly to the page manager. When the wizard is aborted, the page manager's back stack
 * and active page are saved into fields before cleanup. GetPageStackPageIDs then prefers that
 * saved copy over the live state, so callers can still read the page order after the manager has
 * been cleaned up.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.View;
using System.Windows;
using System.Threading;
using System.Collections;



namespace BELVOLIA.Main
{
    internal class VMLMain : VMLMainBase
    {
        /// <summary>
        /// Saved copy of the page manager's back stack, taken on NavAbort. It stays null until
        /// then, and once it is set GetPageStackPageIDs reads it instead of the live stack.
        /// </summary>
        private Stack _lastPageStack;
        /// <summary>
        /// Active page ID saved together with _lastPageStack on NavAbort. If either of the two is
        /// set, GetPageStackPageIDs uses the saved copy.
        /// </summary>
        private Int32? _lastActivePage;
        private VMLPageManagApp _vmlPageManagApp;
        private VMLNavigLeftManagApp _vmlNavigLeftManagApp;
        private VMLNavigTopManagApp _vmlNavigTopManagApp;

        private const String Prefix = "OnlineManagerStarter";

        public VMLMain()
        {
        }

        public void toggleNavigation()
        {
        }

        /// <summary>
        /// Returns false as soon as one step fails, so later managers are never created. Each
        /// manager gets its back-reference and view-model factory and is registered before any
        /// Create call. Create then runs in the order left, top, page.
        /// </summary>
        public override Boolean Init()
        {
            Boolean flag = false;
            flag = base.Init();
            if (!flag)
            {
                return flag;
            }
            this._vmlNavigLeftManagApp = new VMLNavigLeftManagApp();
            this._vmlNavigTopManagApp = new VMLNavigTopManagApp();
            this._vmlPageManagApp = new VMLPageManagApp();
            this._vmlNavigLeftManagApp.SetVMLMainBase(this);
            this._vmlNavigTopManagApp.SetVMLMainBase(this);
            this._vmlPageManagApp.SetVMLMainBase(this);
            this._vmlNavigLeftManagApp.SetVMFactory(this._ivmFactory);
            this._vmlNavigTopManagApp.SetVMFactory(this._ivmFactory);
            this._vmlPageManagApp.SetVMFactory(this._ivmFactory);
            this.AddPageManager(this._vmlNavigLeftManagApp);
            this.AddPageManager(this._vmlNavigTopManagApp);
            this.AddPageManager(this._vmlPageManagApp);
            flag = this._vmlNavigLeftManagApp.Create();
            if (!flag)
            {
                return flag;
            }
            flag = this._vmlNavigTopManagApp.Create();
            if (!flag)
            {
                return flag;
            }
            flag = this._vmlPageManagApp.Create();
            return flag;
        }

        /// <summary>
        /// Does nothing when targetID is null.
        /// </summary>
        public override void SelectPageCMD(Int32? sourceID, Int32? targetID, Boolean? killstack)
        {
            if (!targetID.HasValue)
                return;

            // The four top-navigation links switch to an existing back-stack entry instead of
            // opening a page. For example, NavTopLink3 maps to index 2, and the call becomes
            // SetActivePageFromBackStack(2).
            if (targetID == (Int32)PageIDApp.NavTopLink1 || targetID == (Int32)PageIDApp.NavTopLink2 || targetID == (Int32)PageIDApp.NavTopLink3 || targetID == (Int32)PageIDApp.NavTopLink4)
            {
                Int32 backstackid = 0;

                switch (targetID.Value)
                {
                    case (Int32)PageIDApp.NavTopLink1:
                        backstackid = 0;
                        break;
                    case (Int32)PageIDApp.NavTopLink2:
                        backstackid = 1;
                        break;
                    case (Int32)PageIDApp.NavTopLink3:
                        backstackid = 2;
                        break;
                    case (Int32)PageIDApp.NavTopLink4:
                        backstackid = 3;
                        break;
                }

                this._vmlPageManagApp.SetActivePageFromBackStack(backstackid);
            }
            else
            {
                PageIDApp pageID = targetID.HasValue ? (PageIDApp)targetID.GetValueOrDefault() : VMLPageManagApp.START_PAGE;
                // A null killstack counts as false. With false the call is (id, true, false); with
                // true it is (id, false, true), so the second argument is always the opposite of
                // the third.
                this._vmlPageManagApp.SetActivePage((Int32)pageID, !(killstack ?? false), killstack ?? false);
            }
        }

        public override void NotifyPageCMD(Int32? targetPage, object payload)
        {
            if (!targetPage.HasValue)
                return;
            // Ignores a null target; otherwise the still-nullable ID and the payload go to the
            // page manager unchanged.
            this._vmlPageManagApp.NotifyPage(targetPage, payload);
        }

        public override void WizBtnCMD(NavigBottomBtnID? btnID)
        {
            // NavAbort stores the stack and active page before Cleanup, so GetPageStackPageIDs can
            // return them once the manager is cleaned up.
            if (btnID.HasValue && btnID.GetValueOrDefault() == ObmeRia.View.Helper.NavigBottomBtnID.NavAbort && btnID.HasValue)
            {
                this._lastPageStack = this._vmlPageManagApp.GetActPageBackStack();
                this._lastActivePage = this._vmlPageManagApp.GetActivePageID();

                // The main view model is closed with the Terminated state only when the page
                // manager reports that its cleanup succeeded.
                if (this._vmlPageManagApp.Cleanup(false))
                    this._vmMain.Cleanup(WizCloseState.WizCloseState_Terminated);
            }
            else if (btnID.HasValue && btnID.GetValueOrDefault() == NavigBottomBtnID.SwitchToKompaktansicht && btnID.HasValue)
            {
                // If the running application does not implement IAppXWindowHandling, this button
                // does nothing.
                IAppXWindowHandling model = System.Windows.Application.Current as IAppXWindowHandling;
                if (model != null)
                {
                    // SwitchToKompaktansicht asks the application to switch to the compact view; the result is
                    // not used.
                    Boolean boolValue = model.TryToSwitchToKompaktansicht(true);
                }
            }
        }

        public override void OverlayHelpCMD(VMOverlayHelpCMDParameter cmdPara)
        {
            // If the application does not implement ITAHMAppModelMain, the method returns before
            // the base handler runs.
            ITAHMAppModelMain model = System.Windows.Application.Current as ITAHMAppModelMain;
            if (model == null)
                return;

            new ObmeRia.MView.Helper.HelperOverlayHelp(this, model).ShowLocalizedOverlayHelp<PageIDApp>(cmdPara, TAHMVMStatic.ViewModelFactory.LanguageResourceManager);

            base.OverlayHelpCMD(cmdPara);
        }

        /// <summary>
        /// Returns null if Init never created the page manager, and also when no page IDs are
        /// found, so callers never get an empty array.
        /// </summary>
        internal PageIDApp[] GetPageStackPageIDs()
        {
            if (this._vmlPageManagApp == null)
                return null;
            List<PageIDApp> cardTabOder = new List<PageIDApp>();
            // Reads the live state only when no NavAbort snapshot exists. If either saved field is
            // set, the snapshot branch further down is used.
            if (this._lastPageStack == null && !this._lastActivePage.HasValue)
            {
                if (this._vmlPageManagApp.GetActPageBackStack() != null && this._vmlPageManagApp.GetActPageBackStack().Count > 0)
                {
                    // A System.Collections.Stack enumerates from the top down, so inserting at
                    // index 0 turns it into bottom-first order. Example: pages A then B pushed
                    // with C active gives the enumeration B, A, the list [A, B], and after the Add
                    // below [A, B, C]. Entries without an ID are skipped.
                    foreach (VMLPageBase vmlPageBase in this._vmlPageManagApp.GetActPageBackStack())
                    {
                        if (vmlPageBase.ID.HasValue)
                            cardTabOder.Insert(0, (PageIDApp)vmlPageBase.ID.Value);
                    }
                }
                if (this._vmlPageManagApp.GetActivePageID().HasValue)
                {
                    cardTabOder.Add((PageIDApp)this._vmlPageManagApp.GetActivePageID().Value);
                }
                if (cardTabOder.Count > 0)
                {
                    return cardTabOder.ToArray();
                }
                return null;
            }
            if (this._lastPageStack != null && this._lastPageStack.Count > 0)
            {
                // Builds the same bottom-first order from the saved snapshot. Each element is cast
                // to VMLPageBase, which throws if the stack holds some other type.
                foreach (VMLPageBase vmlPageBase in this._lastPageStack)
                {
                    if (vmlPageBase.ID.HasValue)
                        cardTabOder.Insert(0, (PageIDApp)vmlPageBase.ID.Value);
                }
            }
            if (this._lastActivePage.HasValue)
            {
                cardTabOder.Add((PageIDApp)this._lastActivePage.Value);
            }
            if (cardTabOder.Count > 0)
            {
                return cardTabOder.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Null when the page manager is missing or has no active page; otherwise the int ID is
        /// cast to PageIDApp.
        /// </summary>
        internal PageIDApp? GetActivePageID()
        {
            if (this._vmlPageManagApp == null)
                return null;
            Int32? activeID;
            activeID = this._vmlPageManagApp.GetActivePageID();
            if (activeID.HasValue)
                return (PageIDApp?)activeID.GetValueOrDefault();
            else
                return (PageIDApp?)null;
        }

        internal VMLPageBase GetActivePage()
        {
            if (this._vmlPageManagApp == null)
            {
                return null;
            }
            return this._vmlPageManagApp.GetActivePage();
        }

        /// <summary>
        /// Opens or creates a named manual-reset event with the name returned by A.R.B and sets it.
        /// Another process holding the same named event sees it signalled. The name is written to
        /// the output helper first.
        /// </summary>
        internal void CloseSplashScreen()
        {
            string name = A.R.B(2768);

            Fendavel.MSystemHlp.OutputHelper.WriteLine(String.Format(A.R.B(2863), name));

            using (EventWaitHandle wh = new EventWaitHandle(false, EventResetMode.ManualReset, name))
            {
                wh.Set();
            }
        }
        /// <summary>
        /// Returns false without doing anything if Init has not created the page manager; otherwise
        /// forwards to the manager's two-argument SetActivePage.
        /// </summary>
        internal bool SetActivePage(Int32 id, Boolean addPrevPage2Stack)
        {
            if (this._vmlPageManagApp == null)
            {
                return false;
            }
            return this._vmlPageManagApp.SetActivePage(id, addPrevPage2Stack);
        }
    }
}
