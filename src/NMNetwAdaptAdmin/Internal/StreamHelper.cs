using System.IO;

namespace NMNetwAdaptAdmin.Internal
{
	internal partial class StreamHelper
	{
		/// <summary>
		/// All bytes of a resource stream; null when there is no resource.
		/// </summary>
		internal static byte[] ReadAll(Stream stream)
		{
			if (stream == null)
				return null;
			using (MemoryStream buffer = new MemoryStream())
			{
				stream.CopyTo(buffer);
				return buffer.ToArray();
			}
		}
	}
}
