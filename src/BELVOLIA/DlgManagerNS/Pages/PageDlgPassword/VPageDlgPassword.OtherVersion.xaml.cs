using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DlgManagerNS.Shared.MView;
using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgPassword
{
    /// <summary>
    /// Interaction logic for VPageDlgPassword.xaml
    /// </summary>
    public partial class VPageDlgPassword : Page
    {

        /// <summary>
        /// constructs and initializes a new instance of the <see cref="VPageDlgPassword"/>
        /// </summary>
        /// <param name="vmBase"></param>
        public VPageDlgPassword(VMPageBase vmBase)
        {
            // The as cast gives null for any other view-model type, and the root then binds to
            // null.
            VMPageDlgPassword vm = vmBase as VMPageDlgPassword;

            InitializeComponent();
                       
            this.rootElement.DataContext = vm;
            // Clearing first drops any dictionaries merged from XAML, so only what
            // ChangeResourceDict adds remains.
            this.Resources.MergedDictionaries.Clear();
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
        }

    }
}
