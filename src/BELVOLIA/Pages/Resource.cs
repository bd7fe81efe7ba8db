// Typed access to the Resource texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages
{
    internal static class Resource
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string L_DEVICE_CONNECTION_HELP_WLAN_1
        {
            get { return Get("L_DEVICE_CONNECTION_HELP_WLAN_1"); }
        }

        internal static string L_ONLINE_INTERFACE_CARD_WLAN
        {
            get { return Get("L_ONLINE_INTERFACE_CARD_WLAN"); }
        }

        internal static string MAIN_PAGE_TITLE
        {
            get { return Get("MAIN_PAGE_TITLE"); }
        }

        internal static string RouterConfigNoRouterConfigAnswer
        {
            get { return Get("RouterConfigNoRouterConfigAnswer"); }
        }
    }
}
