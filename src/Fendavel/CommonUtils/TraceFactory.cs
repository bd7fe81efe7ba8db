/*
 * Hands out DebugHelper tracers that share one output handler and mark each line with a prefix
 * such as "<AppName>::" naming the calling assembly. When the parameterless overload calls
 * GetDebugTracer(string), the caller seen there is the factory's own assembly, so the tag is added
 * only once.
 */
using System.Reflection;

namespace Fendavel.CommonUtils
{
    public class TraceFactory : ITraceFactory
    {
        DebugOutHandler _handler;

        internal TraceFactory(DebugOutHandler handler)
        {
            _handler = handler;
        }

        public static ITraceFactory Create(DebugOutHandler handler)
        {
            return new TraceFactory(handler);
        }

        public ITrace GetDebugTracer()
        {
            return GetDebugTracer("<" + Assembly.GetCallingAssembly().GetName().Name + ">::");
        }

        public ITrace GetDebugTracer(string prefix)
        {
            if (prefix == null)
                prefix = string.Empty;

            if (Assembly.GetCallingAssembly() != Assembly.GetAssembly(typeof(TraceFactory)))
            {
                prefix = "<" + Assembly.GetCallingAssembly().GetName().Name + ">::" + prefix;
            }

            return DebugHelper.Create(_handler, prefix);
        }
    }
}
