/*
 * Runs the main window logic of the dialog manager. Init reads the start parameter from the view
 * model factory and picks the one page manager for the requested dialog, plus a bottom navigation
 * bar manager for most dialogs. It then wires both to this object and creates them. After that,
 * bottom bar button clicks arrive in WizBtnCMD and are passed to the chosen page manager, while
 * window flag changes are written into the main window view model. Init must succeed before
 * WizBtnCMD is used, since the page manager field is only set there.
 */
using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;
using ObmeRia.Model;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;

namespace DlgManagerNS.Main
{
    /// <summary>
    /// ViewModellogik des VmDlgManagerMain-ViewModell
    ///   -ViewModelhauptklasse
    ///   -Logik
    /// </summary>
    internal class VMLDlgManagerMain : VMLMainBase
    {
        /// <summary>
        /// Manager of the dialog's pages, chosen by start mode in Init; it receives all bottom
        /// button commands.
        /// </summary>
        private VMLPageManagBase _currentVMLPageManag;
        /// <summary>
        /// Manager of the bottom navigation bar. It stays null for the DlgMiniNM and
        /// DlgNotificationSystem modes, which get no bottom bar.
        /// </summary>
        private VMLPageManagBase _currentVMLNavigbottomManag;

        public VMLDlgManagerMain() : base()
        { }

        /// <summary>
        /// A null target ends the call before anything else.
        /// </summary>
        public override void SelectPageCMD(int? sourceID, int? targetID, bool? killstack)
        {
            if (targetID == null)
            {//seite gibt es in der Liste nicht
                return;
            }

        }

        /// <summary>
        /// Maps each bottom button to the matching request on the current page manager: Next to
        /// next, Abort to cancel, Commit to apply-OK and Finish to finish. A null id or any other
        /// id does nothing.
        /// </summary>
        public override void WizBtnCMD(NavigBottomBtnID? btnID)
        {
            if (btnID != null)
            {
                if (btnID == NavigBottomBtnID.NavNext)
                {
                    //nächste seite
                    _currentVMLPageManag.ImformCmdReqNext();
                }
                else if (btnID == NavigBottomBtnID.NavAbort)
                {
                    // wir brechen ab
                    _currentVMLPageManag.ImformCmdReqCancel();
                }

                else if (btnID == NavigBottomBtnID.NavCommit)
                {
                    // wir bestätigen
                    _currentVMLPageManag.ImformCmdReqApplyOK();
                }
                else if (btnID == NavigBottomBtnID.NavFinish)
                {
                    // wir sollen beenden
                    _currentVMLPageManag.ImformCmdReqFinish();
                }
            }
        }

        /// <summary>
        /// Shows the localized overlay help for the dialog manager pages, then lets the base class
        /// handle the command. Both steps are skipped when the running application does not
        /// implement ITAHMAppModelMain.
        /// </summary>
        public override void OverlayHelpCMD(VMOverlayHelpCMDParameter cmdPara)
        {
            ITAHMAppModelMain Application = System.Windows.Application.Current as ITAHMAppModelMain;
            if (Application != null)
            {
                new HelperOverlayHelp(this, Application).ShowLocalizedOverlayHelp<PageIDDlgManager>(
                    cmdPara, DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager);
                base.OverlayHelpCMD(cmdPara);
            }
        }

        /// <summary>
        /// Sets the window's Topmost binding. Returns false, changing nothing, when the main view
        /// model is missing or is not a VMDlgManagerMain.
        /// </summary>
        public override bool OnChangeWndTopMost(bool value)
        {
            VMDlgManagerMain vm = _vmMain as VMDlgManagerMain;

            if (vm != null)
            {
                vm.Topmost.Value = value;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same pattern as OnChangeWndTopMost, for the ShowInTaskbar binding.
        /// </summary>
        public override bool OnChangeWndShowInTaskbar(bool value)
        {
            VMDlgManagerMain vm = _vmMain as VMDlgManagerMain;

            if (vm != null)
            {
                vm.ShowInTaskbar.Value = value;
                return true;
            }

            return false;
        }

        #region inherited interface IVMLMainInterface

        /// <summary>
        /// Steps run in a fixed order: base setup, start parameter, choice of managers, then
        /// creation of the bottom bar before the pages. The first failing step makes Init return
        /// false.
        /// </summary>
        public override bool Init()
        {
            bool bRet = false;

            bRet = base.Init();
            if (!bRet)
            {
                return bRet;
            }

            // The factory parameter must be a DlgManagerParameter; any other type or null ends
            // Init with false before any manager is chosen.
            DlgManagerParameter para = _ivmFactory.GetParameter() as DlgManagerParameter;
            if (para == null)
            {
                return false;
            }

            // Each of the sixteen start modes gets its own page manager. All but DlgMiniNM and
            // DlgNotificationSystem also get a new bottom navigation manager.
            if (para._startMode == DlgManagerStartMode.DlgOM_om_exit_overlay)
            {
                _currentVMLPageManag = new Pages.PageDlgOM_om_exit_overlay.VMLPageDlgOM_om_exit_overlayManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgPassword)
            {
                _currentVMLPageManag = new Pages.PageDlgPassword.VMLPageDlgPasswordManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgErrorMessage)
            {
                _currentVMLPageManag = new Pages.PageDlgErrorMessage.VMLPageDlgErrorMessageManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgTemplate)
            {
                _currentVMLPageManag = new Pages.PageDlgTemplate.VMLPageDlgTemplateManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgSolveWlanProblems)
            {
                _currentVMLPageManag = new Pages.PageDlgSolveWlanProblems.VMLPageSolveWlanProblemsManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgSolveOwnSharesProblems)
            {
                _currentVMLPageManag = new Pages.PageDlgSolveOwnSharesProblems.VMLPageSolveOwnSharesProblemsManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgCreateOwnShare)
            {
                _currentVMLPageManag = new Pages.PageDlgCreateOwnShare.VMLPageCreateOwnShareManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgEditNetworkDevice)
            {
                _currentVMLPageManag = new Pages.PageDlgEditNetworkDevice.VMLPageDlgEditNetworkDeviceManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgDialConnection)
            {
                _currentVMLPageManag = new Pages.PageDlgDialConnection.VMLPageDlgDialConnectionManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgHotSpotSettings)
            {
                _currentVMLPageManag = new Pages.PageDlgHotSpotSettings.VMLPageDlgHotSpotSettingsManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgMessageRouterCnfWLAN)
            {
                _currentVMLPageManag = new Pages.PageDlgMessageRouterCnfWLAN.VMLPageDlgMessageRouterCnfWLANManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgMiniNM)
            {
                _currentVMLPageManag = new Pages.PageDlgMiniNM.VMLPageDlgMiniNMManag();
            }
            else if (para._startMode == DlgManagerStartMode.DlgNotificationSystem)
            {
                _currentVMLPageManag = new Pages.PageDlgNotificationSystem.VMLPageDlgNotificationSystemManag();
            }
            else if (para._startMode == DlgManagerStartMode.DlgConnectionStatistics)
            {
                _currentVMLPageManag = new Pages.PageDlgConnectionStatistics.VMLPageDlgConnectionStatisticsManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgRouterWiringSelector)
            {
                _currentVMLPageManag = new Pages.PageDlgRouterWiringSelector.VMLPageDlgRouterWiringSelectorManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }
            else if (para._startMode == DlgManagerStartMode.DlgRouterWiringImages)
            {
                _currentVMLPageManag = new Pages.PageDlgRouterWiringImages.VMLPageDlgRouterWiringImagesManag();
                _currentVMLNavigbottomManag = new VMLNavigBottomManagDlgManager();
            }

            // Both managers receive this object and the factory before Create, because their later
            // calls go through the main logic and the factory. The exit overlay manager's Create,
            // for example, reads its parameter from the factory and sets bottom buttons through
            // the main logic.
            _currentVMLPageManag.SetVMLMainBase(this);
            _currentVMLPageManag.SetVMFactory(_ivmFactory);
            this.AddPageManager(_currentVMLPageManag);

            if (_currentVMLNavigbottomManag != null)
            {
                _currentVMLNavigbottomManag.SetVMLMainBase(this);
                _currentVMLNavigbottomManag.SetVMFactory(_ivmFactory);
                this.AddPageManager(_currentVMLNavigbottomManag);
                // The bottom bar is created before the page manager, whose Create may already set
                // bottom buttons, as the exit overlay manager does.
                bRet = _currentVMLNavigbottomManag.Create();
            }
            // Example: for DlgMiniNM no bottom manager exists, so bRet still holds true from
            // base.Init and the page manager is created. Otherwise a failed bottom Create stops
            // Init here.
            if (!bRet)
            {
                return bRet;
            }

            // The page manager's Create result becomes Init's result.
            bRet = _currentVMLPageManag.Create();
            if (!bRet)
            {
                return bRet;
            }

            return bRet;
        }

        #endregion inherited interface IVMLMainInterface
    }
}
