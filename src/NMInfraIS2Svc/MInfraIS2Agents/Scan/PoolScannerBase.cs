namespace MInfraIS2Agents.Scan
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using App.Infrastructure;
    using Fendavel.MSystemHlp;

    /// <summary>
    /// Base class of a scanner that a pool worker (PoolWorkerThread) runs on its own thread.
    /// StartScan is the blocking scan; its int result is handed to the pool as the worker's exit
    /// code (0 = all right). While it runs, the scanner polls the worker's abort event and reads
    /// the commands the pool sends (ScanPoolBase.SendCommand).
    /// </summary>
    public abstract class PoolScannerBase
    {
        private IWorkerEventSource source;

        /// <summary>
        /// The pool that runs this scanner (from the start parameters), set when the run starts.
        /// </summary>
        protected IPoolScannerSignals PoolSignals { get; private set; }

        protected abstract int StartScan(PoolScannerStartParams startParams);

        /// <summary>
        /// Raised once when StartScan has returned (also after an exception or an abort).
        /// </summary>
        internal event GenericEventHandler<ScanFinishedEventArgs> ScanFinished;

        internal void Run(IWorkerEventSource workerEvents, PoolScannerStartParams startParams)
        {
            this.source = workerEvents;
            this.PoolSignals = null == startParams ? null : startParams.Signals;
            int iResult = -1;
            try
            {
                iResult = this.StartScan(startParams);
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                MTraceBase.Trace("PoolScanner: " + e);
            }

            AutoResetEvent finished = workerEvents.GetFinishedEvent();
            if (null != finished)
            {
                finished.Set();
            }

            GenericEventHandler<ScanFinishedEventArgs> handler = this.ScanFinished;
            if (null != handler)
            {
                handler(new ScanFinishedEventArgs(iResult));
            }
        }

        /// <summary>
        /// True when the pool asked this worker to stop (or the worker is released).
        /// </summary>
        protected bool PeekAbortMessage()
        {
            AutoResetEvent abort = (null == this.source) ? null : this.source.GetAbortEvent();
            if (null == abort)
            {
                return true;
            }
            if (abort.WaitOne(0, false))
            {
                // keep the request for later checks
                abort.Set();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Waits up to iWait ms for an abort or a command; true when aborted. The commands that
        /// arrived are returned in their order (empty when none).
        /// </summary>
        protected bool WaitForMessage(int iWait, out List<object> messages)
        {
            messages = new List<object>();
            AutoResetEvent abort = (null == this.source) ? null : this.source.GetAbortEvent();
            AutoResetEvent message = (null == this.source) ? null : this.source.GetMessageAvailableEvent();
            if (null == abort || null == message)
            {
                return true;
            }
            int i = WaitHandle.WaitAny(new WaitHandle[] { abort, message }, iWait, false);
            if (0 == i)
            {
                abort.Set();
                return true;
            }
            if (1 == i)
            {
                List<object> drained = this.source.DrainMessages();
                if (null != drained)
                {
                    messages = drained;
                }
            }
            return false;
        }

        /// <summary>
        /// Finish signal of the scanner: the exit code of StartScan.
        /// </summary>
        internal sealed class ScanFinishedEventArgs : EventArgs
        {
            internal readonly int Result;

            internal ScanFinishedEventArgs(int result)
            {
                this.Result = result;
            }
        }
    }
}
