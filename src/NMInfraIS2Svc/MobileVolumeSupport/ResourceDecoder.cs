using System.Security.Cryptography;

namespace MobileVolumeSupport
{
	/// <summary>
	/// The resource decoder.
	/// </summary>
    internal sealed class ResourceDecoder
    {
        /// <summary>
        /// Stand-in (hidden resources are not decoded): the bytes of the stream as they are, null
        /// when there is no resource.
        /// </summary>
        internal static byte[] az(System.IO.Stream stream)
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
