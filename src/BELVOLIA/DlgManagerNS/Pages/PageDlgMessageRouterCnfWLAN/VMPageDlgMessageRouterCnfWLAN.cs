/*
 * View model for the router WLAN message dialog page. It exposes bindable text, icon and
 * export-link visibility, plus a routed export command whose handler forwards to the page logic
 * object found through GetVML. The command binding is built in the constructor, and a view must
 * add it to its CommandBindings before the command can run there.
 */
using System.Windows;
using ObmeRia.MView.BaseClasses;
using ObmeRia.MView.DatabindingHelper;
using ObmeRia.MView.Helper;
using System.Windows.Input;

namespace DlgManagerNS.Pages.PageDlgMessageRouterCnfWLAN
{
    public class VMPageDlgMessageRouterCnfWLAN : VMPageBase
    {
        public VMLPageDlgMessageRouterCnfWLAN vml
        {
            get
            {
                return GetVML<VMLPageDlgMessageRouterCnfWLAN>();
            }
        }

        public DlgMessageRouterCnfWLANParameter param
        {
            get
            {
                return vml.GetParam<DlgMessageRouterCnfWLANParameter>();
            }
        }

        public MViewType<string> ErrorMessage
        {
            get;
            set;
        }
        public MViewType<MessageBoxImage> Icon
        {
            get;
            set;
        }
        public MViewType<Visibility> CMDLinkExportVisibility
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so one command instance is shared by every page instance, and each instance
        /// attaches its own handler through its own CommandBinding.
        /// </summary>
        public static readonly RoutedCommand CMDCnfWLANExport = new RoutedCommand("CMDCnfWLANExport", typeof(VMPageDlgMessageRouterCnfWLAN));

        public CommandBinding BindingCMDCnfWLANExport
        {
            get;
            set;
        }

        public void HandleCMDCnfWLANExport(object sender, ExecutedRoutedEventArgs e)
        {
            if (vml != null)
                vml.OnCMDCnfWLANExport();
        }

        public VMPageDlgMessageRouterCnfWLAN()
        {
            ErrorMessage = new MViewType<string>("");
            // The page starts with no icon and with the export link collapsed until something sets
            // these values.
            Icon = new MViewType<MessageBoxImage>(MessageBoxImage.None);
            CMDLinkExportVisibility = new MViewType<Visibility>(Visibility.Collapsed); 

			// Only at design time, sample text and the Hand icon fill the page so the layout can
			// be previewed.
			if (ObmeRia.MView.Helper.HelperDesignTime.IsInDesignTime == true)
			{
                Icon.Value = MessageBoxImage.Hand;
                ErrorMessage.Value = "Dies ist der Messageboxtext. Er ist mal laenger, mal kuerzer\nhat eine Zeilenumbruch\n\noder auch zwei.\n\nund auch eine lange lange lange lange lange lange lange lange lange lange lange Zeile.";
			}

            BindingCMDCnfWLANExport = new CommandBinding(CMDCnfWLANExport);
            BindingCMDCnfWLANExport.Executed += HandleCMDCnfWLANExport;
       }
    }
}
