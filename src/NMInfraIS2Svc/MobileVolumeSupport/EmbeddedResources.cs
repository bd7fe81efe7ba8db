using System.IO;
using System.Reflection;

namespace MobileVolumeSupport
{
    /// <summary>
    /// The resource reader.
    /// </summary>
    internal sealed class EmbeddedResources
    {
        /// <summary>
        /// The embedded resource bytes.
        /// </summary>
        internal static readonly byte[] ResourceBytes;

        /// <summary>
        /// Initializes the static members of the <see cref="EmbeddedResources"/> class.
        /// </summary>
        static EmbeddedResources() {
            // The static constructor runs once per application domain, so the resource is read and
            // decoded only once.
            if (ResourceBytes == null) {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // The resource name is the assembly name written twice. For an assembly named
                // "Foo" it is "FooFoo".
                Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + assembly.GetName().Name);
                ResourceBytes = ResourceDecoder.az(stream);
            }
        }

        /// <summary>
        /// Stand-in for the hidden strings (not decoded): "#" + id.
        /// </summary>
        internal static string ap(int id)
        {
            return "#" + id;
        }
    }
}
