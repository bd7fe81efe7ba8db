/*
 * Interfaces for scanner signalling: a priority query, a pool worker's id, master flag, running
 * state and start parameters, and the events a thread scanner waits on.
 */
namespace MInfraIS2Agents.Scan
{
    using System.Threading;

    public interface IPoolScannerSignals
    {
        int GetPrio();
    }

    public interface IScanPoolWorker
    {
        string WorkerId { get; }

        bool IsMasterWorker { get; }

        bool IsRunning { get; }

        object StartParams { get; set; }
    }

    public interface IThreadScannerSignals
    {
        int GetPrio();

        AutoResetEvent AbortMutex();

        AutoResetEvent ForceRefreshMutex();

        AutoResetEvent WorkFinishedMutex();
    }
}
