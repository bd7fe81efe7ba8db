/*
 * Keeps the state of one pool worker and offers it through three interfaces: the wait handles that
 * IWorkerEventSource hands out, a message list and a notification event. EnqueueMessage appends to
 * the list and signals messageEvent, and DrainMessages takes the whole list in exchange for an
 * empty one; both use syncRoot. Abort and Join act on the worker's thread. Dispose closes the
 * events, drops the list and unsubscribes from the scanner, after which most calls only trace and
 * return defaults. The two defines switch on the conditional trace methods at the end of the
 * class.
 */
#define DEBUG_OUT
#define EXT_DEBUGOUT

namespace App.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using global::MInfraIS2Agents;
    using global::MInfraIS2Agents.Scan;
    using Fendavel.MSystemHlp;

    internal sealed partial class PoolWorkerThread<T0, T1> : IWorkerEventSource, IScanPoolWorker, IWorkerControl, IDisposable 
        where T0 : PoolScannerBase, new()
        where T1 : PoolScannerStartParams
    {
        /// <summary>
        /// Volatile, so the null that ReleaseResources writes is seen by callers of the getters
        /// below; after release each getter returns null.
        /// </summary>
        private volatile AutoResetEvent abortEvent = null;
        private volatile AutoResetEvent finishedEvent = null;
        private volatile AutoResetEvent messageEvent = null;
        private PoolScannerBase scanner = null;
        private Thread thread = null;
        private T1 startParams;
  
        private string workerId = "";
        private bool isMaster = true;
        private volatile bool active = false;
  
        private string prefix = "";
        /// <summary>
        /// Guarded by syncRoot, replaced by a new list on each drain and set to null on release,
        /// after which EnqueueMessage rejects messages.
        /// </summary>
        private List<object> messages = null;
        private readonly object syncRoot = new object();

        private event GenericEventHandler<WorkerEventArgs> messageReceived;

        protected volatile bool disposed = false;

        /// <summary>
        /// Only stores the arguments; a null or empty id is traced and then rejected with
        /// ArgumentException.
        /// </summary>
        internal PoolWorkerThread(string sWorkerId, bool bMaster, T1 p, string sPrefix)
        {
            if (String.IsNullOrEmpty(sWorkerId))
            {
                TraceDebug(ResourceBytes.bf(17523));
                throw new ArgumentException(ResourceBytes.bf(17592));
            }

            this.workerId = sWorkerId;
            this.isMaster = bMaster;
            this.startParams = p;

            this.prefix = sPrefix;
        }

        /// <summary>
        /// The flag is set only after ReleaseResources, and every release step checks for null
        /// first, so a second Dispose does nothing harmful.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            this.TraceExtended(ResourceBytes.bf(8032));
        
            this.ReleaseResources();

            this.disposed = true;
        }

        AutoResetEvent IWorkerEventSource.GetAbortEvent()
        {
            return this.abortEvent;
        }

        AutoResetEvent IWorkerEventSource.GetMessageAvailableEvent()
        {
            return this.messageEvent;
        }

        AutoResetEvent IWorkerEventSource.GetFinishedEvent()
        {
            return this.finishedEvent;
        }

        /// <summary>
        /// Swaps the list under the lock, so each message goes to exactly one caller; for example,
        /// two queued messages come back as a list of two and the next call gets an empty list,
        /// while a disposed worker returns null.
        /// </summary>
        List<object> IWorkerEventSource.DrainMessages()
        {
            List<object> cc = null;
            if (this.disposed != false)
            {
                this.TraceDebug(ResourceBytes.bf(15378));
                return cc;
            }

            lock (this.syncRoot)
            {
                cc = this.messages;
                this.messages = new List<object>();
            }

            return cc;
        }

        string IScanPoolWorker.WorkerId
        {
            get
            {
                return this.workerId;
            }
        }

        bool IScanPoolWorker.IsMasterWorker
        {
            get
            {
                return this.isMaster;
            }
        }

        object IScanPoolWorker.StartParams
        {
            get
            {
                return this.startParams;
            }
            set
            {
                // The cast accepts null but throws InvalidCastException for any value that is not
                // a T1.
                this.startParams = (T1)value;
            }
        }

        event GenericEventHandler<WorkerEventArgs> IWorkerControl.MessageReceived
        {
            add
            {
                this.messageReceived += value;
            }
            remove
            {
                this.messageReceived -= value;
            }
        }

        /// <summary>
        /// Thread.Abort raises ThreadAbortException in the worker thread and returns at once; use
        /// Join to wait for the thread to end.
        /// </summary>
        void IWorkerControl.Abort()
        {
            if (this.disposed != false)
            {
                this.TraceDebug(ResourceBytes.bf(16032));
                return;
            }

            if (null != this.thread)
            {
                this.thread.Abort();
                return;
            }

            this.TraceDebug(ResourceBytes.bf(16113));
        }

        /// <summary>
        /// Returns true when there is no thread, and false when disposed, on timeout, or when Join
        /// throws; for example, Join(500) on a thread still running after 500 ms returns false.
        /// </summary>
        bool IWorkerControl.Join(int iMsecTimeout)
        {
            bool bJoined = false;
            if (this.disposed != false)
            {
                this.TraceDebug(ResourceBytes.bf(16267));
                return bJoined;
            }

            try
            {
                if (null != this.thread)
                {
                    bJoined = this.thread.Join(iMsecTimeout);
                }
                else
                {
                    this.TraceDebug(ResourceBytes.bf(16346));
                    bJoined = true;
                }
            }
            catch (ThreadStateException)
            {
                this.TraceDebug(ResourceBytes.bf(16498));
            }
            catch (System.Security.SecurityException)
            {
                this.TraceDebug(ResourceBytes.bf(16652));
            }

            return bJoined;
        }

        bool IWorkerControl.EnqueueMessage(object oMsg)
        {
            bool bSet = false;
            if (this.disposed != false)
            {
                this.TraceDebug(ResourceBytes.bf(16798));
                return bSet;
            }

            // The null checks, the add and the Set share the lock that DrainMessages and
            // ReleaseResources take, so a message lands either in the current batch or in the next
            // one; the result is true only when Set succeeds.
            lock (this.syncRoot)
            {
                if (null != this.messageEvent && null != this.messages)
                {
                    // enqueue event
                    this.messages.Add(oMsg);

                    // release worker thread
                    bSet = this.messageEvent.Set();
                }
                else
                {
                    this.TraceDebug(ResourceBytes.bf(16891));
                }
            }

            return bSet;
        }

        /// <summary>
        /// Each event is closed and then set to null, so the getters return null instead of a
        /// closed handle.
        /// </summary>
        private void ReleaseResources()
        {
            if (null != this.abortEvent)
            {
                this.abortEvent.Close();
                this.abortEvent = null;
            }

            if (null != this.messageEvent)
            {
                this.messageEvent.Close();
                this.messageEvent = null;
            }

            if (null != this.finishedEvent)
            {
                this.finishedEvent.Close();
                this.finishedEvent = null;
            }

            lock (this.syncRoot)
            {
                this.messages = null;
            }

            if (null != this.scanner)
            {
                // Detaches OnScannerFinished so that a later scan completion no longer reaches
                // this released worker.
                this.scanner.ScanFinished -= new GenericEventHandler<PoolScannerBase.ScanFinishedEventArgs>(this.OnScannerFinished);
            }

            this.thread = null;

            this.scanner = null;
        }

        /// <summary>
        /// Works on a copy of the delegate, so handlers removed during the loop cannot leave it
        /// null. Each handler starts asynchronously and this method does not wait; the catch only
        /// covers errors while the calls are being started. The timeout argument becomes the args'
        /// MessageCode.
        /// </summary>
        private void RaiseMessageReceived(IWorkerControl en, int iMsTimeout)
        {
            GenericEventHandler<WorkerEventArgs> cn = this.messageReceived;
            if (null != cn)
            {
                try
                {
                    WorkerEventArgs args = new WorkerEventArgs(en, iMsTimeout);
                    // BeginInvoke needs a delegate with a single target, so each handler is started
                    // on its own.
                    foreach (GenericEventHandler<WorkerEventArgs> h in cn.GetInvocationList())
                    {
                        h.BeginInvoke(
                            args,
                            null,
                            null);
                    }
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception e)
                {
                    this.TraceDebug(ResourceBytes.bf(17373) + e.ToString());
                }
            }
        }

        /// <summary>
        /// Because of Conditional, calls to this method, and the evaluation of their arguments, are
        /// compiled only when DEBUG_OUT is defined.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void TraceDebug(string sMesg)
        {
            MTraceBase.Trace(string.Format(ResourceBytes.bf(17488), this.prefix, this.workerId, sMesg));
        }

        /// <summary>
        /// Compiled in only when EXT_DEBUGOUT is defined, which the second define at the top of the
        /// file does.
        /// </summary>
        [Conditional("EXT_DEBUGOUT")]
        private void TraceExtended(string sMesg)
        {
            MTraceBase.Trace(string.Format(ResourceBytes.bf(17488), this.prefix, this.workerId, sMesg));
        }
    }
}
