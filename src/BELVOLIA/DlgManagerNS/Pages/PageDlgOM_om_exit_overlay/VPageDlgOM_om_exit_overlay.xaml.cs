namespace DlgManagerNS.Pages.PageDlgOM_om_exit_overlay
{
    using DlgManagerNS.Shared.MView;
    using ObmeRia.MView.BaseClasses;
    using ObmeRia.MView.Helper;
    using System.Windows;
    using System.Windows.Controls;

    public partial class VPageDlgOM_om_exit_overlay : System.Windows.Controls.Page
    {
        public VPageDlgOM_om_exit_overlay(VMPageBase vmBase)
        {
            VMPageDlgOM_om_exit_overlay _viewModel = vmBase as VMPageDlgOM_om_exit_overlay;
            // Must run before rootElement is touched, because the named element exists only after
            // InitializeComponent.
            this.InitializeComponent();
            // With a view model of another type the DataContext stays unset, but the language
            // resources below are still applied.
            if(_viewModel != null)
            {
                //so wird dann die View mit dem ViewModel verknüpft
                rootElement.DataContext = _viewModel;
            }
            //so wird die ResourceDictionary der View mit der Übersetzung eingestellt
            Shared.MView.DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
}
