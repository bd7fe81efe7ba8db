/*
 * Code-behind for the start page. The constructor binds the page to its view model and applies the
 * language resources. It then registers the view model's single analysis command so the page's
 * start action reaches the view model.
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
    using WizConnectionNS.Pages.PageWelcome;

    public partial class VPageWelcome : Page
    {
        #region Constructor

        public VPageWelcome(VMPageBase vmBase)
        {
            #region type conversion, verification

            // A view model of another type leaves vm null.
            WizConnectionNS.Pages.PageWelcome.VMPageWelcome vm =
                vmBase as WizConnectionNS.Pages.PageWelcome.VMPageWelcome;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

            #region bind Commands

            // With a null vm this line throws, so the cast must succeed.
            this.CommandBindings.Add(vm.BindingCMDPCAnalyse);
            #endregion
        }

        #endregion // constructor


        #region Event Handler


        #endregion // Event Handler

    }



}
