using System;
using System.Collections.Generic;

using ObmeRia.MView;

namespace BELVOLIA.Pages.PageShares
{
    /// <summary>
    /// Expander states, view selectors (0 tiles, 1 details) and expanded share groups of the shares page;
    /// serializable so the user configuration can save and restore them.
    /// </summary>
    [Serializable]
    public class VisualStateShares
    {
        public VisualStateShares()
        {
            ExpanderOwnSharesIsExpanded = true;
            ExpanderNetworkSharesIsExpanded = true;
        }

        public bool ExpanderOwnSharesIsExpanded { get; set; }

        public bool ExpanderNetworkSharesIsExpanded { get; set; }

        public uint ViewSelectorNetworkShares { get; set; }

        public uint ViewSelectorOwnShares { get; set; }

        public List<VMDNetworkShareCategory> VMDNetworkShareCategorys { get; set; }
    }
}
