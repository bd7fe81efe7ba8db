namespace DeviceDetection
{
	/// <summary>
	/// Stand-in for the hidden texts of the device detection: decodes nothing, each id gives
	/// "#" + id.
	/// </summary>
	internal static class StringResource
	{
		internal static string Get(int id)
		{
			return "#" + id;
		}
	}
}
