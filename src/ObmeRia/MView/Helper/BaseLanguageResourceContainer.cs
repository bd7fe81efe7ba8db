using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace ObmeRia.MView.Helper
{
    /// <summary>
    /// Base of a module's language container: each ResourceDictionary property holds the texts of
    /// one page, named like the page; a public field Enum2PropNameTranslation (page id to property
    /// name) of the derived class maps page ids to those properties.
    /// </summary>
    public class BaseLanguageResourceContainer
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// The names of the ResourceDictionary properties.
        /// </summary>
        internal IEnumerable<string> GetDictionaryNames()
        {
            foreach (PropertyInfo pi in GetType().GetProperties(Flags))
                if (pi.PropertyType == typeof(ResourceDictionary) && pi.GetIndexParameters().Length == 0)
                    yield return pi.Name;
        }

        internal ResourceDictionary GetDictionary(string name)
        {
            PropertyInfo pi = name == null ? null : GetType().GetProperty(name, Flags);
            if (pi == null || pi.PropertyType != typeof(ResourceDictionary))
                return null;
            return pi.GetValue(this, null) as ResourceDictionary;
        }

        /// <summary>
        /// Sets a ResourceDictionary property, whose setter may be private.
        /// </summary>
        internal bool SetDictionary(string name, ResourceDictionary rd)
        {
            PropertyInfo pi = name == null ? null : GetType().GetProperty(name, Flags);
            if (pi == null || pi.PropertyType != typeof(ResourceDictionary) || pi.GetSetMethod(true) == null)
                return false;
            pi.SetValue(this, rd, null);
            return true;
        }

        /// <summary>
        /// The property name of a page id from Enum2PropNameTranslation; null when it is not listed.
        /// </summary>
        internal string GetDictionaryName(int pageID)
        {
            FieldInfo fi = GetType().GetField("Enum2PropNameTranslation", Flags);
            IDictionary<int, string> map = fi == null ? null : fi.GetValue(this) as IDictionary<int, string>;
            string name;
            if (map != null && map.TryGetValue(pageID, out name))
                return name;
            return null;
        }
    }
}
