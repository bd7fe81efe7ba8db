// Typed access to the L texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices
{
    internal static class L
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string PAGEHEADLINE_CARD_DEVICES
        {
            get { return Get("PAGEHEADLINE_CARD_DEVICES"); }
        }

        internal static string PAGETEXT_ROUTER_FIRMWARE_VERSION
        {
            get { return Get("PAGETEXT_ROUTER_FIRMWARE_VERSION"); }
        }

        internal static string PAGETEXT_ROUTER_LAST_SEEN
        {
            get { return Get("PAGETEXT_ROUTER_LAST_SEEN"); }
        }

        internal static string PAGETEXT_ROUTER_MODE
        {
            get { return Get("PAGETEXT_ROUTER_MODE"); }
        }

        internal static string PAGETEXT_ROUTER_NET_ADDRESS
        {
            get { return Get("PAGETEXT_ROUTER_NET_ADDRESS"); }
        }

        internal static string PAGETEXT_ROUTER_PHY_ADDRESS
        {
            get { return Get("PAGETEXT_ROUTER_PHY_ADDRESS"); }
        }

        internal static string PAGETEXT_ROUTER_TYPE
        {
            get { return Get("PAGETEXT_ROUTER_TYPE"); }
        }

        internal static string PAGETITEL_DEVICES
        {
            get { return Get("PAGETITEL_DEVICES"); }
        }
    }
}
