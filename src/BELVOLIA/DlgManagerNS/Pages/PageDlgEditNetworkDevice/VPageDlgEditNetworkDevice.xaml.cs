/*
 * Code-behind for the network-device edit page. It binds the root element to the view model and
 * applies the language resources. When the view model has the expected type, it registers that
 * view model's two command bindings; a Loaded handler is attached, but its body is empty.
 */
using DlgManagerNS.Shared.MView;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using System;
using System.Windows.Controls;

namespace DlgManagerNS.Pages.PageDlgEditNetworkDevice
{
    /// <summary>
    /// Interaktionslogik für VPageDlgEditNetworkDevice.xaml
    /// </summary>
    public partial class VPageDlgEditNetworkDevice : Page
    {
        public VPageDlgEditNetworkDevice(VMPageBase vmBase)
        {
            // A view model of another type gives a null DataContext, and the command bindings are
            // skipped.
            VMPageDlgEditNetworkDevice vm = vmBase as VMPageDlgEditNetworkDevice;
            InitializeComponent();
            rootElement.DataContext = vm;

            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            if (vm != null)
            {
                CommandBindings.Add(vm.BindingCMDResetImageToDefault);
                CommandBindings.Add(vm.BindingCMDBtn_Save_Description);
            }
            Loaded += Page_Loaded;
        }



        #region EventHandler

        private void Page_Loaded(
            object sender, 
            System.Windows.RoutedEventArgs e
            )
        {
        }

        #endregion EventHandler
    }
}
