/*
 * Stores a trace factory passed to the constructor; nothing in the class reads it.
 */
using Fendavel.CommonUtils;

namespace WindowMessages
{
    public class Listener
    {
        private readonly ITraceFactory _tFactory;

        public Listener(ITraceFactory tFactory)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory);
            _tFactory = tFactory;
        }
    }
}
