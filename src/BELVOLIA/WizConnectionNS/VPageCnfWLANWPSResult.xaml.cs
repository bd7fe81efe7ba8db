/*
 * Code-behind that binds the page to its view model and hands the page's merged dictionaries to
 * the shared language resource manager; it adds no commands or event handlers.
 */
using System.Windows;
using System.Windows.Controls;
using WizConnectionNS.Pages.PageCnfWLANWPSResult;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageCnfWLANWPSResult.xaml
    /// </summary>
    public partial class VPageCnfWLANWPSResult : Page
    {
        public VPageCnfWLANWPSResult(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageCnfWLANWPSResult vm = vmBase as VMPageCnfWLANWPSResult;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);
        }
    }
}
