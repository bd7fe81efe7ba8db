/*
 * Runs the mini window's page that shows when the internet connection is unknown or down. The
 * app's internet state is a nullable bool: null sets the view model to the yellow state, false
 * sets it offline, and true changes nothing. OnInitPage must run first, because it stores the app
 * model objects that every later call uses. While the page is active it listens to the model's
 * INetAvailableStateChanged event and applies each change through the GUI dispatcher. The
 * lifecycle overrides pass straight on to the page manager, and the command methods pass user
 * actions on to the application object.
 */
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using ObmeRia.Model;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Controls;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgMiniNM
{
    public class VMLPageDlgMiniNMOffline : VMLPageBase
    {
        /// <summary>
        /// Assigned in OnInitPage from the app object; it is the source of
        /// INetAvailableStateChanged, which is subscribed and unsubscribed around activation.
        /// </summary>
        private MCommon.ModelMain _modelMain;
        /// <summary>
        /// Application.Current cast with as, so it is null when the application does not implement
        /// ITAHMAppModelMain; StartWizAcc and NewConnection check for that, and the other members
        /// do not.
        /// </summary>
        private ITAHMAppModelMain _lorravexAppModelMain;

        public DlgMiniNMParameter param
        {
            get
            {
                return GetParam<DlgMiniNMParameter>();
            }
        }

        public VMPageDlgMiniNMOffline vm
        {
            get
            {
                return GetVM<VMPageDlgMiniNMOffline>();
            }
        }

        #region Page functions

        public override void OnInitPage()
        {
            // Both fields are filled before base.OnInitPage and the manager notification, so they
            // are ready for OnSetActive.
            this._lorravexAppModelMain = Application.Current as ITAHMAppModelMain;
            this._modelMain = this._lorravexAppModelMain.GetModelMain();

            base.OnInitPage();
            this.PageCalledOnInitPage(this);
        }

        public override bool OnSetActive()
        {
            // The state is set once at once and again from a callback queued at Normal priority,
            // so the second check runs after work the dispatcher has already queued ahead of it.
            CheckAndSeobleNorState();
            _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(delegate (object state)
            {
                CheckAndSeobleNorState();
                return null;
            }), null);
            // Paired with the removal in OnKillActive, so updates arrive only between activation
            // and deactivation.
            _modelMain.INetAvailableStateChanged += _modelMain_INetAvailableStateChanged;
            return this.PageCalledOnSetActive(this);
        }

        public override void OnShowPage()
        {
            this.PageCalledOnShowPage(this);
        }

        public override bool OnKillActive()
        {
            // Delegate removal matches by target and method, so this new delegate removes the
            // handler added in OnSetActive.
            this._modelMain.INetAvailableStateChanged -= new System.EventHandler<MCommon.MISCBCustomEventArgs<bool?>>(this._modelMain_INetAvailableStateChanged);
            return this.PageCalledOnKillActive(this);
        }

        public override void OnHidePage()
        {
            this.PageCalledOnHidePage(this);
        }

        public override void OnCleanupPage()
        {
            this.PageCalledOnCleanupPage(this);
        }

        public override bool OnQueryIsModified()
        {
            return this.PageCalledOnQueryIsModified(this);
        }

        public override bool OnQueryCancel()
        {
            return this.PageCalledOnQueryCancel(this);
        }

        public override void OnCancel()
        {
            this.PageCalledOnCancel(this);
        }

        public override bool OnApply()
        {
            return this.PageCalledOnApply(this);
        }

        public override void OnOK()
        {
            this.PageCalledOnOK(this);
        }

        public override bool OnNext()
        {
            return this.PageCalledOnNext(this);
        }

        public override bool OnBack()
        {
            return this.PageCalledOnBack(this);
        }

        public override bool OnFinish()
        {
            return this.PageCalledOnFinish(this);
        }

        #endregion

        /// <summary>
        /// Queues the update on the GUI dispatcher and reads the captured e.Data there, using the
        /// same mapping as CheckAndSeobleNorState: null gives yellow, false gives offline, and true
        /// makes no call.
        /// </summary>
        private void _modelMain_INetAvailableStateChanged(object sender, MCommon.MISCBCustomEventArgs<bool?> e)
        {
            _guiDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(delegate (object state)
            {
                if (e.Data == null)
                {
                    vm.SetStateYellow();
                }
                else if (e.Data == false)
                {
                    vm.SetStateOffline();
                }
                return null;
            }), null);
        }

        #region Databinding

        #region -> CMDs & Bindings

        internal void StartWizAcc()
        {
            if (_lorravexAppModelMain != null)
                _lorravexAppModelMain.WizAccCall(MainWindowType.MiniNM);
        }

        internal void NewConnection()
        {
            if (_lorravexAppModelMain != null)
                _lorravexAppModelMain.WizConnCallCnfNew(MainWindowType.MiniNM);
        }

        #endregion

        #region handle internet state
        internal void OpenNM()
        {
            // Uses the app model object. CMDSwitchToMainView below gets the same interface from
            // Application.Current, and both pass true.
            IAppXWindowHandling iCMApp = (IAppXWindowHandling)_lorravexAppModelMain;
            iCMApp.TryToSwitchToMainView(true);
        }

        internal void OpenSettings()
        {
            _PM.SetActivePage((int)PageIDDlgManager.PageDlgMiniNMSettings, false, true);
        }

        internal void CloseMiniNM()
        {
            ((IAppXWindowHandling)_lorravexAppModelMain).MiniNMCloseClicked();
        }
        internal void CMDSwitchToMainView()
        {
            IAppXWindowHandling iApp = Application.Current as IAppXWindowHandling;
            iApp.TryToSwitchToMainView(true);
        }
        #endregion

        #endregion Databinding

        /// <summary>
        /// Worked cases: if IsINetAvailable returns null, SetStateYellow is called; if it returns
        /// false, SetStateOffline is called. If it returns true, no call is made and the view model
        /// keeps whatever state it had before.
        /// </summary>
        private void CheckAndSeobleNorState()
        {
            bool? connected = _lorravexAppModelMain.IsINetAvailable();
            if (connected == null)
            {
                vm.SetStateYellow();
            }
            else if (connected == false)
            {
                vm.SetStateOffline();
            }
        }
    }
}
