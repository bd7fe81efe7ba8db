/*
 * Signature for a trace sink: a composite format string and its arguments.
 */
namespace Fendavel.CommonUtils
{
    public delegate void DebugOutHandler(string message, params object[] args);
}
