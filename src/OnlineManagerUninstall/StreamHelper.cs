namespace OnlineManager.Uninstall
{
  /// <summary>
  /// Static-only helper; the public constructor is never needed to call its members.
  /// </summary>
  internal class StreamHelper
  {
    public StreamHelper ()
    {
    }

    /// <summary>
    /// All bytes of a resource stream; null when there is no resource.
    /// </summary>
    internal static byte[] ReadAllBytes (System.IO.Stream stream)
    {
      if (stream == null)
        return null;
      using (System.IO.MemoryStream buffer = new System.IO.MemoryStream ())
      {
        stream.CopyTo (buffer);
        return buffer.ToArray ();
      }
    }
  }
}
