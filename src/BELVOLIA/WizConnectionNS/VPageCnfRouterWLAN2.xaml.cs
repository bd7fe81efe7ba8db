/*
 * Code-behind that binds the page to its view model, registers SSID, key and import commands, and
 * keeps the view model in a field so its input event handlers can forward to it; two of these
 * handlers call the same view-model method.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WizConnectionNS.Pages.PageCnfRouterWLAN2;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    public partial class VPageCnfRouterWLAN2 : Page
    {
        /// <summary>
        /// Kept as a field, not a local, because the event handlers below need it after the
        /// constructor returns.
        /// </summary>
        VMPageCnfRouterWLAN2 vm = null;

        public VPageCnfRouterWLAN2(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            vm = vmBase as VMPageCnfRouterWLAN2;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Command Bindings
            this.CommandBindings.Add(vm.BindingCMDGenerateSsid);
            this.CommandBindings.Add(vm.BindingCMDGenerateKey);
            this.CommandBindings.Add(vm.BindingCMDCnfWLANImport);

            // Page events
            this.Loaded += new RoutedEventHandler(Page_Loaded);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region Event Handler
        private void HyperLinkClicked(string tag)
        {
        }

        private void SSIDBox_WrongTextInputEventHandler()
        { }

        private void SSIDBox_MatchingInputEventHandler()
        {
            vm.SSIDBox_MatchingTextInputEventHandler();
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        /// <summary>
        /// Calls the same view-model handler as SSIDBox_MatchingInputEventHandler for every text
        /// input into this box.
        /// </summary>
        private void PasswordBoxPlainText_TextInput(object sender, TextCompositionEventArgs e)
        {
            vm.SSIDBox_MatchingTextInputEventHandler();
        } 
        #endregion
    }
}
