/*
 * Code-behind for the second welcome page. It binds the page to its view model and applies the
 * language resources; it has no commands and no handlers.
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
    using WizConnectionNS.Pages.PageWelcome2;

    
    public partial class VPageWelcome2 : Page
    {
        #region Constructor

        public VPageWelcome2(VMPageBase vmBase)
        {
            #region type conversion, verification

            // A wrong type gives null and an empty data context, not an exception.
            WizConnectionNS.Pages.PageWelcome2.VMPageWelcome2 vm =
                vmBase as WizConnectionNS.Pages.PageWelcome2.VMPageWelcome2;

            #endregion

            InitializeComponent();

            #region bind Context

            rootElement.DataContext = vm;

            #endregion

            // Called after InitializeComponent so the XAML-merged dictionaries are present.
            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

        }

        #endregion // constructor


        #region Event Handler


        #endregion // Event Handler

    }



}
