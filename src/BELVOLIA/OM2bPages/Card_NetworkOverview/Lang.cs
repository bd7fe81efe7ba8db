// Typed access to the Lang texts of this card. Their .resx is not in the repository: each text is read by its
// name from the program's language dictionaries; while they lack it, the name itself stands.
using BELVOLIA.Shared.MView;

namespace BELVOLIA.OM2bPages.Card_NetworkOverview
{
    internal static class Lang
    {
        private static string Get(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }

        internal static string BUTTONREFRESH
        {
            get { return Get("BUTTONREFRESH"); }
        }

        internal static string CMDCHANGEDESC
        {
            get { return Get("CMDCHANGEDESC"); }
        }

        internal static string CMDOPENCONTEXT
        {
            get { return Get("CMDOPENCONTEXT"); }
        }

        internal static string CMDOPENCONTEXTHTTP
        {
            get { return Get("CMDOPENCONTEXTHTTP"); }
        }

        internal static string CMDOPENCONTEXTMEDIA
        {
            get { return Get("CMDOPENCONTEXTMEDIA"); }
        }

        internal static string CMDUPDATEFIRMWARE
        {
            get { return Get("CMDUPDATEFIRMWARE"); }
        }

        internal static string LINKLISTVIEW
        {
            get { return Get("LINKLISTVIEW"); }
        }

        internal static string LINKSYMBOLVIEW
        {
            get { return Get("LINKSYMBOLVIEW"); }
        }

        internal static string LISTHEADER
        {
            get { return Get("LISTHEADER"); }
        }
    }
}
