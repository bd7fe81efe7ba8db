/*
 * Code-behind for a wizard page that configures a WLAN profile. The constructor keeps the view
 * model, binds the page to it, applies the language resources and adds one command binding. Once
 * the page is loaded, keyboard focus goes to the default element only if no password is stored
 * yet.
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
    using WizConnectionNS.Pages.PageCnfWLANProfileHS;

    
    public partial class VPageCnfWLANProfileHS : Page
    {
        #region Constructor
        /// <summary>
        /// Held in a field so the Loaded handler can read the password state.
        /// </summary>
        WizConnectionNS.Pages.PageCnfWLANProfileHS.VMPageCnfWLANProfileHS vm;
        public VPageCnfWLANProfileHS(VMPageBase vmBase)
        {
            #region type conversion, verification

            this.vm = vmBase as WizConnectionNS.Pages.PageCnfWLANProfileHS.VMPageCnfWLANProfileHS;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = this.vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            #region bind Commands

            

            // With a view model of another type, the page is built without this command.
            if (vm != null)
            {
                this.CommandBindings.Add(vm.BindingCMDDeviceProperties);
            }

          

            #endregion

            this.Loaded += Page_Loaded;

            
        }

        /// <summary>
        /// Focus is set on Loaded, not in the constructor, because WPF gives keyboard focus only to
        /// elements already in the visual tree.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both null checks skip focusing when there is no view model or no password box data.
            if (vm != null && vm.PasswordBoxDB != null)
            {
                // When a password exists, focus is left alone.
                if ((vm.PasswordBoxDB.PasswordExists.Value == false))
                {
                    Keyboard.Focus(this.defaultFocusElement);
                }
            }
        }

        #endregion // constructor



        #region Event Handler

        #endregion // Event Handler

    }




}
