using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;

namespace Fendavel.MSystemHlp
{
    /// <summary>
    /// Trace output of all parts. Each line goes to the System.Diagnostics trace listeners (and so to a
    /// debugger's output window or DebugView on Windows), prefixed with the time, the application id and
    /// the thread id.
    /// </summary>
    public static class OutputHelper
    {
        /// <summary>
        /// Hands a trace line on; OutputHelper.WriteLine is passed where one is expected.
        /// </summary>
        public delegate void DebugOut(string s);

        private static readonly object _lock = new object();

        /// <summary>
        /// Name of the running program (e.g. "NMStarter") that starts each line, so that the output of
        /// the main program and the service can be told apart.
        /// </summary>
        public static string AppID { get; set; } = string.Empty;

        public static void WriteLine(string s)
        {
            Write(s);
        }

        /// <summary>
        /// Formats like string.Format. A format that does not fit its arguments is written unformatted
        /// with the arguments appended, so that a trace line never throws.
        /// </summary>
        public static void WriteLine(string format, params object[] args)
        {
            Write(Format(format, args));
        }

        /// <summary>
        /// Writes the line as an error: it reports a state that should not happen. (No assertion
        /// dialog: the callers go on after it.)
        /// </summary>
        public static void AssertAndWriteLine(string format, params object[] args)
        {
            Write("ASSERT: " + Format(format, args), true);
        }

        private static string Format(string format, object[] args)
        {
            if (format == null)
                return string.Empty;
            if (args == null || args.Length == 0)
                return format;
            try
            {
                return string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
                return format + " " + string.Join(" ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()));
            }
        }

        private static void Write(string text)
        {
            Write(text, false);
        }

        private static void Write(string text, bool isError)
        {
            string line = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} [{1}:{2}] {3}",
                DateTime.Now, AppID, Thread.CurrentThread.ManagedThreadId, text);
            lock (_lock)
            {
                if (isError)
                    Trace.TraceError(line);
                else
                    Trace.WriteLine(line);
            }
        }
    }
}
