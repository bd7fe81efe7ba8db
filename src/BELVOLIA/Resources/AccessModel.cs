// Access to the localized texts by key that this page asks for. Their resource table is not in the repository:
// each text is read by its key from the program's language dictionaries; while they lack it, the key itself stands.
using BELVOLIA.Shared.MView;

namespace BELVOLIA.Resources
{
    internal static class AccessModel
    {
        internal static string GetLocalizedStringForKey(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }
    }
}
