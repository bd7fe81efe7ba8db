// Typed access to the TextLORRAVEX texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageShares
{
    internal static class TextLORRAVEX
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string cctNetworkSharesLogInMediencenter
        {
            get { return Get("cctNetworkSharesLogInMediencenter"); }
        }

        internal static string cctNetworkSharesMountSelectedPrinter
        {
            get { return Get("cctNetworkSharesMountSelectedPrinter"); }
        }

        internal static string cctNetworkSharesMountSelectedShare
        {
            get { return Get("cctNetworkSharesMountSelectedShare"); }
        }

        internal static string cctNetworkSharesMountSelectedShare_ToolTip
        {
            get { return Get("cctNetworkSharesMountSelectedShare_ToolTip"); }
        }

        internal static string cctNetworkSharesUmountSelectedShare
        {
            get { return Get("cctNetworkSharesUmountSelectedShare"); }
        }

        internal static string cctOwnPCShareChangeRightsForSelectedShare
        {
            get { return Get("cctOwnPCShareChangeRightsForSelectedShare"); }
        }

        internal static string cctOwnPCShareChangeRightsForSelectedShare_ToolTip
        {
            get { return Get("cctOwnPCShareChangeRightsForSelectedShare_ToolTip"); }
        }

        internal static string cctOwnPCShareCreateNewShare
        {
            get { return Get("cctOwnPCShareCreateNewShare"); }
        }

        internal static string cctOwnPCShareCreateNewShare_ToolTip
        {
            get { return Get("cctOwnPCShareCreateNewShare_ToolTip"); }
        }

        internal static string cctOwnPCShareDeleteSelected
        {
            get { return Get("cctOwnPCShareDeleteSelected"); }
        }

        internal static string cctOwnPCShareDeleteSelected_ToolTip
        {
            get { return Get("cctOwnPCShareDeleteSelected_ToolTip"); }
        }

        internal static string cctOwnPCShareOpenSelectedShare
        {
            get { return Get("cctOwnPCShareOpenSelectedShare"); }
        }

        internal static string cctOwnPCShareOpenSelectedShare_ToolTip
        {
            get { return Get("cctOwnPCShareOpenSelectedShare_ToolTip"); }
        }

        internal static string cctOwnPCShareSetSelectedPrinterToDefault
        {
            get { return Get("cctOwnPCShareSetSelectedPrinterToDefault"); }
        }

        internal static string cmd_change_view_2Detail
        {
            get { return Get("cmd_change_view_2Detail"); }
        }

        internal static string cmd_change_view_2Kachel
        {
            get { return Get("cmd_change_view_2Kachel"); }
        }

        internal static string strPageShares_OpenNetworkShareMessageBoxText
        {
            get { return Get("strPageShares_OpenNetworkShareMessageBoxText"); }
        }

        internal static string strPageShares_OpenNetworkShareMessageBoxTitle
        {
            get { return Get("strPageShares_OpenNetworkShareMessageBoxTitle"); }
        }

        internal static string web_dlgbox_text_set_printer_to_default_1
        {
            get { return Get("web_dlgbox_text_set_printer_to_default_1"); }
        }
    }
}
