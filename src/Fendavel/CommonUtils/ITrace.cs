/*
 * Contracts for a tracer that writes formatted lines and exceptions, and for a factory that hands
 * out tracers, optionally tagged with a prefix.
 */
using System;
namespace Fendavel.CommonUtils
{
    public interface ITrace
    {
        void Writeline(string message, params object[] args);
        void AssertAndWriteLine(string message, params object[] args);
        void TraceException(Exception e);
    }

    public interface ITraceFactory
    {
        ITrace GetDebugTracer();
        ITrace GetDebugTracer(string prefix);
    }
}
