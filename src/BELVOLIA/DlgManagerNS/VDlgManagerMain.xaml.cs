/*
 * Main window of the dialog manager, plus the two page factories it uses. Init registers VPages
 * for the content frame and VNavigBottomFact for the bottom navigation frame before the base
 * window initialises; pages are then requested by integer ID. Each factory keeps its created pages
 * in a cache keyed by ID, so a page is built once and reused on later requests. Of the window
 * control requests, only Close is acted on.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using ObmeRia.View.BaseClasses;
using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Helper;
using ObmeRia.MView;

using ObmeRia.View.Interfaces;
using ObmeRia.MView.Helper;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS
{
    /// <summary>
    /// Interaction logic for VDlgManagerMain.xaml
    /// </summary>
    public partial class VDlgManagerMain : VMainBase
    {

        /// <summary>
        /// Both factories are created in Init and also handed to the base class's frame dictionary.
        /// </summary>
        private VPages _vPages;
        private VNavigBottomFact _vNavigBottom;
        // ********************************************************************
        // Constructor

        public VDlgManagerMain()
            : base()
        {
            InitializeComponent();
        }

        // ********************************************************************

        public override bool Init()
        {
            // Factories are created and registered here, not in the constructor, and the
            // dictionary is filled before base.Init runs, so both frames already have a factory
            // then.
            _vPages = new VPages();
            _vNavigBottom = new VNavigBottomFact();

            _framePageFactoryDict.Add(frmContent, _vPages);
            _framePageFactoryDict.Add(frmNaviBottom, _vNavigBottom);

            return base.Init();
        }

        // ******************************************************************* 
        // Callback by base class

        /// <summary>
        /// Call back is called!
        /// </summary>
        protected override void OnBaseChangeViewContent(object sender, ChangeContentEventArgs e)
        {
            base.OnBaseChangeViewContent(sender, e);
        }

        /// <summary>
        /// Call back is called!
        /// </summary>
        protected override void OnBaseChangeWindowState(object sender, CustomEventArgs<ObmeRia.View.Helper.WindowControlID> e)
        {
            // The error code stays NotSucessfull for every ID, including Close; only the Close
            // case changes window state.
            e.ErrorCode = (int)CustomEventArgsError.NotSucessfull;
            switch (e.ID)
            {
                // Minimize, Restore, Maximize and ExitApp do nothing.
                case ObmeRia.View.Helper.WindowControlID.Minimize:
                    break;
                case ObmeRia.View.Helper.WindowControlID.Restore:
                    break;
                case ObmeRia.View.Helper.WindowControlID.Maximize:
                    break;
                case ObmeRia.View.Helper.WindowControlID.ExitApp:
                    break;
                case ObmeRia.View.Helper.WindowControlID.Close:
                    // Set before Close is called, so the flag is already true when closing starts;
                    // Close is skipped if the window is already closing, which avoids a nested
                    // Close call.
                    _allowWindowClose = true;
                    if (!_isWindowClosing)
                    {
                        this.Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// Call back is called!
        /// </summary>
        protected override void OnClosingBase(object sender, System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosingBase(sender, e);
        }
        //
        // ********************************************************************
    }

    /// <summary>
    /// Builds the content pages for the dialog manager, one page type per listed PageIDDlgManager
    /// value, and caches each one under its ID.
    /// </summary>
    class VPages : VPageFactoryBase, IPageFactory
    {
        public System.Windows.Controls.Page GetPageInstance(int id, VMPageBase vm)
        {
            System.Windows.Controls.Page page = null;

            // A cached non-null page is returned as is and the vm argument is then ignored, so a
            // page keeps the view model it was first built with; a null cache entry falls through
            // to creation.
            if (_cache.TryGetValue((int)id, out page))
            {
                if (page != null)
                {
                    return page;
                }
            }

            // The int is cast to PageIDDlgManager; a value with no matching case gives null.
            return GetPageInstance((PageIDDlgManager)id, vm);
        }

        public System.Windows.Controls.Page GetPageInstance(PageIDDlgManager id, VMPageBase vm)
        {
            System.Windows.Controls.Page pageInstance = null;

            switch (id)
            {
                #region DlgManager            
                case PageIDDlgManager.PageDlgPassword:
                    // Each page type receives the view model in its constructor.
                    pageInstance = new DlgManagerNS.Pages.PageDlgPassword.VPageDlgPassword(vm);
                    break;
                case PageIDDlgManager.PageDlgErrorMessage:
                    pageInstance = new DlgManagerNS.Pages.PageDlgErrorMessage.VPageDlgErrorMessage(vm);
                    break;
                case PageIDDlgManager.PageDlgTemplate:
                    pageInstance = new DlgManagerNS.Pages.PageDlgTemplate.VPageDlgTemplate(vm);
                    break;
                case PageIDDlgManager.PageDlgSolveWlanProblems:
                    pageInstance = new DlgManagerNS.Pages.PageDlgSolveWlanProblems.VPageDlgSolveWlanProblems(vm);
                    break;
                case PageIDDlgManager.PageDlgSolveOwnSharesProblems:
                    pageInstance = new DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems.VPageDlgSolveOwnSharesProblems(vm);
                    break;
                case PageIDDlgManager.PageDlgCreateOwnShare:
                    pageInstance = new DlgManagerNS.Pages.PageDlgCreateOwnShare.VPageDlgCreateOwnShare(vm);
                    break;
                case PageIDDlgManager.PageDlgEditNetworkDevice:
                    pageInstance = new DlgManagerNS.Pages.PageDlgEditNetworkDevice.VPageDlgEditNetworkDevice(vm);
                    break;
                case PageIDDlgManager.PageDlgDialConnection:
                    pageInstance = new DlgManagerNS.Pages.PageDlgDialConnection.VPageDlgDialConnection(vm);
                    break;
                case PageIDDlgManager.PageDlgMessageRouterCnfWLAN:
                    pageInstance = new DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN.VPageDlgMessageRouterCnfWLAN(vm);
                    break;
                case PageIDDlgManager.PageDlgHotSpotSettings:
                    pageInstance = new DlgManagerNS.Pages.PageDlgHotSpotSettings.VPageDlgHotSpotSettings(vm);
                    break;
                case PageIDDlgManager.PageDlgMiniNM:
                    pageInstance = new DlgManagerNS.Pages.PageDlgMiniNM.VPageDlgMiniNM(vm);
                    break;
                case PageIDDlgManager.PageDlgNotificationSystem:
                    pageInstance = new DlgManagerNS.Pages.PageDlgNotificationSystem.VPageDlgNotificationSystem(vm);
                    break;
                case PageIDDlgManager.PageDlgMiniNMSettings:
                    pageInstance = new DlgManagerNS.Pages.PageDlgMiniNM.VPageDlgMiniNMSettings(vm);
                    break;
                case PageIDDlgManager.PageDlgMiniNMOffline:
                    pageInstance = new DlgManagerNS.Pages.PageDlgMiniNM.VPageDlgMiniNMOffline(vm);
                    break;
                case PageIDDlgManager.PageDlgRouterWiringSelector:
                    pageInstance = new DlgManagerNS.Pages.PageDlgRouterWiringSelector.VPageDlgRouterWiringSelector(vm);
                    break;
                case PageIDDlgManager.PageDlgRouterWiringImages:
                    pageInstance = new DlgManagerNS.Pages.PageDlgRouterWiringImages.VPageDlgRouterWiringImages(vm);
                    break;
                case PageIDDlgManager.PageDlgConnectionStatistics:
                    pageInstance = new DlgManagerNS.Pages.PageDlgConnectionStatistics.VPageDlgConnectionStatistics(vm);
                    break;
                case PageIDDlgManager.PageDlgOM_om_exit_overlay:
                    pageInstance = new DlgManagerNS.Pages.PageDlgOM_om_exit_overlay.VPageDlgOM_om_exit_overlay(vm);
                    break;

                #endregion

            }

            // Only created pages are cached; an unknown ID is not recorded and will be looked up
            // again next time.
            if(pageInstance != null)
            {
                // Example: the first request for PageDlgErrorMessage creates and stores the page,
                // and a second request with another vm returns that same page from the cache.
                _cache.Add((int)id, pageInstance);
            }

            return pageInstance;
        }


        /// <summary>
        /// Returns false without moving focus.
        /// </summary>
        public bool SetFocus()
        {
            return false;
        }
    }

    /// <summary>
    /// Supplies the bottom navigation bar page; NavigBottom is the only ID it builds.
    /// </summary>
    class VNavigBottomFact : VPageFactoryBase, IPageFactory
    {
        public System.Windows.Controls.Page GetPageInstance(int id, VMPageBase vm)
        {
            System.Windows.Controls.Page page = null;

            if (_cache.TryGetValue((int)id, out page))
            {
                // Same cache rule as in VPages: a stored page is reused, and the new vm is not
                // applied.
                if (page != null)
                {
                    return page;
                }
            }

            return GetPageInstance((PageIDDlgManager)id, vm);
        }


        public System.Windows.Controls.Page GetPageInstance(PageIDDlgManager id, VMPageBase vm)
        {
            System.Windows.Controls.Page pageInstance = null;

            if (id == PageIDDlgManager.NavigBottom)
            {
                pageInstance = new VNavigBottom();
                // Unlike the content pages, this page gets the view model as DataContext after
                // construction rather than through its constructor.
                pageInstance.DataContext = vm;
            }

            if (pageInstance != null)
            {
                _cache.Add((int)id, pageInstance);
            }
            return pageInstance;
        }
       

        /// <summary>
        /// Returns false without moving focus, as in VPages.
        /// </summary>
        public bool SetFocus()
        {
            return false;
        }
    }
}
