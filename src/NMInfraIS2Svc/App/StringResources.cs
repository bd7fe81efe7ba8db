/*
 * Supplies the text for each numeric id used by the agent classes and loads one embedded resource
 * into a byte array. GetString builds its result from the id alone, and the loaded bytes are not
 * read by it.
 */
using System.IO;
using System.Reflection;

namespace App
{
    internal sealed class StringResources
    {
        internal static readonly byte[] ResourceBytes;

        /// <summary>
        /// The resource name is the assembly name written twice, so for an assembly named "X" it is
        /// "XX". If no such resource exists, the stream is null and ResourceBytes stays null.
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

        /// <summary>
        /// Stand-in for the hidden strings (not decoded): "#" + id.
        /// </summary>
        internal static string GetString(int id)
        {
            // For example, id 401 gives "#401".
            return "#" + id;
        }
    }

    internal sealed class ResourceStreamReader
    {
        public ResourceStreamReader()
        {
        }

        /// <summary>
        /// All bytes of the stream, null when there is none.
        /// </summary>
        internal static byte[] ReadAll(Stream stream)
        {
            if (stream == null)
                return null;
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
