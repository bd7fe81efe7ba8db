// Stand-in (hidden strings): the decoder half of Common.StringTable is missing.
// It decodes nothing: each id comes back as "#" + id, so the ids stay distinct.
namespace Common
{
	internal sealed partial class StringTable
	{
		internal static string at(int id)
		{
			return "#" + id;
		}
	}
}
