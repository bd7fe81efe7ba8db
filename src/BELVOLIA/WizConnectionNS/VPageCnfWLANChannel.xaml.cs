/*
 * Code-behind that binds the page to its view model, hands its merged dictionaries to the shared
 * language resource manager and focuses a default control once loaded; it registers no commands.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WizConnectionNS.Pages.PageCnfWLANChannel;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{
    /// <summary>
    /// Interaktionslogik für VPageCnfWLANChannel.xaml
    /// </summary>
    public partial class VPageCnfWLANChannel : Page
    {
        public VPageCnfWLANChannel(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            // With no command bindings here, a vmBase of another type just leaves DataContext
            // null.
            VMPageCnfWLANChannel vm = vmBase as VMPageCnfWLANChannel;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;

            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            this.Loaded += new RoutedEventHandler(Page_Loaded);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // at first page visit
            Keyboard.Focus(defaultFocusElement);
        }
    }
}
