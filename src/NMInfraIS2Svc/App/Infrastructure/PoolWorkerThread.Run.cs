namespace App.Infrastructure
{
    using System.Collections.Generic;
    using System.Threading;
    using global::MInfraIS2Agents.Scan;

    /// <summary>
    /// The run half of the pool worker: starts the scanner of type T0 on a background thread,
    /// asks it to stop through the abort event and reports its exit code to the pool.
    /// </summary>
    internal sealed partial class PoolWorkerThread<T0, T1>
    {
        bool IScanPoolWorker.IsRunning
        {
            get
            {
                return this.active;
            }
        }

        /// <summary>
        /// Starts a new scan run; false when disposed or the thread cannot start.
        /// </summary>
        bool IWorkerControl.Initialize()
        {
            if (this.disposed || this.active)
            {
                return this.active && !this.disposed;
            }

            this.abortEvent = this.abortEvent ?? new AutoResetEvent(false);
            this.messageEvent = this.messageEvent ?? new AutoResetEvent(false);
            this.finishedEvent = this.finishedEvent ?? new AutoResetEvent(false);
            this.abortEvent.Reset();
            this.finishedEvent.Reset();
            lock (this.syncRoot)
            {
                this.messages = new List<object>();
            }

            T0 newScanner = new T0();
            newScanner.ScanFinished += new Fendavel.MSystemHlp.GenericEventHandler<PoolScannerBase.ScanFinishedEventArgs>(this.OnScannerFinished);
            this.scanner = newScanner;
            T1 p = this.startParams;
            this.thread = new Thread(delegate() { newScanner.Run(this, p); });
            this.thread.Name = this.prefix + ":" + this.workerId;
            this.thread.IsBackground = true;
            this.active = true;
            try
            {
                this.thread.Start();
            }
            catch (System.OutOfMemoryException)
            {
                this.active = false;
            }
            catch (ThreadStateException)
            {
                this.active = false;
            }
            return this.active;
        }

        /// <summary>
        /// Asks the running scanner to stop and returns the event it sets when it has finished.
        /// </summary>
        AutoResetEvent IWorkerControl.GetWakeEvent()
        {
            AutoResetEvent abort = this.abortEvent;
            if (null != abort && this.active)
            {
                abort.Set();
            }
            return this.finishedEvent;
        }

        private void OnScannerFinished(PoolScannerBase.ScanFinishedEventArgs e)
        {
            PoolScannerBase finished = this.scanner;
            if (null != finished)
            {
                finished.ScanFinished -= new Fendavel.MSystemHlp.GenericEventHandler<PoolScannerBase.ScanFinishedEventArgs>(this.OnScannerFinished);
            }
            this.active = false;
            this.RaiseMessageReceived(this, e.Result);
        }
    }
}
