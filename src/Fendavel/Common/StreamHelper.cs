// Stand-in (hidden resources): returns the bytes of the resource it is given, null when there is none.
using System.IO;

namespace Common
{
	internal sealed partial class StreamHelper
	{
		internal static byte[] av(Stream stream)
		{
			if (stream == null)
			{
				return null;
			}
			MemoryStream memoryStream = new MemoryStream();
			stream.CopyTo(memoryStream);
			return memoryStream.ToArray();
		}
	}
}
