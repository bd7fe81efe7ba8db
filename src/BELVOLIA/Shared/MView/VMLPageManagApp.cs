/*
 * Sets up the application's main page manager. Create registers the nine OM2b pages under their
 * PageIDApp ids, then activates the start pages taken from the factory's LORRAVEXAppParameter,
 * falling back to START_PAGE. OnRealizePageBackStackView turns the framework's page back stack
 * into a VPageBackStackInfoStack of labelled entries and hands it to the main view model through
 * _vmlMainBase.OnSetStack. Most page lifecycle callbacks are empty or return true, so the base
 * flow continues unchanged. Only the init, modified-query and post-load hooks do work; the
 * post-load hook forwards the page id to the running Application.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using BELVOLIA.OM2bPages.PageOM2b_feedback;
using BELVOLIA.OM2bPages.PageOM2b_Loading;
using BELVOLIA.OM2bPages.PageOM2b_NetworkOverview;
using BELVOLIA.OM2bPages.PageOM2b_Security;
using BELVOLIA.Pages.PageOM2b_main;
using BELVOLIA.Pages.PageOM2b_meinSpeedport;
using BELVOLIA.Pages.PageOM2b_nospeedport;
using BELVOLIA.Pages.PageOM2b_online_nospeedport;
using BELVOLIA.Pages.PageOM2b_Settings;
using BELVOLIA.Shared.View.Helper;

namespace BELVOLIA.Shared.MView
{
    class VMLPageManagApp : VMLPageManagBase
    {
        public VMLPageManagApp()
            : base()
        {
        }

        public override bool Create()
        {
            Boolean fResult = false;

            fResult = base.Create();

            // If the base setup fails, no pages are registered and false is returned.
            if (!fResult) return fResult;


            // Each page gets _PM pointing to this manager before it is added. The AddPage results
            // are kept in locals and do not affect the return value.
            VMLPageOM2b_main _p202 = new VMLPageOM2b_main();
            _p202._PM = this;
            Boolean bOk = AddPage(_p202, (int)PageIDApp.PageOM2b_main);


            VMLPageOM2b_nospeedport _p233 = new VMLPageOM2b_nospeedport();
            _p233._PM = this;
            Boolean bOk1 = AddPage(_p233, (int)PageIDApp.PageOM2b_nospeedport);


            VMLPageOM2b_online_nospeedport _p234 = new VMLPageOM2b_online_nospeedport();
            _p234._PM = this;
            Boolean bOk2 = AddPage(_p234, (int)PageIDApp.PageOM2b_online_nospeedport);


            VMLPageOM2b_meinSpeedport _p235 = new VMLPageOM2b_meinSpeedport();
            _p235._PM = this;
            Boolean bOk3 = AddPage(_p235, (int)PageIDApp.PageOM2b_meinSpeedport);


            VMLPageOM2b_Settings _p236 = new VMLPageOM2b_Settings();
            _p236._PM = this;
            Boolean bOk4 = AddPage(_p236, (int)PageIDApp.PageOM2b_Settings);

            VMLPageOM2b_Loading _p237 = new VMLPageOM2b_Loading();
            _p237._PM = this;
            Boolean bOk5 = AddPage(_p237, (int)PageIDApp.PageOM2b_Loading);


            VMLPageOM2b_feedback _p238 = new VMLPageOM2b_feedback();
            _p238._PM = this;
            Boolean bOk6 = AddPage(_p238, (int)PageIDApp.PageOM2b_feedback);


            VMLPageOM2b_NetworkOverview _p240 = new VMLPageOM2b_NetworkOverview();
            _p240._PM = this;
            Boolean bOk7 = AddPage(_p240, (int)PageIDApp.PageOM2b_NetworkOverview);


            VMLPageOM2b_Security _p241 = new VMLPageOM2b_Security();
            _p241._PM = this;
            Boolean bOk8 = AddPage(_p241, (int)PageIDApp.PageOM2b_Security);



            // Start pages are read from the factory parameter only when a factory is set; a null
            // or empty list leads to the else branch.
            PageIDApp[] pageArray = null;
            if (this._ivmFactory != null)
            {
                LORRAVEXAppParameter prm = this._ivmFactory.GetParameter() as LORRAVEXAppParameter;
                if (prm != null)
                {
                    pageArray = prm.StartPages;
                }
            }
            if (pageArray != null && pageArray.Length > 0)
            {   // all pageids must be set visible (first=main, second = card1, third=card 2,...)
                Boolean fMainPage = false;
                // The first id is activated with the second argument false and every later one
                // with true. For example, StartPages {PageOM2b_main, X} activates main with false
                // and X with true. If any activation fails, START_PAGE is activated with true and
                // the remaining ids are skipped.
                foreach (PageIDApp pg in pageArray)
                {
                    Boolean bOk9 = SetActivePage((int)pg, fMainPage);
                    fMainPage = true;
                    if (bOk9 == false)
                    {
                        Boolean iRet = SetActivePage((int)START_PAGE, true);
                        break;
                    }
                }
            }
            else
            {   // set page main as start page
                // With no start page list, the parameter's current page is used, falling back to
                // START_PAGE when the factory is not set or no current page is recorded.
                PageIDApp pg = START_PAGE;
                LORRAVEXAppParameter prm = this._ivmFactory != null ? this._ivmFactory.GetParameter() as LORRAVEXAppParameter : null;
                if (prm != null && prm.currentRealPage != null)
                {
                    pg = prm.currentRealPage.Value;
                }
                Boolean bOk10 = SetActivePage((int)pg, false);
            }
            // Returns the base Create result; failures of AddPage or SetActivePage do not change
            // it.
            return fResult;
        }

        /// <summary>
        /// Fallback start page, the loading page, used by Create when no start list is given, or
        /// when a listed page cannot be activated.
        /// </summary>
        public static PageIDApp START_PAGE
        {
            get
            {

                return PageIDApp.PageOM2b_Loading;
            }

        }

        /// <summary>
        /// Alternative start page id, returning the settings page.
        /// </summary>
        public static PageIDApp START_PAGE_AUTOSTARTED
        {
            get
            {

                return PageIDApp.PageOM2b_Settings;
            }

        }
   
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            return base.OnRealizePageView(newPage);
        }
        /// <summary>
        /// Builds the label stack for the navigation frames. The current page goes first under its
        /// own id; then up to three pages popped from pageBackStack are pushed under NavTopLink1, 2
        /// and 3 in pop order. Popping removes those entries from the caller's stack. Labels are
        /// resource entries looked up per page id with one fixed key. The method returns true even
        /// when pageBackStack is null or OnSetStack fails.
        /// </summary>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            if (pageBackStack != null)
            {
                String strValue = null;
                int? pageID = null;
                VPageBackStackInfoStack stack = new VPageBackStackInfoStack();
                if (actPage != null)
                {  // include current page
                    pageID = actPage.ID;
                    strValue = GetResourceString(pageID, A.R.B(136198));
                    stack.Push(pageID, strValue);
                }
                // Example: with actPage P and a back stack holding A on top of B, the result holds
                // P under P's id, A under NavTopLink1 and B under NavTopLink2. The loop stops
                // early once the stack is empty.
                for (int i = 0; i < 3; i++)        // we have left, main and right navig frame
                {
                    if (pageBackStack.Count == 0)
                    {
                        break;
                    }

                    VMLPageBase page = (VMLPageBase)pageBackStack.Pop();
                    // Looked up directly rather than through GetResourceString, but with the same
                    // key and therefore the same result.
                    strValue = TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(page.ID, A.R.B(136198)) as String;
                    switch (i)
                    {
                        case 0:
                            pageID = (int)PageIDApp.NavTopLink1;
                            break;
                        case 1:
                            pageID = (int)PageIDApp.NavTopLink2;
                            break;
                        case 2:
                            pageID = (int)PageIDApp.NavTopLink3;
                            break;
                        case 3:
                            pageID = (int)PageIDApp.NavTopLink4;
                            break;
                        default:
                            pageID = null;
                            break;
                    }
                    bool fItemOK = stack.Push(pageID, strValue);
                }
                Boolean fResult = _vmlMainBase.OnSetStack(stack, actPage);
            }

            return true;
        }

        /// <summary>
        /// The as cast yields null when the entry is not a string.
        /// </summary>
        public override String GetResourceString(int? pageid, String key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key) as String;
        }

        // Called after OnInitPage of page, override if needed
        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        // Called after OnSetActive of page, override if needed
        public override Boolean PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }

        // Called after OnShowPage of page, override if needed
        public override void PageCalledOnShowPage(VMLPageBase page)
        {
        }

        // Called after OnKillActive of page, override if needed
        public override Boolean PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }

        // Called after OnHidePage of page, override if needed
        public override void PageCalledOnHidePage(VMLPageBase page)
        {
        }

        // Called after OnCleanupPage of page, override if needed
        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {
        }

        // Called after OnQueryModified of page, override if needed
        public override Boolean PageCalledOnQueryIsModified(VMLPageBase page)
        {
            // A null page counts as unmodified.
            if (page != null)
            {
                return page.IsModified;
            }
            return false;
        }

        // Called after OnQueryCancel of page, override if needed
        public override Boolean PageCalledOnQueryCancel(VMLPageBase page)
        {
            return true;
        }

        // Called if page cancelled, override if needed
        public override void PageCalledOnCancel(VMLPageBase page)
        {
        }

        public override Boolean SetActivePage(VMLPageBase newPage, Boolean addPrevPage2Stack, Boolean clearPageStack)
        {
            return base.SetActivePage(newPage, addPrevPage2Stack, clearPageStack);
        }
        /// <summary>
        /// Forwards the loaded page's id, or null for a null page, to the Application when it
        /// implements ITAHMAppModelMain; otherwise nothing happens.
        /// </summary>
        public override void PageCalledPostOnLoaded(VMLPageBase page)
        {
            int? pageID = null;
            if (page != null)
            {
                pageID = page.ID;
            }
            ITAHMAppModelMain app = System.Windows.Application.Current as ITAHMAppModelMain;
            if (app != null)
            {
                app.LORRAVEXPageCalledPostOnLoaded(pageID);
            }
        }
    }
}
