using System;
using System.Collections;
using System.Windows;

using ObmeRia.MView.BaseClasses;
using ObmeRia.Model;

namespace BELVOLIA.Shared.MView
{
    /// <summary>
    /// This class provides the interface for master view to control all VMs on the specific view.
    /// The relation among the VML_XXXMain and VML_XXXBase classes is like the inheritance.
    /// You call the function in VML_XXXMain whose implementation is in VML_XXXMain and VML_XXXBase.
    /// </summary>
    internal class VML_OM2b_CardManagBase : VMLPageManagBase
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="VML_OM2b_CardManagBase" /> class.
        /// </summary>
        /// <param name="vmlMainBase">The view model layer main base.</param>
        protected VML_OM2b_CardManagBase(VMLMainBase vmlMainBase)
        {
            SetVMLMainBase(vmlMainBase);
            // Reads the factory from the same instance just stored; a null vmlMainBase throws
            // here, after SetVMLMainBase has already run.
            SetVMFactory(vmlMainBase._ivmFactory);
        }

        #endregion

        #region Implementation of abstract function

        /// <summary>
        /// Initializes the view, normally called if the main window is loaded.
        /// </summary>
        /// <param name="newPage">The new page.</param>
        /// <returns>True if the view could be initialized.</returns>
        public override bool OnRealizePageView(VMLPageBase newPage)
        {
            // No view setup is needed at this level; reporting true lets initialization continue.
            return true;
        }

        /// <summary>
        /// Resets the page backstack and sets the actual page, called after the initialization of the page.
        /// </summary>
        /// <param name="pageBackStack">The page back stack.</param>
        /// <param name="actPage">The act page.</param>
        /// <returns>
        ///     <c>true</c> if the back stack view could be realized; otherwise, <c>false</c> .
        /// </returns>
        public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
        {
            // The back stack is accepted as given; no per-page view work is done.
            return true;
        }

        /// <summary>
        /// Gets the resource string for a specific key from the specific page.
        /// </summary>
        /// <param name="pageid">The page id.</param>
        /// <param name="key">The resource key.</param>
        /// <returns>The resource string or null.</returns>
        public override string GetResourceString(int? pageid, string key)
        {
            // A null pageid is passed on unchanged; an entry that is not a string comes back as
            // null instead of raising a cast exception.
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key) as string;
        }

        /// <summary>
        /// Called from pages if the initialization of the page is called.
        /// </summary>
        /// <param name="page">The page.</param>
        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        /// <summary>
        /// Called from pages if the page is activated.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// True if the page could be activated or switch in this function.
        /// </returns>
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            // Always true, so this layer never vetoes activating a page.
            return true;
        }

        /// <summary>
        /// Called from pages if the page should be shown.
        /// </summary>
        /// <param name="page">The page.</param>
        public override void PageCalledOnShowPage(VMLPageBase page)
        {

        }

        /// <summary>
        /// Called from pages if the page has to return some data.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// True if the page could be deactivated or data could be returned in this function.
        /// </returns>
        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            // Always true, so leaving a page is never refused here.
            return true;
        }

        /// <summary>
        /// Called from pages if the page has to hidden.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <remarks>Is called after PageCalledOnKillActive. From this point the page shouldn't be able to change the active page.</remarks>
        public override void PageCalledOnHidePage(VMLPageBase page)
        {

        }

        /// <summary>
        /// Called from pages if the page has to cleanup the previous used instances of the models and view models.
        /// </summary>
        /// <param name="page">The page.</param>
        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {

        }

        /// <summary>
        /// Called from pages if the page or subviews would like to check if the view models are modified.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// True if any view model modified the models.
        /// </returns>
        public override bool PageCalledOnQueryIsModified(VMLPageBase page)
        {
            // A null page counts as unmodified, so callers never raise a save prompt for it.
            if (page != null)
            {
                return page.IsModified;
            }
            return false;
        }

        /// <summary>
        /// Called from pages if the page or subviews would like to get the information if the user should save changes before closing the view.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// True if any view model would allow the view to switch.
        /// </returns>
        public override bool PageCalledOnQueryCancel(VMLPageBase page)
        {
            // Always true, so this layer never blocks a cancel, even when
            // PageCalledOnQueryIsModified reports changes.
            return true;
        }

        /// <summary>
        /// Called from pages if the cancelation of the active page is confirmed. Resetting the data could be done at this point.
        /// </summary>
        /// <param name="page">The page.</param>
        public override void PageCalledOnCancel(VMLPageBase page)
        {

        }

        /// <summary>
        /// Sets the new actual page.
        /// </summary>
        /// <param name="newPage">The new page.</param>
        /// <param name="addPrevPage2Stack">If true the previous page is added to page stack.</param>
        /// <param name="clearPageStack">If true the page stack is cleared before setting the new actual page.</param>
        /// <returns>
        /// True if the page was set or switched correctly.
        /// </returns>
        public override bool SetActivePage(VMLPageBase newPage, bool addPrevPage2Stack, bool clearPageStack)
        {
            // Stack handling is left entirely to the base class.
            return base.SetActivePage(newPage, addPrevPage2Stack, clearPageStack);
        }

        /// <summary>
        /// Called from pages if the PostLoaded function of the page is called.
        /// </summary>
        /// <param name="page">The page.</param>
        public override void PageCalledPostOnLoaded(VMLPageBase page)
        {
            // A null page still triggers the notification, with a null page id, so the application
            // can tell "no page" apart from a real id.
            Nullable<int> pageID = null;

            // Only a non-null page supplies its ID.
            if (page != null)
            {
                pageID = page.ID;
            }

            // The "as" cast yields null when Application.Current is null or the running
            // application does not implement ITAHMAppModelMain, so the load notification is then
            // silently skipped rather than throwing.
            ITAHMAppModelMain model = Application.Current as ITAHMAppModelMain;

            if (model != null)
            {
                model.LORRAVEXPageCalledPostOnLoaded(pageID);
            }
        }
        #endregion

    }
}
