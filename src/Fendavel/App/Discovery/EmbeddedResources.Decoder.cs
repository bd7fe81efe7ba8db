// Stand-in (hidden strings): the decoder half of App.Discovery.EmbeddedResources is missing.
// It decodes nothing: each id comes back as "#" + id, so the ids stay distinct.
namespace App.Discovery
{
  internal sealed partial class EmbeddedResources
  {
    internal static string ao(int id)
    {
      return "#" + id;
    }

    internal static string GetString(int id)
    {
      return "#" + id;
    }
  }
}
