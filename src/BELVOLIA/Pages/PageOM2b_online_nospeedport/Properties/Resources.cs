// Typed access to the Resources texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageOM2b_online_nospeedport.Properties
{
    internal static class Resources
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string CMDBt_HotSpotLogout
        {
            get { return Get("CMDBt_HotSpotLogout"); }
        }

        internal static string CMDBtn_TESTApolloForce
        {
            get { return Get("CMDBtn_TESTApolloForce"); }
        }

        internal static string CMDBtn_WlanConnect
        {
            get { return Get("CMDBtn_WlanConnect"); }
        }

        internal static string Online_Manager
        {
            get { return Get("Online_Manager"); }
        }

        internal static string Use_Access_centrally
        {
            get { return Get("Use_Access_centrally"); }
        }

        internal static string WLAN_CONNECT_TEXT_LAN
        {
            get { return Get("WLAN_CONNECT_TEXT_LAN"); }
        }

        internal static string WLAN_CONNECT_TEXT_WLAN
        {
            get { return Get("WLAN_CONNECT_TEXT_WLAN"); }
        }

        internal static string locked_by_admin
        {
            get { return Get("locked_by_admin"); }
        }

        internal static string va_no_speedport
        {
            get { return Get("va_no_speedport"); }
        }
    }
}
