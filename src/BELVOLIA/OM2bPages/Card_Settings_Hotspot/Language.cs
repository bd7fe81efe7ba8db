// Typed access to the Language texts. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands (some name commands).
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_Settings_Hotspot
{
    internal static class Language
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string STR_Caption_HotSpot
        {
            get { return Get("STR_Caption_HotSpot"); }
        }

        internal static string STR_DisableHotspot
        {
            get { return Get("STR_DisableHotspot"); }
        }

        internal static string STR_EnableHotspot
        {
            get { return Get("STR_EnableHotspot"); }
        }

        internal static string STR_LogOut_Failed
        {
            get { return Get("STR_LogOut_Failed"); }
        }

        internal static string STR_LogoutFromCurrentHotspot
        {
            get { return Get("STR_LogoutFromCurrentHotspot"); }
        }

        internal static string STR_Logout_After_Deleting
        {
            get { return Get("STR_Logout_After_Deleting"); }
        }

        internal static string STR_OFF
        {
            get { return Get("STR_OFF"); }
        }

        internal static string STR_ON
        {
            get { return Get("STR_ON"); }
        }
    }
}
