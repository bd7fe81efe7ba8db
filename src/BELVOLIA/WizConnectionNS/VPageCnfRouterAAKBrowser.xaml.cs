/*
 * Code-behind for a wizard page that only shows its view model. The constructor casts the view
 * model, loads the XAML, sets the data context and applies the current language resources. The
 * page has no command bindings and no event handlers of its own.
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
    using WizConnectionNS.Pages.PageCnfRouterAAKBrowser;

    public partial class VPageCnfRouterAAKBrowser : Page
    {
        #region Constructor

        public VPageCnfRouterAAKBrowser(VMPageBase vmBase)
        {
            #region type conversion, verification

            // The "as" cast gives null for a view model of another type, and the page then binds
            // to null instead of throwing.
            WizConnectionNS.Pages.PageCnfRouterAAKBrowser.VMPageCnfRouterAAKBrowser vm =
                vmBase as WizConnectionNS.Pages.PageCnfRouterAAKBrowser.VMPageCnfRouterAAKBrowser;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            // Runs after InitializeComponent so the dictionaries merged from XAML already exist
            // when the language manager swaps them.
            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

        } // constructor

        #endregion // constructor


        #region Event Handler

        #endregion // Event Handler



    }


}
