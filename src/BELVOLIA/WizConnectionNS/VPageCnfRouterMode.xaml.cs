/*
 * Code-behind for a wizard page with two choices. The page binds its root element to its view
 * model and applies the language resources. It then registers the view model's two command
 * bindings, so commands raised inside the page reach the view model.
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
    using WizConnectionNS.Pages.PageCnfRouterMode;
    

    public partial class VPageCnfRouterMode : Page
    {
        #region Constructor

        public VPageCnfRouterMode(VMPageBase vmBase)
        {
            #region type conversion, verification

            // A failed cast leaves vm null; the data context then becomes null.
            WizConnectionNS.Pages.PageCnfRouterMode.VMPageCnfRouterMode vm =
                vmBase as WizConnectionNS.Pages.PageCnfRouterMode.VMPageCnfRouterMode;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            // Requires vmBase to be this page's view model type, since the command bindings are
            // read without a null check.
            this.CommandBindings.Add(vm.BindingCMDCnfModeManual);
            this.CommandBindings.Add(vm.BindingCMDCnfRouterWLAN);
        }

        #endregion // constructor

        #region Event Handler

        #endregion // Event Handler
    }




}
