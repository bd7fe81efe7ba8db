/*
 * Implements ITrace by sending formatted lines to a DebugOutHandler fixed at construction. The
 * Create overloads that take no handler use one that discards everything, so their tracers are
 * silent. Writeline puts the local time and the prefix before each message. TraceException with a
 * null exception, and AssertAndWriteLine when the handler throws, both log the caller's stack
 * trace instead.
 */
using System;
using System.Diagnostics;

namespace Fendavel.CommonUtils
{
    public class DebugHelper : ITrace
    {
        private DebugOutHandler _debugOut;
        private string prefix = string.Empty;

        internal DebugHelper(DebugOutHandler debugHandler, string Prefix)
        {
            if (debugHandler == null || Prefix == null) throw new ArgumentNullException();
            _debugOut = debugHandler;
            prefix = Prefix;
        }

        public static DebugHelper Create()
        {
            return new DebugHelper((msg, args) => { }, string.Empty);
        }

        public static DebugHelper Create(string prefix)
        {
            return new DebugHelper((msg, args) => { }, prefix);
        }

        public static DebugHelper Create(DebugOutHandler handler, string Prefix)
        {
            return new DebugHelper(handler, Prefix);
        }

        public void Writeline(string message, params object[] args)
        {
            // The prefix goes through String.Format with no arguments, so a brace in it throws
            // FormatException unless it is doubled; the message itself stays the format string for
            // args.
            _debugOut(DateTime.Now.ToLongTimeString() + "|" + String.Format(prefix) + message, args);
        }

        public void TraceException(Exception e)
        {
            if (e == null)
            {
                InvalidOperationOnHelper(GetTraceOfCallingFunction());
                return;
            }

            _debugOut("Catched exception with Message: {0}\nStacktrace: {1}", e.Message, e.StackTrace);
        }

        StackTrace GetTraceOfCallingFunction()
        {
            // Skipping two frames drops this method and its direct caller in the helper, so the
            // trace starts at the code that called the helper method.
            return new StackTrace(2);
        }

        private void InvalidOperationOnHelper(StackTrace trace)
        {
            _debugOut("Invoked TraceException on DebugHandler without exception object! Stacktrace: {0}", trace);
        }

        public void AssertAndWriteLine(string message, params object[] args)
        {
            try
            {
                // Any exception from the handler, such as a format placeholder with no matching
                // argument, is swallowed and turned into a stack-trace line.
                _debugOut(message, args);
            }
            catch (Exception)
            {
                InvalidOperationOnHelper(GetTraceOfCallingFunction());
            }
        }
    }
}
