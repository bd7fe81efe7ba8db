// Stand-in (hidden resources): returns the bytes of the resource it is given, null when there is none.
namespace App.Discovery
{
  internal sealed partial class StreamHelper
  {
    internal static byte[] ReadAllBytes(System.IO.Stream stream)
    {
      return Common.StreamHelper.av(stream);
    }
  }
}
