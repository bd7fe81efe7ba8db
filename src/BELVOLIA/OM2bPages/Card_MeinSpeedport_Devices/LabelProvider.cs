// Typed access to the LabelProvider texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_MeinSpeedport_Devices
{
    internal static class LabelProvider
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string HomeScreen_Router_ConnectionState__Id_1
        {
            get { return Get("HomeScreen_Router_ConnectionState__Id_1"); }
        }

        internal static string HomeScreen__Label_MySpeedport
        {
            get { return Get("HomeScreen__Label_MySpeedport"); }
        }

        internal static string OM__Info_detailed__Active
        {
            get { return Get("OM__Info_detailed__Active"); }
        }

        internal static string OM__Info_detailed__DHCP
        {
            get { return Get("OM__Info_detailed__DHCP"); }
        }

        internal static string OM__Info_detailed__Static
        {
            get { return Get("OM__Info_detailed__Static"); }
        }

        internal static string OM__Info_detailed__Unavailable
        {
            get { return Get("OM__Info_detailed__Unavailable"); }
        }

        internal static string OM__Info_detailed__Unknown_Assignment
        {
            get { return Get("OM__Info_detailed__Unknown_Assignment"); }
        }
    }
}
