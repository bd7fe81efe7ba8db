/*
 * Main window that wires two page factories into its base class: VPages builds the content pages,
 * and VNavigBottomFact builds the bottom navigation page. Each factory is keyed by its frame. Both
 * factories first look up a page by integer ID in the inherited cache. Otherwise they build it
 * from PageIDWizAccessError and cache what they build, so repeat requests reuse the same instance.
 * The window acts only on a Close request.
 */
using System.ComponentModel;
using System.Windows.Controls;
using ObmeRia.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.BaseClasses;
using WizAccessErrorNS.Shared.View.Helper;

namespace WizAccessErrorNS
{
    public partial class VWizAccessErrorMain : VMainBase
    {
        private VPages _vPages;
        private VNavigBottomFact _vNavigBottom;

        public VWizAccessErrorMain()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates both factories and maps each to its frame before calling base.Init, whose result
        /// is returned.
        /// </summary>
        public override bool Init()
        {
            _vPages = new VPages();
            _vNavigBottom = new VNavigBottomFact();

            _framePageFactoryDict.Add(frmContent, _vPages);
            _framePageFactoryDict.Add(frmNaviBottom, _vNavigBottom);
            return base.Init();
        }

        protected override void OnBaseChangeViewContent(object sender, ChangeContentEventArgs e)
        {
            base.OnBaseChangeViewContent(sender, e);
        }

        protected override void OnBaseChangeWindowState(object sender, CustomEventArgs<ObmeRia.View.Helper.WindowControlID> e)
        {
            // ErrorCode is set to 1 for every ID, including those that take no action.
            e.ErrorCode = 1;
            switch (e.ID)
            {
                case ObmeRia.View.Helper.WindowControlID.Close:
                    // Close permits the window to close, then calls Close only when
                    // _isWindowClosing is false, so a close already under way is not started
                    // again.
                    _allowWindowClose = true;
                    if (_isWindowClosing == false)
                    {
                        this.Close();
                    }
                    break;
                // Minimize, maximize, restore and move requests are accepted but change nothing
                // here.
                case ObmeRia.View.Helper.WindowControlID.Minimize:
                case ObmeRia.View.Helper.WindowControlID.Maximize:
                case ObmeRia.View.Helper.WindowControlID.Restore:
                case ObmeRia.View.Helper.WindowControlID.Move:
                    break;
            }
        }

        protected override void OnClosingBase(object sender, CancelEventArgs e)
        {
            base.OnClosingBase(sender, e);
        }

        /// <summary>
        /// Both background overrides are empty, so switching backgrounds has no effect on this
        /// window.
        /// </summary>
        public override void RestoreNormalBackground()
        {
        }

        public override void RestoreTransparentBackground()
        {
        }
    }

    internal class VPages : ObmeRia.View.BaseClasses.VPageFactoryBase, ObmeRia.View.Interfaces.IPageFactory
    {
        public Page GetPageInstance(int id, VMPageBase vm)
        {
            Page page = null;
            // A cached non-null page is returned as is, and the vm argument is ignored, so the
            // page keeps its first view model.
            if (_cache.TryGetValue(id, out page) && page != null)
                return page;

            // The int is cast to PageIDWizAccessError. An ID with no matching case yields null.
            return GetPageInstance((PageIDWizAccessError)id, vm);
        }

        private Page GetPageInstance(PageIDWizAccessError id, VMPageBase vm)
        {
            Page page = null;

            switch (id)
            {
                case PageIDWizAccessError.PageFault:
                    page = new VPageFault(vm);
                    break;
                case PageIDWizAccessError.PageHotlineCall:
                    page = new VPageHotlineCall(vm);
                    break;
                case PageIDWizAccessError.PageResult:
                    page = new VPageResult(vm);
                    break;
                case PageIDWizAccessError.PageSolution:
                    page = new VPageSolution(vm);
                    break;
            }

            // Only built pages are cached, so an unknown ID is tried again on each request.
            if (page != null)
                _cache.Add((int)id, page);

            return page;
        }

        public bool SetFocus()
        {
            return false;
        }
    }

    internal class VNavigBottomFact : ObmeRia.View.BaseClasses.VPageFactoryBase, ObmeRia.View.Interfaces.IPageFactory
    {
        public Page GetPageInstance(int id, VMPageBase vm)
        {
            Page page = null;
            if (_cache.TryGetValue(id, out page) && page != null)
                return page;

            return GetPageInstance((PageIDWizAccessError)id, vm);
        }

        public Page GetPageInstance(PageIDWizAccessError id, VMPageBase vm)
        {
            Page page = null;

            // Only the NavigBottom ID produces a page. Its DataContext is the passed view model,
            // which is set only when the page is created.
            if (id == PageIDWizAccessError.NavigBottom)
            {
                page = new ObmeRia.View.Controls.VNavigBottom();
                page.DataContext = vm;
            }

            if (page != null)
                _cache.Add((int)id, page);

            return page;
        }

        public bool SetFocus()
        {
            return false;
        }
    }
}
