/*
 * Code-behind for a WLAN card page: when the given page view model is a VMCard_MeinSpeedport_WLAN,
 * it becomes the DataContext of rootElement, and two of its command bindings are registered on the
 * page so the XAML can run those commands.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView;
using ObmeRia.View.Helper;
using Fendavel.MSystemHlp;
using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_WLAN
{
    /// <summary>
    /// Interaktionslogik für VCard_MeinAlrevel_WLAN.xaml
    /// </summary>
    public partial class VCard_MeinSpeedport_WLAN : System.Windows.Controls.Page
    {
        private VMCard_MeinSpeedport_WLAN _vm;

        /// <summary>
        /// Card_MeinAlrevel_WLAN View
        /// </summary>
        public VCard_MeinSpeedport_WLAN( VMPageBase vmBase )
        {
            // A view model of any other type gives null here, and the page then stays unbound with
            // no command bindings.
            _vm = vmBase as VMCard_MeinSpeedport_WLAN;
            InitializeComponent();

            // Databind!
            if ( _vm != null )
            {
                // from scratch
                this.rootElement.DataContext = _vm;
                // Befehlsbindung fürs Einzelbinden.
                int x = this.CommandBindings.Add( _vm.BindingCMDListSpeedport_WLANAction );
                // Load_DSL_APP
                this.CommandBindings.Add( _vm.BtnBindingCMDBtn_Load_DSL_APP );
            }
        }
    }
}
