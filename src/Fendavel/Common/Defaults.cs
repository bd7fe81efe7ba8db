/*
 * Holds one shared default buffer size of 0x400 (1024) bytes.
 */
namespace Common
{
    internal sealed class Defaults
    {
        // Methods
        public Defaults()
        {
        }

        // Fields
        public static int DefaultBufferSize = 0x400;
    }
}
