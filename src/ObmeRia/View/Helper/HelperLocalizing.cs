using ObmeRia.ResManager;

namespace ObmeRia.View.Helper
{
    /// <summary>
    /// The texts of GlobalResourceManager by their key.
    /// </summary>
    public static class HelperLocalizing
    {
        public static string GetString(GlobalResourceManager.CR key)
        {
            return GlobalResourceManager.GetStringDefaultCulture(key.ToString());
        }
    }
}
