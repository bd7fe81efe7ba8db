/*
 * Sets rootElement's DataContext to the view model passed in, after InitializeComponent has
 * created that element. The language resource manager then updates the page's merged dictionaries.
 * The as cast gives a null DataContext for a view model of another type.
 */
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgRouterWiringImages
{
    /// <summary>
    /// Interaction logic for VPageDlgRouterWiringImages.xaml
    /// </summary>
    public partial class VPageDlgRouterWiringImages : Page
    {
        #region Constructor / Destructor
        public VPageDlgRouterWiringImages(VMPageBase vmBase)
        {
            VMPageDlgRouterWiringImages vm = vmBase as VMPageDlgRouterWiringImages;
            
            InitializeComponent();
            rootElement.DataContext = vm;
            DlgManagerNS.Shared.MView.DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

        }
        #endregion

    }
}
