// Stand-in (hidden strings): the decoder half of EmbeddedResources.StringTable is missing.
// It decodes nothing: each id comes back as "#" + id, so the ids stay distinct.
namespace EmbeddedResources
{
internal sealed partial class StringTable
{
 internal static string Get(int id)
   {
    return "#" + id;
   }
}
}
