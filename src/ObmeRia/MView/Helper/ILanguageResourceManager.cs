namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Reads an entry of the loaded language dictionaries by page id and key.
    /// </summary>
    public interface ILanguageResourceManager
    {
        object GetRDEntry(int? pageID, string key);
    }
}
