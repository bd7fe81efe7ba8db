/*
 * Code-behind for the page where the user picks a connection type by hand. After binding the page
 * to its view model and applying the language resources, it registers five command bindings, one
 * per connection type. Commands raised inside the page are then handled by the view model.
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
    using WizConnectionNS.Pages.PageConnNewManual;
    

    public partial class VPageConnNewManual : Page
    {
        #region Constructor

        public VPageConnNewManual(VMPageBase vmBase)
        {
            #region type conversion, verification

            // A failed cast leaves vm null.
            WizConnectionNS.Pages.PageConnNewManual.VMPageConnNewManual vm =
                vmBase as WizConnectionNS.Pages.PageConnNewManual.VMPageConnNewManual;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            // The view model must be of this page's type, because these five bindings are read
            // without a null check.
            this.CommandBindings.Add(vm.BindingCMDConnTypeWLAN);
            this.CommandBindings.Add(vm.BindingCMDConnTypeTalvoZoHS);
            this.CommandBindings.Add(vm.BindingCMDConnTypeISDNModem);
            this.CommandBindings.Add(vm.BindingCMDConnTypeLANDSLPPPoE);
            this.CommandBindings.Add(vm.BindingCMDConnTypeLANDSLRouter);
        }

        #endregion // constructor

        #region Event Handler

        #endregion // Event Handler
    }




}
