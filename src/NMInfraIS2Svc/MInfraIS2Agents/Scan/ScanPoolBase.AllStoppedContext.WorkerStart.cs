/*
 * Starts one worker: notifies the owner, initializes the worker, and marks the whole start as
 * failed if a master worker cannot initialize.
 */
namespace MInfraIS2Agents.Scan
{
    using System;
    using App.Infrastructure;

    public partial class ScanPoolBase<C> : IPoolScannerSignals, IDisposable
        where C : Fendavel.MInfraIS2.IAgentBaseCallback
    {
        private sealed partial class AllStoppedContext
        {
            /// <summary>
            /// A failing non-master leaves the result unchanged, and this method never sets it back
            /// to true once a master has failed.
            /// </summary>
            internal bool HandleWorkerStart(IWorkerControl worker)
            {
                this.owner.OnWorkerStart(worker);

                bool bRunning = worker.Initialize();

                if (false != worker.IsMasterWorker && false == bRunning)
                {
                    this.owner.TraceDebugMessage(string.Format(ResourceBytes.bf(18373), worker.WorkerId));
                    this.result = false;
                }

                return this.result;
            }
        }
    }
}
