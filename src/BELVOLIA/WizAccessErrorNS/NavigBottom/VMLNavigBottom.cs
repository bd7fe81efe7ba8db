/*
 * Controller for the wizard's bottom navigation bar. Each lifecycle callback goes to the matching
 * PageCalled method of the base page class. On show, it fills the Abort, Commit, Finish and Next
 * buttons with localized captions. The view model is fetched once in OnInitPage, and later calls
 * that need it check it for null. Pages change single buttons through SetButtonNavigation.
 */
namespace WizAccessErrorNS.NavigBottom
{
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.Helper;
    using ObmeRia.View.Helper;
    using WizAccessErrorNS.Shared.MView;
    using WizAccessErrorNS.Shared.View.Helper;

    internal class VMLNavigBottom : VMLPageBase, IVMLWizNavigButton
    {
        /// <summary>
        /// Set in OnInitPage. If GetVM returns null, OnShowPage sets no captions and
        /// SetButtonNavigation returns false.
        /// </summary>
        private VMNavigBottom vm;

        public override void OnInitPage()
        {
            base.OnInitPage();
            base.PageCalledOnInitPage(this);
            // Fetched after the base init notification, so the view model must be available by
            // then.
            this.vm = base.GetVM<VMNavigBottom>();
        }

        public override bool OnSetActive()
        {
            return base.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            if (this.vm != null)
            {
                // Captions are looked up by key in the NavigBottom page's section of the static
                // factory's language resources. The as-cast gives a null caption if an entry is
                // not a string.
                var btnNext = WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(
                    (int)PageIDWizAccessError.NavigBottom, "StringBtnNext") as string;

                var btnAbort = WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(
                   (int)PageIDWizAccessError.NavigBottom, "StringBtnAbort") as string;

                var btnCommit = WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(
                   (int)PageIDWizAccessError.NavigBottom, "StringBtnCommit") as string;
                var btnFinish = WizAccessErrorVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(
                   (int)PageIDWizAccessError.NavigBottom, "StringBtnFinished") as string;

                // All four buttons start visible and with the same three flags. Pages then change
                // single buttons; for example, the fault and hotline pages collapse Abort through
                // the page manager.
                vm.SetBtnAbort(new NavigBottomParameter(
                    btnAbort,
                    System.Windows.Visibility.Visible,
                    true,
                    false,
                    false
                    )
                    );

                vm.SetBtnCommit(new NavigBottomParameter(
                    btnCommit,
                    System.Windows.Visibility.Visible,
                    true,
                    false,
                    false
                    )
                    );

                vm.SetBtnFinished(new NavigBottomParameter(
                    btnFinish,
                    System.Windows.Visibility.Visible,
                    true,
                    false,
                    false
                    )
                    );

                vm.SetBtnNext(new NavigBottomParameter(
                    btnNext,
                    System.Windows.Visibility.Visible,
                    true,
                    false,
                    false
                    ));



            }

            // The base show notification runs after the captions are set, and also runs when vm is
            // null.
            base.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            return base.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            base.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            base.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return base.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return base.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            base.PageCalledOnCancel(this);
        }

        /// <summary>
        /// Passes one button's settings to the view model and returns its result, or false when no
        /// view model is available.
        /// </summary>
        public bool SetButtonNavigation(NavigBottomBtnID id, NavigBottomParameter para)
        {
            return (this.vm != null) ? this.vm.SetButtonNavigation(id, para) : false;
        }
    }
}
