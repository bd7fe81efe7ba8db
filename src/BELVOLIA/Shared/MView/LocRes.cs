namespace BELVOLIA.Shared.MView
{
    /// <summary>
    /// Texts of the dialers' messages by resource name. Their resource table is not in the repository: each
    /// text is read by its name from the program's language dictionaries; while they lack it, the name stands.
    /// </summary>
    internal static class LocRes
    {
        internal static string LoadString(string key)
        {
            return TAHMVMStatic.ViewModelFactory.LanguageResourceManager.GetRDEntry(null, key) as string ?? key;
        }
    }
}
