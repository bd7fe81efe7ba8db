/*
 * Code-behind of the offline page. It sets the VMPageDlgMiniNMOffline passed in as DataContext of
 * rootElement, applies the language resources, and adds that view model's six command bindings so
 * routed commands from the page's controls reach their handlers.
 */
#define DEBUG_OUT
#define EXCESSIVE_DEBUG_OUT
#define DEBUG_OUT_PROPS
#define DEBUG_OUT_LANGMGR
#define ENABLE_DEBUG_WATCHDOG
#define DEBUG_LOG2FILE
#define LAYOUT_BUILD
using System.Windows.Controls;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using static DlgManagerNS.Shared.MView.DlgManagerVMStatic;
using ObmeRia;

namespace DlgManagerNS.Pages.PageDlgMiniNM
{
    /// <summary>
    /// Interaction logic for VPageDlgMiniNMOffline.xaml
    /// </summary>
    public partial class VPageDlgMiniNMOffline : Page
    {
        public VPageDlgMiniNMOffline(VMPageBase vmBase)
        {
            // vmBase must be a VMPageDlgMiniNMOffline; otherwise the as-cast yields null and
            // reading its bindings below throws.
            VMPageDlgMiniNMOffline vmPage = vmBase as VMPageDlgMiniNMOffline;
            InitializeComponent();
            rootElement.DataContext = vmPage;

            #region language ...
            //Language Resource Dict.
            ViewModelFactory.LanguageResourceManager.ChangeResourceDict(this.Resources.MergedDictionaries);
            #endregion language ...

            //add commands
            CommandBindings.Add(vmPage.BindingCMDNewConnection);
            CommandBindings.Add(vmPage.BindingCMDStartWizAcc);
            CommandBindings.Add(vmPage.BindingCMDOpenNM);
            CommandBindings.Add(vmPage.BindingCMDOpenSettings);
            CommandBindings.Add(vmPage.BindingCMDCloseMiniNM);
            CommandBindings.Add(vmPage.BindingCMDSwitchToMainView);
        }


    }

}
