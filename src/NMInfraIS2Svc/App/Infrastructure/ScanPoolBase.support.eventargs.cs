/*
 * Immutable event data holding the raising worker and an integer that is stored unchanged as
 * MessageCode.
 */
namespace App.Infrastructure
{
    using System;

    internal sealed class WorkerEventArgs : EventArgs
    {
        internal readonly IWorkerControl Worker;
        internal readonly int MessageCode;

        internal WorkerEventArgs(IWorkerControl worker, int iMsTimeout)
        {
            this.Worker = worker;
            this.MessageCode = iMsTimeout;
        }
    }
}
