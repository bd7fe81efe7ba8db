/*
 * Connects the settings view to its VMPageOM2b_Settings by setting the DataContext, registering
 * the navigation command binding, and handing the frame and main border to the view model.
 * TopNavigation is passed over only in the Loaded handler, after PageLoaded has run the initial
 * navigation. It then gets the command and the current selection index.
 */
using System.Windows;
using System.Windows.Controls;


using ObmeRia.MView.BaseClasses;
using ObmeRia.View.Controls;

namespace BELVOLIA.Pages.PageOM2b_Settings
{
    /// <summary>
    /// Interaktionslogik für VPageOM2b_Settings.xaml
    /// </summary>
    public partial class VPageOM2b_Settings
    {
        #region ctor

        public VPageOM2b_Settings( VMPageBase vmBase )
        {
            _vm = vmBase as VMPageOM2b_Settings;

            InitializeComponent();
            if( _vm != null )
            {
                rootElement.DataContext = _vm;

                CommandBindings.Add( _vm.BindingCMDNavigTakeAction );

                _vm.frameCardCenter = FrameCardCenter; // Referenz setzen

                Loaded += VPageOM2b_Settings_Loaded;
                _vm.MainPage = MainPage;
            }

        }

        private void VPageOM2b_Settings_Loaded( object sender, RoutedEventArgs e )
        {
            _vm.PageLoaded( sender, e );

            _vm.TopNavigation = TopNavigation;
            _vm.TopNavigation.Command = VMPageOM2b_Settings.CMDNavigTakeAction;
            // Needed because selection changes made before this point were not forwarded to the
            // control.
            _vm.TopNavigation.SelectionIndex = _vm.selectionIndex.Value; // Wert aus dem ViewModelTeil in der Oberfläche darstellen


        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }
        #endregion

        VMPageOM2b_Settings _vm;


    

    }
}
