/*
 * Wraps a notification view model in a page: it binds the view model to the root element, applies
 * language resources to the page's merged dictionaries, and registers the view model's command
 * bindings on the page.
 */
using DlgManagerNS.Pages.PageDlgNotificationSystem;
using DlgManagerNS.Shared.MView;
using ObmeRia.MView.BaseClasses;
using System.Windows.Controls;

namespace DlgManagerNS.Pages.PageDlgNotificationSystem {
    /// <summary>
    /// Interaktionslogik für VPageDlgNotificationSystem.xaml
    /// </summary>
    public partial class VPageDlgNotificationSystem : Page
    {        
        public VPageDlgNotificationSystem(VMPageBase vmBase) {
            // Callers must pass a VMPageDlgNotificationSystem, because the command bindings below
            // are read from this cast result.
            var vMUINotification = vmBase as VMPageDlgNotificationSystem;

            // Runs first because rootElement and the XAML resource dictionaries exist only after
            // it.
            InitializeComponent();
            rootElement.DataContext = vMUINotification;
            DlgManagerVMStatic.ViewModelFactory.LanguageResourceManager.ChangeResourceDict(Resources.MergedDictionaries);

            // Bindings on the page handle these routed commands when they are raised by controls
            // inside it.
            CommandBindings.Add(vMUINotification.BindingCMDClickMessage);
            CommandBindings.Add(vMUINotification.BindingCMDClickNotification);
            CommandBindings.Add(vMUINotification.BindingCMDClickNotificationLink);
            CommandBindings.Add(vMUINotification.BindingCMDCloseMessages);
            CommandBindings.Add(vMUINotification.BindingCMDCloseNotification);
            CommandBindings.Add(vMUINotification.BindingCMDOpenMessagesConfig);
            CommandBindings.Add(vMUINotification.BindingCMDDoNotShowNotificationAgain);
            CommandBindings.Add(vMUINotification.BindingCMDBlockNotification);
        }
    }
}
