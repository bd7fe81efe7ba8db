namespace AgentSessions
{
	/// <summary>
	/// Helper methods.
	/// </summary>
	internal sealed class Utilities
	{
		/// <summary>
		/// All bytes of the stream, null when there is none.
		/// </summary>
		internal static byte[] ReadStream(System.IO.Stream stream)
		{
			if (stream == null)
				return null;
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				stream.CopyTo(ms);
				return ms.ToArray();
			}
		}
	}
}
