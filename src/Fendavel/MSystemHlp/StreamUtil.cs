using System.IO;

namespace Fendavel.MSystemHlp
{
    public static class StreamUtil
    {
        /// <summary>Reads the stream from its current position to its end.</summary>
        public static byte[] StreamHelper(Stream stream)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
