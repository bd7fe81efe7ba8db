using System.IO;
using System.Reflection;

namespace App
{
    internal sealed class StringResources
    {
        internal static readonly byte[] ResourceBytes;

        /// <summary>
        /// The resource name is the assembly name written twice in a row; a missing resource gives
        /// a null stream to ReadAll.
        /// </summary>
        static StringResources()
        {
            if (ResourceBytes == null)
            {
                var assembly = Assembly.GetExecutingAssembly();
                Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + assembly.GetName().Name);
                ResourceBytes = ResourceStreamReader.ReadAll(stream);
            }
        }

        public StringResources()
        {
        }
    }

    internal sealed class ResourceStreamReader
    {
        public ResourceStreamReader()
        {
        }
    }
}
