using System;
using System.Windows;

using ObmeRia.MView.BaseClasses;

using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;

using LORRAVEX.Model;
using ObmeRia.Model;

namespace BELVOLIA.Main
{
    /// <summary>
    /// The main window as AppX handles it: MainStarter (window, view models, update wrapper, reporting) under the
    /// names AppX calls. The window lives as long as the program (closing it hides it or ends the program);
    /// EnsureWindow makes a new one only after it was closed, and shows and activates it.
    /// </summary>
    internal class LORRAVEXApp : MainStarter
    {
        private bool _windowClosed;

        public TAHMVMFactory PageManager
        {
            get { return this.VMFactory; }
        }

        public bool Initialize(LORRAVEXAppParameter parameter)
        {
            this.WatchWindow();
            return this.InitWithParameter(parameter);
        }

        public void EnsureWindow()
        {
            if (this._windowClosed)
            {
                this._windowClosed = false;
                this.BuildWindow();
                this.WatchWindow();
                this._vMain.Init();
            }
            this.ActivateWindow();
        }

        public Window GetMainWindow() { return this.GetWindow(); }

        public bool IsVisible()
        {
            Window wnd = this.GetWindow();
            return wnd != null && wnd.IsVisible;
        }

        public PageIDApp[] GetPageIDStack() { return this.GetMainPageStack(); }

        public VMLPageBase GetActivePage() { return this.GetMainActivePage(); }

        public PageIDApp? GetActivePageID() { return this.GetMainActivePageID(); }

        public bool ShowPage(int pageId, bool userActivation) { return this.SetMainActivePage(pageId, userActivation); }

        public void Activate() { this.ActivateWindow(); }

        public bool Close() { return this.CloseWindow(); }

        /// <summary>
        /// Logoff: stops the update wrapper and the usage reporting, which keep their state for the next session.
        /// </summary>
        public bool OnSessionEnding()
        {
            this.Cleanup();
            return true;
        }

        public void User4UpdateCheck() { this.StartUpdateCheck(); }

        public void User4ProcessPendingUpdate() { this.ProcessPendingUpdate(); }

        public bool FinishHSDBUpdateOnShutdown() { return this.WaitForHSDBUpdateFinished(); }

        public IHSDBUpdateSignalExternal GetHSDBUpdateSignalExternal() { return this.GetHSDBUpdateSignal(); }

        public IDorroLorReporting GetDorroLorReporting() { return this.GetReporting(); }

        public void SetINetAvailable(bool online) { this.SignalINetAvailable(online); }

        private void WatchWindow()
        {
            if (this._vMain != null)
            {
                this._vMain.Closed += (s, e) => this._windowClosed = true;
            }
        }
    }
}
