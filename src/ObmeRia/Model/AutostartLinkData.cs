using System.IO;
using System.Reflection;

namespace ObmeRia.Model
{
    /// <summary>
    /// The autostart link of the running program: named like the program's product (from its
    /// entry assembly), else like its executable.
    /// </summary>
    public class AutostartLinkData
    {
        public string LinkName { get; private set; }

        public AutostartLinkData()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry == null)
                return;
            AssemblyProductAttribute product = (AssemblyProductAttribute)System.Attribute.GetCustomAttribute(entry, typeof(AssemblyProductAttribute));
            LinkName = product != null && !string.IsNullOrEmpty(product.Product)
                ? product.Product
                : Path.GetFileNameWithoutExtension(entry.Location);
        }
    }
}
