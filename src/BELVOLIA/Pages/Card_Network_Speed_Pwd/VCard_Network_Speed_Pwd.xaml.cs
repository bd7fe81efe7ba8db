/*
 * Code-behind for the router password page. It binds the page to its view model, registers the
 * view model's save, show-password and close commands, and hands the password box, user name box
 * and user checkbox to the view model so it can read and change them directly.
 */
using System.Windows;
using System.Windows.Controls;

namespace BELVOLIA.Pages.Card_Network_Speed_Pwd
{
    /// <summary>
    /// Interaktionslogik für VCard_Network_Speed_Pwd.xaml
    /// </summary>
    public partial class VCard_Network_Speed_Pwd : Page
    {

        private VMCard_Network_Speed_Pwd _vm;

        public VCard_Network_Speed_Pwd(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // A view model of another type yields null, which leaves the page without data context
            // or command bindings; the size handlers then do nothing.
            _vm = vmBase as VMCard_Network_Speed_Pwd;

            InitializeComponent();

            if (_vm != null)
            {
                this.rootElement.DataContext = _vm;
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_Save_SPEEDPORT_PWD);
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_Show_Pw_Field);
                this.CommandBindings.Add(_vm.BtnBindingCMDBtn_Close_SPEEDPORT_PWD_Field);

                _vm.UIElementPasswordbox = RouterPasswordbox;
                _vm.UIElementUsernamebox = Router_Username;
                _vm.UIElementUserCheckbox = Router_Username_Checkbox;
            }
        }

        /// <summary>
        /// Both size handlers switch to the short layout, hiding the long grid and showing the
        /// short panel whatever the new size is.
        /// </summary>
        private void GridLong_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_vm == null)
            {
                return;
            }
            _vm.GridPWDLong.Value = Visibility.Collapsed;
            _vm.StackPanelPWDShort.Value = Visibility.Visible;
        }

        private void StackPanelShort_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_vm == null)
            {
                return;
            }
            _vm.GridPWDLong.Value = Visibility.Collapsed;
            _vm.StackPanelPWDShort.Value = Visibility.Visible;
        }

        private void UserName_CheckBox_Clicked(object sender, RoutedEventArgs e)
        {
            _vm.UserName_CheckBox_Clicked();
        }
    }
}
