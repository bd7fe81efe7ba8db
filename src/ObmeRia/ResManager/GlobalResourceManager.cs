using System.Globalization;
using System.Windows;

namespace ObmeRia.ResManager
{
    /// <summary>
    /// Program-wide texts, looked up by key in the resources of the running application; a key
    /// without a text stands for itself.
    /// </summary>
    public static class GlobalResourceManager
    {
        /// <summary>
        /// Keys of the texts of the connection overview.
        /// </summary>
        public enum CR
        {
            VisitingSite,
            VisitingSite_Info,
            Login,
            HotSpot_LoginInfo
        }

        /// <summary>
        /// The text of key in the application's resources (the program has one culture).
        /// </summary>
        public static string GetStringDefaultCulture(string key)
        {
            string text = null;
            if (key != null && Application.Current != null)
                text = Application.Current.TryFindResource(key) as string;
            return text ?? key;
        }
    }
}
