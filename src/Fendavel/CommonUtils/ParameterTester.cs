/*
 * Static argument guards that throw ArgumentNullException for null objects or for null or empty
 * strings, plus a helper that traces an exception and rethrows it wrapped in ApplicationException.
 * Each guard has an overload that takes a DebugOutHandler, and the overloads without one pass the
 * shared tracer's Writeline.
 */
using Fendavel.CommonUtils;
using System;

namespace Fendavel.CommonUtils
{
    public static class ParameterTester
    {
        /// <summary>
        /// Public and assignable; it starts as a tracer whose output is discarded, and assigning
        /// another ITrace redirects what generateApplicationException writes.
        /// </summary>
        public static ITrace _tracer = DebugHelper.Create();

        public static void TestStringArgumentsOnNullOrEmpty(params string[] args)
        {
            TestStringArgumentsOnNullOrEmpty(_tracer.Writeline, args);
        }

        public static void TestStringArgumentsOnNullOrEmpty(DebugOutHandler debugOut, params string[] args)
        {
            // Stops at the first null or empty item; an empty list passes.
            foreach (var item in args)
            {
                TestStringArgumentsOnNullOrEmpty(debugOut, item);
            }
        }

        public static void TestStringArgumentsOnNullOrEmpty(string arg)
        {
            TestStringArgumentsOnNullOrEmpty(_tracer.Writeline, arg);
        }

        public static void TestStringArgumentsOnNullOrEmpty(DebugOutHandler debugOut, string arg)
        {
            if (string.IsNullOrEmpty(arg))
            {
                throw new ArgumentNullException();
            }
        }

        public static void TestObjectArgumentsOnNull(params object[] args)
        {
            TestObjectArgumentsOnNull(_tracer.Writeline, args);
        }

        public static void TestObjectArgumentsOnNull(DebugOutHandler debugOut, params object[] args)
        {
            // Checks each element in turn, so FormatHelper's call with a list and a separator
            // tests both.
            foreach (var item in args)
            {
                TestObjectArgumentsOnNull(item, debugOut);
            }
        }

        public static void TestObjectArgumentsOnNull(object arg)
        {
            TestObjectArgumentsOnNull(arg, _tracer.Writeline);
        }

        public static void TestObjectArgumentsOnNull(object arg, DebugOutHandler debugOut)
        {
            if (arg == null)
            {
                throw new ArgumentNullException();
            }
        }

        public static void generateApplicationException(Exception e, bool assert, string message)
        {
            // With assert set, AssertAndWriteLine swallows handler failures so the tracing cannot
            // stop the rethrow.
            if (assert)
            {
                _tracer.AssertAndWriteLine("Catched exception of type: {0}, message: {1}", e.GetType(), e.Message);
            }
            else
            {
                _tracer.Writeline("Catched exception of type: {0}, message: {1}", e.GetType(), e.Message);
            }
            // Always throws, with the given message and the caught exception as InnerException.
            throw new ApplicationException(message, e);
        }
    }
}
