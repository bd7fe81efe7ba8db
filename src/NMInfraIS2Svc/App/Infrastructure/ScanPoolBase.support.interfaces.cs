/*
 * Contracts between the pool and its workers: IWorkerEventSource exposes a worker's wait handles
 * and hands over queued messages in batches, and IWorkerControl adds initialization, abort, join,
 * message posting and a notification event.
 */
namespace App.Infrastructure
{
    using System.Collections.Generic;
    using System.Threading;
    using global::MInfraIS2Agents.Scan;
    using Fendavel.MSystemHlp;

    internal interface IWorkerEventSource
    {
        AutoResetEvent GetAbortEvent();

        AutoResetEvent GetMessageAvailableEvent();

        AutoResetEvent GetFinishedEvent();

        List<object> DrainMessages();
    }

    internal interface IWorkerControl : IScanPoolWorker
    {
        bool Initialize();

        AutoResetEvent GetWakeEvent();

        void Abort();

        bool Join(int iMsecTimeout);

        bool EnqueueMessage(object oMsg);

        event GenericEventHandler<WorkerEventArgs> MessageReceived;
    }
}
