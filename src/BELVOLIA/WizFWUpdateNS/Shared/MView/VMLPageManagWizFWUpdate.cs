/*
 * Builds and drives the page set of the firmware-update wizard for a single device type. Create
 * reads the wizard parameter through _ivmFactory and stops when the device type is unknown.
 * Otherwise it registers four pages (download error, info, success, update error) for either
 * HomePlug or Repeater and activates that type's info page. Close, bottom-button and back-stack
 * requests are passed on to _vmlMainBase, and resource lookups go through the shared
 * WizFWUpdateVMStatic factory. Most page lifecycle callbacks simply allow the action.
 */
using System;
using System.Collections;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using WizFWUpdateNS.NavigTop;
using WizFWUpdateNS.PageHomePlugDownloadError;
using WizFWUpdateNS.PageHomePlugInfo;
using WizFWUpdateNS.PageHomePlugSuccess;
using WizFWUpdateNS.PageHomePlugUpdateError;
using WizFWUpdateNS.PageRepeaterDownloadError;
using WizFWUpdateNS.PageRepeaterInfo;
using WizFWUpdateNS.PageRepeaterSuccess;
using WizFWUpdateNS.PageRepeaterUpdateError;
using WizFWUpdateNS.Shared.Model;
using WizFWUpdateNS.Shared.View.Helper;

namespace WizFWUpdateNS.Shared.MView
{
    internal class VMLPageManagWizFWUpdate : VMLPageManagBase
	{
        #region Properties

        /// <summary>
        /// Read again on every access rather than cached, so it always reflects the parameter the
        /// factory currently holds; the `as` cast yields null if that parameter is not a
        /// WizFWUpdateParameter.
        /// </summary>
        public WizFWUpdateParameter param
		{
			get
			{
				return _ivmFactory.GetParameter() as WizFWUpdateParameter;
			}
		}

        #endregion Properties

        #region Methods

        public override bool OnRealizePageView(VMLPageBase newPage)
		{ 
			// da man aus der VM selbst das OnRealizePageView Event nicht kennt benötigt man das PageBase,
			return base.OnRealizePageView(newPage);
		}

		public override bool Create()
		{
            // AddPage, Nach dem Anlegen und zuweisen ggf. Model und Parameter
            var result = false;
            // Unknown is also what WorkingDeviceType reports when no Device2UpdateSelector is set,
            // so Create returns false here before base.Create runs and no pages are built.
            if (param.WorkingDeviceType == UpdateableDeviceTypes.unknown)
            {
                return result;
            }

            result = base.Create();
			if (result == false)
			{
				return result;
			}

			// Only Homeplug and Repeater get pages; for any other known type, result stays true
			// from base.Create but no page is added or activated.
			if (param.WorkingDeviceType == UpdateableDeviceTypes.Homeplug)
			{
                {
                    var vmlPage = new VMLPageHomePlugDownloadError();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageHomePlugDownloadError);
                }
                {
                    var vmlPage = new VMLPageHomePlugInfo();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageHomePlugInfo);
                }
                {
                    var vmlPage = new VMLPageHomePlugSuccess();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageHomePlugSuccess);
                }
                {
                    var vmlPage = new VMLPageHomePlugUpdateError();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageHomePlugUpdateError);
                }

                // The value SetActivePage returns becomes Create's result, so a failed activation
                // makes Create return false even though all four pages were added.
                if (result == true)
                {
                    // false, Uninteresstante Seite soll nicht im Backstack bleiben.
                    result = SetActivePage((int)PageIDWizFWUpdate.PageHomePlugInfo, false);
                }
            }
            else if (param.WorkingDeviceType == UpdateableDeviceTypes.Repeater)
            {
                {
                    var vmlPage = new VMLPageRepeaterDownloadError();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageRepeaterDownloadError);
                }
                {
                    var vmlPage = new VMLPageRepeaterInfo();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageRepeaterInfo);
                }
                {
                    var vmlPage = new VMLPageRepeaterSuccess();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageRepeaterSuccess);
                }
                {
                    var vmlPage = new VMLPageRepeaterUpdateError();
                    vmlPage._PM = this;
                    AddPage(vmlPage, (int)PageIDWizFWUpdate.PageRepeaterUpdateError);
                }

                if (result == true)
                {
                    // false, Uninteresstante Seite soll nicht im Backstack bleiben.
                    result = SetActivePage((int)PageIDWizFWUpdate.PageRepeaterInfo, false);
                }
            }

			return result;
		}

		/// <summary>
		/// The entries of pageBackStack are never copied: a fresh stack is built that holds at most
		/// one placeholder with page id -1. For example, a real stack of three pages yields one
		/// dummy entry, and an empty stack yields an empty one.
		/// </summary>
		public override bool OnRealizePageBackStackView(Stack pageBackStack, VMLPageBase actPage)
		{
            VPageBackStackInfoStack wizBackStack = new VPageBackStackInfoStack();
            if (pageBackStack.Count > 0)
            {
                // Dummy = -1 pageid.
                wizBackStack.Push((int)-1, "dummy");        // Das Layout muss noch eine sichtbare Seite haben. Es zeigt die letzte Page im Stack. 
            }
			// The main view model receives only this placeholder stack and the active page.
			return _vmlMainBase.OnSetStack(wizBackStack, actPage);
		}

		/// <summary>
		/// The lookup uses the language loaded in the shared factory's LanguageResourceManager; `as
		/// string` turns an entry of another type into null instead of throwing.
		/// </summary>
		public override String GetResourceString(int? pageid, String key)
		{
            return WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key) as string;
		}

		public override object GetResourceObject(int? pageid, String key)
		{
            return WizFWUpdateNS.Shared.MView.WizFWUpdateVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(pageid, key);
		}

		/// <summary>
		/// Close handling is left entirely to the main view model.
		/// </summary>
		public override void OnRealizeClose(WizCloseState closedState)
		{
			_vmlMainBase.OnRealizeClose(closedState);
		}

		/// <summary>
		/// The bottom-button state is decided by the main view model, and its return value is
		/// passed through unchanged.
		/// </summary>
		public override bool OnRealizeBottomButton(NavigBottomBtnID id, NavigBottomParameter bpara)
		{
            return _vmlMainBase.OnSetButtonNavigation(id, bpara);
		}


		#region PageManagerInterface, Called by Pages. Needs to be overriden to handle events.

		public override void PageCalledOnInitPage(VMLPageBase page)
		{
			base.PageCalledOnInitPage(page);
		}

		/// <summary>
		/// These callbacks approve unconditionally, so this manager never vetoes set-active,
		/// kill-active, query-cancel, apply, next or finish.
		/// </summary>
		public override bool PageCalledOnSetActive(VMLPageBase page)
		{
			return true;
		}

		public override void PageCalledOnShowPage(VMLPageBase page)
		{}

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
		/// A null page counts as not modified; otherwise the page's own IsModified flag is used.
		/// </summary>
		public override bool PageCalledOnQueryIsModified(VMLPageBase page)
		{
			if (page != null)
				return page.IsModified;
			else
				return false;
		}

		public override bool PageCalledOnQueryCancel(VMLPageBase page)
		{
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

		public override bool PageCalledOnNext(VMLPageBase page)
		{
			return true;
		}

		/// <summary>
		/// A null page returns false without touching the back stack. Otherwise, the previous page
		/// is activated from the back stack if there is one. The method returns false in every
		/// case, including after a successful switch.
		/// </summary>
		public override bool PageCalledOnBack(VMLPageBase page)
		{
			if (page == null)
				return false;
			if (IsPageBackStackEmpty() == false)
			{
				SetActivePageFromBackStack();
			}

			return false;
		}

		public override bool PageCalledOnFinish(VMLPageBase page)
		{
			return true;
		}

		#endregion PageManagerInterface
        #endregion Methods

    }
}
