/*
 * Code-behind for a wizard configuration page. The constructor keeps the cast view model in a
 * field, binds the page to it, applies the language resources and registers one command binding.
 * The two input handlers pass the username box's valid or invalid state to that same view model.
 */
namespace WizConnectionNS
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using ObmeRia;
    using ObmeRia.MView;
    using ObmeRia.View;
    using ObmeRia.View.Controls;
    using ObmeRia.MView.BaseClasses;

    using WizConnectionNS.Shared.MView;
    using WizConnectionNS.Pages.PageCnfTalvoZoHS;

    
    public partial class VPageCnfTalvoZoHS : Page
    {
        #region Constructor
        /// <summary>
        /// Kept in a field so the input handlers can reach the view model after construction.
        /// </summary>
        WizConnectionNS.Pages.PageCnfTalvoZoHS.VMPageCnfTalvoZoHS vm;
        public VPageCnfTalvoZoHS(VMPageBase vmBase)
        {
            #region type conversion, verification

            // Stays null when vmBase is some other page's view model.
            this.vm = vmBase as WizConnectionNS.Pages.PageCnfTalvoZoHS.VMPageCnfTalvoZoHS;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = this.vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            #region bind Commands

            

            // Guards the binding so a wrong view model type gives a page without the command
            // instead of an exception.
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

        


       

        /// <summary>
        /// Uses vm without a null check, so the constructor's cast must have succeeded before this
        /// runs.
        /// </summary>
        private void usernameBox_WrongInput()
        {
            vm.WrongTextInputEventHandler();
        }

        /// <summary>
        /// Same precondition as the wrong-input handler: vm must be set.
        /// </summary>
        private void usernameBox_MatchingInput()
        {
            vm.MatchingTextInputEventHandler();
        }

        #endregion // Event Handler
        
    }




}
