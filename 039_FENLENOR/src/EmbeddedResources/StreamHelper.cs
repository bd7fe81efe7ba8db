// Stand-in (shared/PLAN.md, hidden resources): returns the bytes of the resource it is given, null when there is none.
using System.IO;

namespace EmbeddedResources
{
internal sealed class StreamHelper
{
 internal static byte[] ReadAllBytes(Stream stream)
   {
    if (null==stream) {return null;}
    MemoryStream memoryStream=new MemoryStream();
    stream.CopyTo(memoryStream);
    return memoryStream.ToArray();
   }
}
}
