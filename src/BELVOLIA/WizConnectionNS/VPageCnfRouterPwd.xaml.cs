/*
 * Code-behind that binds the page to its view model and hands its merged dictionaries to the
 * shared language resource manager; it registers no commands.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WizConnectionNS.Pages.PageCnfRouterPwd;
using WizConnectionNS.Shared.MView;

namespace WizConnectionNS
{ 
    public partial class VPageCnfRouterPwd : Page
    {
        public VPageCnfRouterPwd(ObmeRia.MView.BaseClasses.VMPageBase vmBase)
        {
            VMPageCnfRouterPwd vm = vmBase as VMPageCnfRouterPwd;

            this.InitializeComponent();
            this.rootElement.DataContext = vm;
            
            WizConnectionVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus in PwdBox so the password can be typed at once.
            Keyboard.Focus(PwdBox);
        }

    }
}
