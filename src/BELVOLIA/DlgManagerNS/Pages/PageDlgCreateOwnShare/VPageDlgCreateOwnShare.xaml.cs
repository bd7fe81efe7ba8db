/*
 * Builds the page view: binds the root element to the page view model and registers its three
 * command bindings on the page to handle commands raised inside it.
 */
using ObmeRia.MView.BaseClasses;
using System.Windows;
using System.Windows.Controls;
using DlgManagerNS.Shared.MView;

namespace DlgManagerNS.Pages.PageDlgCreateOwnShare
{
    /// <summary>
    /// Interaktionslogik für VPageDlgCreateOwnShare.xaml
    /// </summary>
    public partial class VPageDlgCreateOwnShare : Page
    {
        public VPageDlgCreateOwnShare(VMPageBase vmBase)
        {
            VMPageDlgCreateOwnShare vm = vmBase as VMPageDlgCreateOwnShare;
            // InitializeComponent must run first because it creates rootElement; if the cast
            // fails, DataContext is null and no bindings are added.
            this.InitializeComponent();
            rootElement.DataContext = vm;
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
            if (vm != null )
            {
                this.CommandBindings.Add(vm.VMShareDevice.BindingCMDShareDevice);
                this.CommandBindings.Add(vm.VMSharePath.BindingCMDOpenFileDialog);
                this.CommandBindings.Add(vm.VMSharePath.BindingCMDSharePath);
            }
        }
    }
}
