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
    /// The main window as AppX handles it: F (window, view models, update wrapper, reporting) under the
    /// names AppX calls. The window lives as long as the program (closing it hides it or ends the program);
    /// EnsureWindow makes a new one only after it was closed, and shows and activates it.
    /// </summary>
    internal class LORRAVEXApp : F
    {
        private bool _windowClosed;

        public TAHMVMFactory PageManager
        {
            get { return this.mt; }
        }

        public bool Initialize(LORRAVEXAppParameter parameter)
        {
            this.WatchWindow();
            return this.V(parameter);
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
            this.Y();
        }

        public Window GetMainWindow() { return this.EB(); }

        public bool IsVisible()
        {
            Window wnd = this.EB();
            return wnd != null && wnd.IsVisible;
        }

        public PageIDApp[] GetPageIDStack() { return this.AB(); }

        public VMLPageBase GetActivePage() { return this.BB(); }

        public PageIDApp? GetActivePageID() { return this.CB(); }

        public bool ShowPage(int pageId, bool userActivation) { return this.DB(pageId, userActivation); }

        public void Activate() { this.Y(); }

        public bool Close() { return this.Z(); }

        /// <summary>
        /// Logoff: stops the update wrapper and the usage reporting, which keep their state for the next session.
        /// </summary>
        public bool OnSessionEnding()
        {
            this.W();
            return true;
        }

        public void User4UpdateCheck() { this.KB(); }

        public void User4ProcessPendingUpdate() { this.JB(); }

        public bool FinishHSDBUpdateOnShutdown() { return this.LB(); }

        public IHSDBUpdateSignalExternal GetHSDBUpdateSignalExternal() { return this.NB(); }

        public IDorroLorReporting GetDorroLorReporting() { return this.OB(); }

        public void SetINetAvailable(bool online) { this.PB(online); }

        private void WatchWindow()
        {
            if (this._vMain != null)
            {
                this._vMain.Closed += (s, e) => this._windowClosed = true;
            }
        }
    }
}
