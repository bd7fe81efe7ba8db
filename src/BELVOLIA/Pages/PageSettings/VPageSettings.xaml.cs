/*
 * Holds the settings view's code-behind. With a VMPageSettings, it sets that object as
 * rootElement's DataContext and adds each command binding it exposes, so routed commands raised in
 * the markup reach the view model's handlers. Any other view model type leaves both unset.
 */
using System.Windows;


using MCommon;
using ObmeRia.MView.BaseClasses;
using BELVOLIA.Main;

namespace BELVOLIA.Pages.PageSettings
{
    /// <summary>
    /// Interaction logic for VPageSettings.xaml
    /// </summary>
    public partial class VPageSettings
    {
        VMPageSettings _vm;

        #region public

        public VPageSettings( VMPageBase vmBase )
        {
            _vm = vmBase as VMPageSettings;

            InitializeComponent();

            if( _vm != null )
            {
                this.rootElement.DataContext = _vm;

                // Each binding must be added here for its routed command to execute; a command
                // whose binding is missing here does nothing when invoked.
                CommandBindings.Add( _vm.BindingCMDConfSELROLIAServices );
                CommandBindings.Add( _vm.BindingCMDProgramUpdateCheck );
                CommandBindings.Add( _vm.BindingCMDSearchProgram );

                CommandBindings.Add( _vm.BindingCMDNewMediencenterLogin );
                CommandBindings.Add( _vm.BindingCMDDeleteMedienCenterLogin );

                CommandBindings.Add( _vm.BindingCMDNewMeineDiensteLogin );
                CommandBindings.Add( _vm.BindingCMDDeleteMeineDiensteLogin );
                CommandBindings.Add( _vm.BindingCMDWhatIsMedienCenter );
                CommandBindings.Add( _vm.BindingCMDWhatIsMeineDienste );

                CommandBindings.Add( _vm.BindingCMDHyperLinkClicked );

                CommandBindings.Add( _vm.BindingCMDNewBandbreitenAnalyseLogin );
                CommandBindings.Add( _vm.BindingCMDDeleteBandbreitenAnalyseLogin );
            }
        }

        #endregion

        private void DeskbandCheckbox_Checked( object sender, RoutedEventArgs e )
        {
            // Uses _vm, which is set only when the constructor received a VMPageSettings.
            _vm.ShowDeskbandChanged();
        }

    }
}
