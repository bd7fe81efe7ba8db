using System.Runtime.CompilerServices;

namespace TOTR64Proxy2
{
    /// <summary>
    /// Entry stub for the module; it does no work and always returns zero.
    /// </summary>
    internal sealed class Module
    {
        [FixedAddressValueType]
        internal static int CRLF;

        internal static int _tmain()
        {
            return 0;
        }
    }
}
