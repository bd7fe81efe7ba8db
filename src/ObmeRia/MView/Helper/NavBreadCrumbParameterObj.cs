using System.Windows;
using ObmeRia.View.Helper;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// One breadcrumb of the top navigation: its text, state and the page command it runs.
    /// </summary>
    public class NavBreadCrumbParameterObj
    {
        public string PageName { get; set; }
        public bool IsEnabled { get; set; }
        public Visibility VisibilityProp { get; set; }
        public VMLPageMngCMDParameter CMDParameter { get; set; }
    }
}
