using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using DlgManagerNS.Shared.MView;
using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgTemplate
{
    /// <summary>
    /// Interaction logic for VPageDlgTemplate.xaml
    /// </summary>
    public partial class VPageDlgTemplate : Page
    {

        /// <summary>
        /// constructs and initializes a new instance of the <see cref="VPageDlgTemplate"/>
        /// </summary>
        /// <param name="vmBase"></param>
        public VPageDlgTemplate(VMPageBase vmBase)
        {
            // The as cast gives null for any other view-model type, and the layout root then binds
            // to null.
            VMPageDlgTemplate vm = vmBase as VMPageDlgTemplate;

            // Must run before rootElement is used, since it assigns the named element.
            InitializeComponent();

            this.rootElement.DataContext = vm;

            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }
    }
}
