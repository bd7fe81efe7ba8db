namespace UPnPAgentCore
  {
  internal sealed partial class StreamBytesReader
    {
    /// <summary>
    /// All bytes of the stream, null when there is none.
    /// </summary>
    internal static byte[] ReadStream(System.IO.Stream stream)
      {
      if (stream == null)
        return null;
      using (var ms = new System.IO.MemoryStream())
        {
        stream.CopyTo(ms);
        return ms.ToArray();
        }
      }
    }
  }
