/*
 * Code-behind for the error-message page: it casts the incoming view model to
 * VMPageDlgErrorMessage, builds the XAML tree, binds it to rootElement and then loads the current
 * language resources into the page. A view model of another type becomes a null DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using ObmeRia.MView.BaseClasses;

using DlgManagerNS.Shared.MView;
using DlgManagerNS.Shared.View.Helper;

namespace DlgManagerNS.Pages.PageDlgErrorMessage
{
    /// <summary>
    /// Interaction logic for VPageDlgErrorMessage.xaml
    /// </summary>
    public partial class VPageDlgErrorMessage : Page    
    {

        public VPageDlgErrorMessage(VMPageBase vmBase)
        {
            VMPageDlgErrorMessage vm = vmBase as VMPageDlgErrorMessage;

            InitializeComponent();
            rootElement.DataContext = vm;
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
}
