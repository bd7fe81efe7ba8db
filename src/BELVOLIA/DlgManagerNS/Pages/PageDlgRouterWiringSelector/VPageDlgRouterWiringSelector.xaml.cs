using System.Windows;
using System.Windows.Controls;

using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using ObmeRia.View;

using ObmeRia.MView.DatabindingHelper;
using DlgManagerNS.Shared.MView;


namespace DlgManagerNS.Pages.PageDlgRouterWiringSelector
{
    /// <summary>
    /// Interaktionslogik für VPageDlgRouterWiringSelector.xaml
    /// </summary>
    public partial class VPageDlgRouterWiringSelector : Page
    {
        /// <summary>
        /// The view model arrives as the common base type and is cast with "as". If it is a
        /// different page's view model, vm is null and the page binds to nothing.
        /// </summary>
        public VPageDlgRouterWiringSelector(VMPageBase vmBase)
        {
            VMPageDlgRouterWiringSelector vm = vmBase as VMPageDlgRouterWiringSelector;

            // YOU MUST CALL THIS METHOD in the constructor for each new page class
            InitializeComponent();


            // rootElement exists only after InitializeComponent has run, so this assignment must
            // come after it.
            this.rootElement.DataContext = vm;


            // use custom language resources: e.g. "english.xaml"
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

        }
    }
}
