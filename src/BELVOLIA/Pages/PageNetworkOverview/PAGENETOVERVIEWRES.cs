// Typed access to the PAGENETOVERVIEWRES texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageNetworkOverview
{
    internal static class PAGENETOVERVIEWRES
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string NetworkOverviewListViewGroupHeaderOnline
        {
            get { return Get("NetworkOverviewListViewGroupHeaderOnline"); }
        }

        internal static string NetworkOverviewListViewGroupHeaderOtherNetwork
        {
            get { return Get("NetworkOverviewListViewGroupHeaderOtherNetwork"); }
        }

        internal static string NetworkOverviewListViewGroupHeaderUnknown
        {
            get { return Get("NetworkOverviewListViewGroupHeaderUnknown"); }
        }

        internal static string NetworkOverviewNetworkCategoryAllNetworks
        {
            get { return Get("NetworkOverviewNetworkCategoryAllNetworks"); }
        }

        internal static string NetworkOverviewTimeAddonDays
        {
            get { return Get("NetworkOverviewTimeAddonDays"); }
        }

        internal static string NetworkOverviewTimeAddonHours
        {
            get { return Get("NetworkOverviewTimeAddonHours"); }
        }
    }
}
