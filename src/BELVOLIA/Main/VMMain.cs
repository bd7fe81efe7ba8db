/*
 * Passes page queries and page commands on to the VMLMain held by the base class, which it reaches
 * by casting _vmlMain. Each method falls back to null, false or doing nothing when that cast
 * fails, so callers never see an exception from a missing or different main.
 */
using System;

using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using BELVOLIA.Shared.MView;
using BELVOLIA.Shared.View.Helper;
using ObmeRia.MView;

namespace BELVOLIA.Main
{
    public class VMMain : VMMainBase
    {
        public VMMain()
        {

        }

        /// <summary>
        /// ein array mit den page ids vom aktuellen backstack
        /// lastpagestack wird mit reingelegt;
        /// </summary>
        internal PageIDApp[] GetPageStackPageIDs()
        {
            // The as-cast yields null both when _vmlMain is unset and when it is another type.
            VMLMain main = this._vmlMain as VMLMain;
            if (main != null)
            {
                // After NavAbort this list comes from the saved snapshot, not the live stack.
                return main.GetPageStackPageIDs();
            }
            return null;
        }

        internal PageIDApp? GetActivePageID()
        {
            VMLMain main = this._vmlMain as VMLMain;
            if (main != null)
            {
                // Also null when the page manager is absent or no page is active.
                return main.GetActivePageID();
            }
            return null;
        }

        internal VMLPageBase GetActivePage()
        {
            VMLMain main = this._vmlMain as VMLMain;
            if (main != null)
            {
                return main.GetActivePage();
            }
            return null;
        }

        internal void CloseSplashScreen()
        {
            // Without a VMLMain the splash screen is never signalled.
            VMLMain main = this._vmlMain as VMLMain;
            if (main != null)
            {
                main.CloseSplashScreen();
            }
        }



        /// <summary>
        /// Returns false when no VMLMain is present, the same result as a failed page switch.
        /// </summary>
        internal bool SetActivePage(Int32 id, Boolean addPrevPage2Stack)
        {
            VMLMain main = this._vmlMain as VMLMain;
            if (main != null)
            {
                return main.SetActivePage(id, addPrevPage2Stack);
            }
            return false;
        }
    }
}
