// Stand-in (hidden strings): the string decoder a.c that CTime calls is missing.
// It decodes nothing: each id comes back as "#" + id, so the ids stay distinct.
namespace a
{
    internal sealed class c
    {
        internal static string bd(int id)
        {
            return "#" + id;
        }
    }
}
