/*
 * Code-behind for the manual WLAN profile page. The view model is cast and kept in a field, bound
 * as the data context and given one command binding. Three input handlers, for a matching SSID, a
 * changed encryption choice and typed plain-text password input, all call the same view model
 * check. Each field change therefore makes the view model evaluate the whole form again.
 */
namespace WizConnectionNS
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using ObmeRia;
    using ObmeRia.MView;
    using ObmeRia.View;
    using ObmeRia.View.Controls;
    using ObmeRia.MView.BaseClasses;

    using WizConnectionNS.Shared.MView;
    using WizConnectionNS.Pages.PageCnfWLANProfileManual;

    


    public partial class VPageCnfWLANProfileManual : Page
    {
        #region Constructor
        /// <summary>
        /// Shared by the constructor and the input handlers.
        /// </summary>
        WizConnectionNS.Pages.PageCnfWLANProfileManual.VMPageCnfWLANProfileManual vm;
        
        public VPageCnfWLANProfileManual(VMPageBase vmBase)
        {
            #region type conversion, verification

            this.vm = vmBase as WizConnectionNS.Pages.PageCnfWLANProfileManual.VMPageCnfWLANProfileManual;

            #endregion



            InitializeComponent();



            #region bind Context

            rootElement.DataContext = this.vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            #region bind Commands



            // The command is added only when the cast succeeded.
            if (vm != null)
            {
                this.CommandBindings.Add(vm.BindingCMDDeviceProperties);
            }
            #endregion

            this.Loaded += Page_Loaded;
        }







        


   


        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        #endregion // constructor



        #region Event Handler
        

        private void HyperLinkClicked(string tag)
        {
        }
        

        private void SSID_box_WrongInput()
        {
           
        }

        /// <summary>
        /// Calls vm without a null check, like the next two handlers, so a successful cast is
        /// required.
        /// </summary>
        private void SSID_box_MatchingInput()
        {
            vm.MatchingInput();
        }



        /// <summary>
        /// A new encryption choice goes through the same check as the SSID, since the check covers
        /// the whole form.
        /// </summary>
        private void Encryption_Combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            vm.MatchingInput();
        }

        

        /// <summary>
        /// Runs for each piece of typed text, so the check repeats on every keystroke that produces
        /// text.
        /// </summary>
        private void PasswordBoxPlainText_TextInput(object sender, TextCompositionEventArgs e)
        {
            vm.MatchingInput();
        }

        

        #endregion // Event Handler
    }
}
