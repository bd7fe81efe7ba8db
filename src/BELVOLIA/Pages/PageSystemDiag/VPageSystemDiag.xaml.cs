// File name:        VPageSystemDiag.xaml.cs
// Description:     View part for VPageSystemDiag.
//

#region Using directives

using System.Windows;
using System.Windows.Controls;
using ObmeRia.MView;
using ObmeRia;
using ObmeRia.MView.BaseClasses;

#endregion //Using directives

#region Documentation tags


#endregion //Documentation tags

namespace BELVOLIA.Pages.PageSystemDiag
{
    /// <summary>
    /// View part for VPageSystemDiag.
    /// </summary>
    public partial class VPageSystemDiag : System.Windows.Controls.Page
    {
        #region TYPES

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Creates the view and connects it to its view model.
        /// </summary>
        /// <param name="vmBase">The view model of the page.</param>
        public VPageSystemDiag(VMPageBase vmBase)
        {
            // A view model of any other type yields null here; the page then still builds its
            // layout but gets no data context and no command bindings.
            VMPageSystemDiag viewModel = vmBase as VMPageSystemDiag;
            InitializeComponent();
            if (viewModel != null)
            {
                // The data context is set on the layout element, not the page, so only the layout
                // binds to the view model.
                rootElement.DataContext = viewModel;
                // Bindings sit on the page so commands routed from anywhere inside it reach the
                // view model's handlers.
                this.CommandBindings.Add(viewModel.BindingCMDRefreshInformation);
                this.CommandBindings.Add(viewModel.BindingCMDExportInformation);
                this.CommandBindings.Add(viewModel.BindingCMDPrintInformation);
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Handles the Loaded event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion
    }
}
