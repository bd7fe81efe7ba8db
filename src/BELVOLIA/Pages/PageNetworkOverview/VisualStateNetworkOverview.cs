/*
 * Serializable view state for the network overview page, recording whether the list view is
 * active.
 */
#region Using Directives

using System;

using BELVOLIA.Shared.Model;

#endregion

namespace BELVOLIA.Pages.PageNetworkOverview
{
    [Serializable()]
    public class VisualStateNetworkOverview : IVisualStateNetworkOverview
    {
        public VisualStateNetworkOverview()
        {
            // New instances start in list view.
            IsListViewActive = true;
        }

        #region IVisualStateNetworkOverview Members

        public bool IsListViewActive { get; set; }

        #endregion
    }
}
