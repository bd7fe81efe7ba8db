namespace DeviceDetection
{
	/// <summary>
	/// Stand-in for the hidden texts of the device detection (shared/PLAN.md, hidden strings):
	/// decodes nothing, each id gives "#" + id.
	/// </summary>
	internal static class StringResource
	{
		internal static string Get(int id)
		{
			return "#" + id;
		}
	}
}
