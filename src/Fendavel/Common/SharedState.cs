/*
 * Holds a slot for a completion event and a shared, writable default buffer size of 1024.
 */
namespace Common
{
    internal sealed partial class SharedState
    {
        public System.Threading.ManualResetEvent DoneEvent;

        public SharedState()
        {
        }

        public static int BufferSize = 1024;
    } // internal sealed partial class SharedState
} // namespace Common
