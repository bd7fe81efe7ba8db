/*
 * Builds the view; when given a VMPageHelpErrorDiag, it sets that object as rootElement's
 * DataContext and registers its remote-control command binding, while any other view model leaves
 * the page unbound.
 */
using System.Windows;

using ObmeRia.MView.BaseClasses;

namespace BELVOLIA.Pages.PageHelpErrorDiag
{
    /// <summary>
    /// Interaktionslogik für VPageHelpErrorDiag.xaml
    /// </summary>
    public partial class VPageHelpErrorDiag
    {
        #region ctor

        public VPageHelpErrorDiag( VMPageBase vmBase )
        {
            VMPageHelpErrorDiag vmPageHelpErrorDiag = vmBase as VMPageHelpErrorDiag;

            InitializeComponent();

            if( vmPageHelpErrorDiag != null )
            {
                this.rootElement.DataContext = vmPageHelpErrorDiag;
                CommandBindings.Add( vmPageHelpErrorDiag.BindingCMDStartRemoteControl );

            }
        }

        #endregion



    }

}
