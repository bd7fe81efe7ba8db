//
// DO NOT MANUALLY EDIT THIS FILE.  IT IS AUTO-GENERATED.
//

using MCommon;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView.Helper;
using WizAccessErrorNS.NavigBottom;
using WizAccessErrorNS.Shared.MView;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS.Shared.MView
{
    /// <summary>
    /// This class is a VML Page Management class that is used to manage the 
    /// navigation of the VML pages.
    /// </summary>
    class VMLNavigBottomManagWizAccessError : VMLPageManagBase, IVMLWizNavigButton    
    {
        /// <summary>
        /// Constructor for VML Page Management class.
        /// </summary>
        public VMLNavigBottomManagWizAccessError()
        {           
        }


        public override bool OnRealizePageView( VMLPageBase newPage )
        {
            return base.OnRealizePageView( newPage );
        }
        /// <summary>
        /// This function initializes the VML Page Management class.  It is used to 
        /// create all the VML pages that are managed by the class, and set the first
        /// page to be active.
        /// </summary>
        /// <returns>
        /// <c>true</c>: after successfully initializing the VML Page Management instance.
        /// <c>false</c>: otherwise.
        /// </returns>
        public override bool Create()
        {
            bool result = false;

            // Page setup is skipped when the base creation fails, and that failure result is
            // returned.
            result = base.Create();
            if (!result)
            {
                return result;
            }

            VMLNavigBottom vmlPage; 

            vmlPage = new VMLNavigBottom();
            // The page keeps a reference back to this manager.
            vmlPage._PM = this;
            // NavigBottom is the only page this manager adds, so it is also the active page.
            AddPage(vmlPage, (int)PageIDWizAccessError.NavigBottom);
            // set active page (set first page to be current)
            result = SetActivePage((int)PageIDWizAccessError.NavigBottom, false );          
           

            return result;
        }

        /// <summary>
        /// This function is called on the call from Create() to init page.
        /// This function serves as an opportunity to the sub-class to initialize the page.
        /// </summary>
        /// <param name="page">
        /// Page to initialize.
        /// </param>
        public override void PageCalledOnInitPage(VMLPageBase page)
        {
            base.PageCalledOnInitPage(page);
        }

        #region SWITCH PAGE QUESTIONS

        // Page Switching On and Off

        /// <summary>
        /// This function is called before any new page is set to be active.  The passed
        /// VML page is the page that would be set to be active.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - allow changing active page.<br/>
        /// <c>false</c> - do not allow switch the page.<br/>
        /// </returns>
        /// <seealso cref="VMLPageManagBase.SetActivePage"/>
        public override bool PageCalledOnSetActive(VMLPageBase page)
        {
            return true;
        }

        /// <summary>
        /// This function is called after any new page is set to be active.  
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        public override void PageCalledOnShowPage(VMLPageBase page)
        {           
        }
        
        /// <summary>
        /// This function is called before any new page is set to be active.  The passed
        /// VML page is the page that would be deactivated.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - allow changing active page.<br/>
        /// <c>false</c> - do not allow switch the page.<br/>
        /// </returns>
        /// <seealso cref="VMLPageManagBase.SetActivePage"/>
        public override bool PageCalledOnKillActive(VMLPageBase page)
        {
            return true;
        }

        /// <summary>
        /// This function is called after any page is set to be hide.  
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        public override void PageCalledOnHidePage(VMLPageBase page)
        {           
        }

        #endregion SWITCH PAGE QUESTIONS

        #region WIZARD SPECIFIC 

        /// <summary>
        /// Cleans up any memory allocated for the page.
        /// Called when the VMC is cleaning up, either because the
        /// application is shutting down or the VMC is shutting down.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        public override void PageCalledOnCleanupPage(VMLPageBase page)
        {

        }

        /// <summary>
        /// This function is called to query whether the VML Page has been modified.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - VML page has been modified.<br/>
        /// <c>false</c> - vML page has not been modified.<br/>
        /// </returns>
        public override bool PageCalledOnQueryIsModified( VMLPageBase page )
        {
            // A null page counts as not modified.
            return ( ( page != null ) && page.IsModified );
        }

        /// <summary>
        /// Called when the user is asked to pull back a page before switching to another page.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - succeesful.<br/>
        /// <c>false</c> - fail.<br/>
        /// </returns>
        public override bool PageCalledOnQueryCancel( VMLPageBase page )
        {
            return true;
        }

        /// <summary>
        /// Discards any unsaved changes of the page.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        public override void PageCalledOnCancel( VMLPageBase page )
        {
        }
        /// <summary>
        /// This function is called before applying changes to the page is made.
        /// If the return value is <c>false</c> the apply is aborted.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - succeesful.<br/>
        /// <c>false</c> - fail.<br/>
        /// </returns>
        public override bool PageCalledOnApply( VMLPageBase page )
        {
            return true;
        }

        /// <summary>
        /// This function is called on OK.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        public override void PageCalledOnOK( VMLPageBase page )
        {
        }
        /// <summary>
        /// This function is called after Next button is clicked.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - succeesful.<br/>
        /// <c>false</c> - in case of failure.<br/>
        /// </returns>
        public override bool PageCalledOnNext( VMLPageBase page )
        {
            return true;
        }

        /// <summary>
        /// This function is called after Back button is clicked.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - succeesful.<br/>
        /// <c>false</c> - in case of failure.<br/>
        /// </returns>
        public override bool PageCalledOnBack( VMLPageBase page )
        {
            return true;
        }

        /// <summary>
        /// This function is called after Finish button is clicked.
        /// </summary>
        /// <param name="page">
        /// VML page.
        /// </param>
        /// <returns>
        /// <c>true</c>  - succeesful.<br/>
        /// <c>false</c> - in case of failure.<br/>
        /// </returns>
        public override bool PageCalledOnFinish( VMLPageBase page )
        {
            return true;
        }

        #endregion WIZARD SPECIFIC

        /// <summary>
        /// This function is used to set Bottom Navigation Buttons visibility and enable or disable
        /// </summary>
        /// <param name="id">
        /// Button ID
        /// </param>
        /// <param name="para">
        /// Parameter to indicate visibility and enable
        /// </param>
        public bool SetButtonNavigation(NavigBottomBtnID id, ObmeRia.MView.Helper.NavigBottomParameter para )
        {
            bool ret = false;
            // The call goes only to the active page; if there is no page or it does not implement
            // IVMLWizNavigButton, false is returned.
            VMLPageBase page = this.GetActivePage();
            if (page != null)
            {
                IVMLWizNavigButton indice = page as IVMLWizNavigButton;
                if (indice != null)
                {
                    ret = indice.SetButtonNavigation(id, para );
                }
            }

            // If setting the VML Page fails, it is assumed the page is 
            // not ready for it.  

            return ret;
        }

 
    }
}
