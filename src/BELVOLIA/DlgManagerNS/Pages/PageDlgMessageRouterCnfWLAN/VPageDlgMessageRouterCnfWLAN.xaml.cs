/*
 * Code-behind for the dialog page: it binds the root element to the view model, loads language
 * resources into the page's merged dictionaries and registers the export command binding.
 */
using System.Windows.Controls; 
using System.Windows.Media.Animation; 
using DlgManagerNS.Shared.MView;

namespace DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN
{ 
    /// <summary>
    /// Interaction logic for VPageDlgMessageRouterCnfWLAN.xaml
    /// </summary> 

    public partial class VPageDlgMessageRouterCnfWLAN : Page	 
    { 
        public VPageDlgMessageRouterCnfWLAN(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        { 
            VMPageDlgMessageRouterCnfWLAN vmDlg = vmBase as VMPageDlgMessageRouterCnfWLAN;
	
            InitializeComponent();
            
            rootElement.DataContext = vmDlg; 
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
            // A view model of another type gives null here, so there is no data context and no
            // export binding.
            if (vmDlg != null)
            {
                this.CommandBindings.Add(vmDlg.BindingCMDCnfWLANExport);
            }
        }
    } 
} 
