/*
 * Code-behind for the dial-connection page. It binds the root element to the view model, applies
 * the language resources and registers the view model's refresh command binding. A left
 * double-click on a list item is forwarded to the view model, which dials only an offline,
 * dialable entry.
 */
using DlgManagerNS.Shared.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace DlgManagerNS.Pages.PageDlgDialConnection
{
    /// <summary>
    /// Interaktionslogik für VPageDlgDialConnection.xaml
    /// </summary>
    public partial class VPageDlgDialConnection : Page
    {
        private VMPageDlgDialConnection _vm;
        public VPageDlgDialConnection(VMPageBase vmBase)
        {
            // If vmBase is not the expected type, _vm is null, the DataContext is null and no
            // command binding is added.
            _vm = vmBase as VMPageDlgDialConnection;
            InitializeComponent();
            rootElement.DataContext = _vm;

            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            if (_vm != null)
            {
                CommandBindings.Add(_vm.BindingCMDRefreshConnections);
            }
        }

        private void ListViewItem_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if ((e.ChangedButton == MouseButton.Left) && (_vm != null))
            {
                _vm.SelectedElementDoubleClicked();
            }
        }

    }
}
