// Typed access to the TextResourcesString texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Pages.PageConnCnfNetw2
{
    internal static class TextResourcesString
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string Connect
        {
            get { return Get("Connect"); }
        }

        internal static string ConnectSelectedConnDesc
        {
            get { return Get("ConnectSelectedConnDesc"); }
        }

        internal static string ConnectionCategory
        {
            get { return Get("ConnectionCategory"); }
        }

        internal static string ConnectionSelectWlan
        {
            get { return Get("ConnectionSelectWlan"); }
        }

        internal static string CreateConnection
        {
            get { return Get("CreateConnection"); }
        }

        internal static string CreateNewConnectionDesc
        {
            get { return Get("CreateNewConnectionDesc"); }
        }

        internal static string Delete
        {
            get { return Get("Delete"); }
        }

        internal static string DeleteSelectedConn
        {
            get { return Get("DeleteSelectedConn"); }
        }

        internal static string Disconnect
        {
            get { return Get("Disconnect"); }
        }

        internal static string DisconnectSelectedConn
        {
            get { return Get("DisconnectSelectedConn"); }
        }

        internal static string DisconnectSelectedWLAN
        {
            get { return Get("DisconnectSelectedWLAN"); }
        }

        internal static string EditEntry
        {
            get { return Get("EditEntry"); }
        }

        internal static string OpnSelectedConnCnf
        {
            get { return Get("OpnSelectedConnCnf"); }
        }

        internal static string Refresh
        {
            get { return Get("Refresh"); }
        }

        internal static string RefreshWLANNetworks
        {
            get { return Get("RefreshWLANNetworks"); }
        }

        internal static string WLANCannotConnect
        {
            get { return Get("WLANCannotConnect"); }
        }

        internal static string WLANStartWPSConfig4SelectedWLAN
        {
            get { return Get("WLANStartWPSConfig4SelectedWLAN"); }
        }
    }
}
