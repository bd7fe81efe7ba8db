/*
 * Top breadcrumb navigation page of the wizard. On activation it resets the Back parameter and
 * hides breadcrumb slots two to four. SetStack receives the current back stack and the active
 * page, writes that page's title into the first slot, and enables Back only when the stack holds
 * entries. The view model is not cached; it is resolved through GetVM on every access and may be
 * null.
 */
using System;
using System.Windows;

using ObmeRia.View.Controls;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace WizConnectionNS.NavigTop {
	class VMLNavigTop : VMLPageBase, IVMLNavigTop {
		#region Id and accessors
		/// <summary>
		/// Resolved anew on each read, so it follows whatever view model the base currently holds.
		/// </summary>
		public VMNavigTop vm { get { return base.GetVM<VMNavigTop>(); } }
		#endregion //Id and accessors

		#region ILMView
		#endregion //ILView
	
		#region Overrides
		public override void OnInitPage() {
			base.OnInitPage();
			base.PageCalledOnInitPage(this);
		}

		public override bool OnSetActive() {
			// Without a view model the page refuses activation, and the base activation call is
			// skipped.
			if (this.vm == null) {return false;}

			//Init as empty info
			this.vm.ParameterBack.Value= new NavBreadCrumbParameterObj()
			{
				CMDParameter = new VMLPageMngCMDParameter() { KillStack = false, SourcePage=1, TargetPage=-5},
				IsEnabled=true
			};
			// The Back parameter carries a page-manager command from SourcePage 1 to TargetPage -5
			// without clearing the stack. Back starts enabled until SetStack adjusts it.
			SetBackButtonEnable(true);

			// Slots two to four are disabled and collapsed. Only the first slot, filled by
			// SetTextOfFirstParameter, shows anything.
			this.vm.Parameter2.Value = new NavBreadCrumbParameterObj()
			{
				IsEnabled = false,
				VisibilityProp = System.Windows.Visibility.Collapsed
			};

			this.vm.Parameter3.Value = new NavBreadCrumbParameterObj()
			{
				IsEnabled = false,
				VisibilityProp = System.Windows.Visibility.Collapsed
			};

			this.vm.Parameter4.Value = new NavBreadCrumbParameterObj()
			{
				IsEnabled = false,
				VisibilityProp = System.Windows.Visibility.Collapsed
			};
			return base.PageCalledOnSetActive(this);
		}
		public override void OnShowPage() {
			base.PageCalledOnShowPage(this);
		}
	
		public override bool OnKillActive() {
			return base.PageCalledOnKillActive(this);
		}
		
		public override void OnHidePage() {
			base.PageCalledOnHidePage(this);
		}
		
		public override void OnCleanupPage() {
			base.PageCalledOnCleanupPage(this);
		}

		public override bool OnQueryIsModified() {
			return base.PageCalledOnQueryIsModified(this);
		}
		
		public override bool OnQueryCancel() {
			return base.PageCalledOnQueryCancel(this);
		}

		public override void OnCancel() {
			base.PageCalledOnCancel(this);
		}
		#endregion //Overrides
	
	    /// <summary>
	    /// Does nothing when no view model is available.
	    /// </summary>
	    public void SetBackButtonEnable(bool enable)  {
            VMNavigTop vmnav = this.GetVM<VMNavigTop>();

            if (vmnav != null)
            {
                vmnav.BackButtonIsEnabled.Value = enable;
            }
	    }
	    public void SetTextOfFirstParameter(string value)
	    {
            VMNavigTop vmnav = this.GetVM<VMNavigTop>();
            if (vmnav != null) {
                // The first slot is visible but disabled, so it names the current page without
                // being clickable.
                vmnav.Parameter1.Value = new NavBreadCrumbParameterObj() { PageName = value, IsEnabled=false, VisibilityProp= System.Windows.Visibility.Visible };
            }
	    }
	    /// <summary>
	    /// Returns false only for a null stack. Otherwise it returns true, even when actPage is
	    /// null and the title is left unchanged.
	    /// </summary>
	    public bool SetStack(VPageBackStackInfoStack _vpgeBSInfoStack, VMLPageBase actPage) {
            bool check = false;
            if (_vpgeBSInfoStack == null) { return false; }
            if (actPage != null) {
                this.SetTextOfFirstParameter(actPage.PageStackTitle);
            }
            // Example: an empty stack leaves check false and disables Back, while one or more
            // entries enable it.
            if (_vpgeBSInfoStack.Count() > 0) {
                check = true;
            }
            this.SetBackButtonEnable(check);
            return true;
	    }
	}
}
