/*
 * Holds the open or closed flags of a page's two expanders in a serializable object, and a newly
 * constructed instance starts with both expanded.
 */
using System;
using System.Windows;
using System.Windows.Controls;




namespace BELVOLIA.Pages.PageConnCnfNetw2
{
    [Serializable]
    public class VisualStateConnCnfNetw2
    {
        public VisualStateConnCnfNetw2()
        {
            // Both flags are set to true here because a bool property would otherwise start false,
            // meaning collapsed.
            ExpanderMyConnectionsIsExpanded = true;
            ExpanderWLANConnectionsIsExpanded = true;
        }
        //Handle or Pre-Handle Expander state BEGIN
        public bool ExpanderMyConnectionsIsExpanded
        {
            get;
            set;
        }
        public bool ExpanderWLANConnectionsIsExpanded
        {
            get;
            set;
        }
        //Handle or Pre-Handle Expander state END

    }
}
