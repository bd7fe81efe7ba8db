/*
 * Binds the connection statistics page to its view model and applies the current language
 * resources to the page's merged dictionaries.
 */
using System.Windows.Controls;

using ObmeRia.MView.BaseClasses;

namespace DlgManagerNS.Pages.PageDlgConnectionStatistics
{
    public partial class VPageDlgConnectionStatistics : Page
    {
        #region Private Members
        VMPageDlgConnectionStatistics _vm;
        #endregion

        #region Constructor / Destructor
        public VPageDlgConnectionStatistics(VMPageBase vmBase)
        {
            // The as cast leaves _vm null for a view model of another type, which then becomes the
            // DataContext.
            _vm = vmBase as VMPageDlgConnectionStatistics;
         
            InitializeComponent();
            rootElement.DataContext = _vm;
            DlgManagerNS.Shared.MView.DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

        }
        #endregion

    }
}
