using System.Windows;
using System.Windows.Controls;

using ObmeRia.View.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.Helper;
using ObmeRia.View.Helper;
using ObmeRia.View;

using ObmeRia.MView.DatabindingHelper;
using DlgManagerNS.Shared.MView;


namespace DlgManagerNS.Pages.PageDlgSolveOwnSharesProblems
{
    /// <summary>
    /// Interaktionslogik für V_PageDlgSolveOwnSharesProblems.xaml
    /// </summary>
    public partial class VPageDlgSolveOwnSharesProblems : Page
    {
        /// <summary>
        /// The view model arrives as the common base type and is cast with "as". If it is a
        /// different page's view model, vm is null and the page binds to nothing instead of
        /// throwing.
        /// </summary>
        public VPageDlgSolveOwnSharesProblems(VMPageBase vmBase)
        {
            VMPageDlgSolveOwnSharesProblems vm = vmBase as VMPageDlgSolveOwnSharesProblems;

            // YOU MUST CALL THIS METHOD in the constructor for each new page class
            InitializeComponent();


            // rootElement exists only after InitializeComponent has run, so this assignment must
            // come after it. All bindings of the layout page resolve against this view model.
            this.rootElement.DataContext = vm;

            // use custom language resources: e.g. "english.xaml"
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);

        }
    }
}
