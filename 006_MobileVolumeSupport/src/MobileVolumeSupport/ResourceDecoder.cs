using System.Security.Cryptography;

namespace MobileVolumeSupport
{
	/// <summary>
	/// The resource decoder.
	/// </summary>
    internal sealed class ResourceDecoder
    {
    }
}
