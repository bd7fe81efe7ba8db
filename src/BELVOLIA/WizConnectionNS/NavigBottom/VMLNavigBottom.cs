/*
 * Bottom navigation bar page of the connection wizard. Each page lifecycle event is forwarded to
 * the matching PageCalled* method of the base class. When the page is shown, it loads localized
 * labels for the Next, Abort, Commit and Finished buttons and pushes them into its view model. The
 * view model is fetched once in OnInitPage, so OnShowPage and SetButtonNavigation leave it alone
 * until initialization has run. SetButtonNavigation lets other code reconfigure one button by id.
 */
using System.Windows;

using ObmeRia.View;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace WizConnectionNS.NavigBottom {
	class VMLNavigBottom : VMLPageBase, ObmeRia.MView.Helper.IVMLWizNavigButton {
		/// <summary>
		/// Stays null until OnInitPage runs. While it is null, OnShowPage skips the labels and
		/// SetButtonNavigation returns false.
		/// </summary>
		private VMNavigBottom vm;
		#region ILView
		#endregion //ILView
	
		#region Overrides
		public override void OnInitPage() {
			base.OnInitPage();
			base.PageCalledOnInitPage(this);
			// The lookup happens after both base calls, and the result is reused by every later
			// lifecycle call.
			vm= base.GetVM<VMNavigBottom>();
		}

		public override bool OnSetActive() {
			return base.PageCalledOnSetActive(this);
		}
		public override void OnShowPage() {
			if (vm != null) {
				// Each label is looked up under the NavigBottom page id, and the as-cast gives
				// null if the entry is not a string.
				string next = WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)WizConnectionNS.Shared.View.Helper.PageIDWizConnection.NavigBottom, "StringBtnNext") as string;
				string abort = WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)WizConnectionNS.Shared.View.Helper.PageIDWizConnection.NavigBottom, "StringBtnAbort") as string;
				string commit = WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)WizConnectionNS.Shared.View.Helper.PageIDWizConnection.NavigBottom, "StringBtnCommit") as string;
				string finish = WizConnectionNS.Shared.MView.WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry((int)WizConnectionNS.Shared.View.Helper.PageIDWizConnection.NavigBottom, "StringBtnFinished") as string;

				// All four buttons get identical visibility and flags, so only the text differs
				// between them.
				vm.SetBtnAbort(new ObmeRia.MView.Helper.NavigBottomParameter(abort, System.Windows.Visibility.Visible, true, false, false));
				vm.SetBtnCommit(new ObmeRia.MView.Helper.NavigBottomParameter(commit, System.Windows.Visibility.Visible, true, false, false));
				vm.SetBtnFinished(new ObmeRia.MView.Helper.NavigBottomParameter(finish, System.Windows.Visibility.Visible, true, false, false));
				vm.SetBtnNext(new ObmeRia.MView.Helper.NavigBottomParameter(next, System.Windows.Visibility.Visible, true, false, false));
			}

			// Runs even when vm is null, so the base show notification is never skipped.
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
		/// Returns false before initialization; otherwise passes the view model's own result
		/// through.
		/// </summary>
		public bool SetButtonNavigation(NavigBottomBtnID id, ObmeRia.MView.Helper.NavigBottomParameter para) {
			if (null == vm) {
				return false;
			}
			return vm.SetButtonNavigation(id, para);
		}

	}
}
