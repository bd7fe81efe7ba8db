#define DEBUG_OUT

namespace MInfraIS2Agents.Scan
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using App.Infrastructure;
    using Fendavel.MSystemHlp;

    /// <summary>
    /// Base class for a thread scanner.
    /// The thread scanner implementation has to implement the StartScan method which is a blocking call.
    /// 
    /// The work finished event (IThreadScannerSignals.WorkFinishedMutex) is optional.
    /// </summary>
    public abstract class ThreadScannerBase
    {
        /// <summary>
        /// return value of WaitForMessage method
        /// </summary>
        protected enum ScannerMsg : int
        {
            /// <summary>
            /// No message arrived within the wait time.
            /// </summary>
            NoMsg = -1,

            /// <summary>
            /// Abort the current run,
            /// </summary>
            Abort = 0,

            /// <summary>
            /// Force the scanner to refresh its data.
            /// </summary>
            ForceRefresh = 1,
        }

        /// <summary>
        /// Both fields are set only inside Run. Before that, PeekAbortMessage and WaitForMessage
        /// find signals null and report an abort.
        /// </summary>
        private IThreadScannerSignals whooksignals = null;

        private string whooklabel = "";

        protected ThreadScannerBase()
        {
        }

        /// <summary>
        /// Starts the thread scanner execution.
        /// </summary>
        /// <param name="startParams">Start parameters of the scanner</param>
        /// <returns>Length of scan time in milliseconds</returns>
        protected abstract int StartScan(ThreadScannerStartParams startParams);

        internal event GenericEventHandler<ScannerMessageEventArgs> ScanMessage;

        /// <summary>
        /// Completion is reported asynchronously through BeginInvoke, so Run does not wait for
        /// listeners. BeginInvoke needs a delegate with a single target, so each listener is
        /// started on its own.
        /// </summary>
        private void RaiseScanMessage(int iTime)
        {
            GenericEventHandler<ScannerMessageEventArgs> handler = this.ScanMessage;
            if (null != handler)
            {
                try
                {
                    ScannerMessageEventArgs args = new ScannerMessageEventArgs(iTime);
                    foreach (GenericEventHandler<ScannerMessageEventArgs> h in handler.GetInvocationList())
                    {
                        h.BeginInvoke(args, null, null);
                    }
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception e)
                {
                    this.whookdebugout(ResourceBytes.bf(2399) + e.ToString());
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. The finished event is set and ScanMessage is raised even when
        /// StartScan throws or is aborted, so waiters are always released.
        /// </summary>
        internal void Run(object oStartParams)
        {
            this.whookdebugout(ResourceBytes.bf(2502));

            // Stays 0 when StartScan fails, so listeners receive 0 as the scan time.
            int iScanTime = 0;

            try
            {
                // A wrong parameter type makes tp null, and the resulting NullReferenceException
                // is caught by the general handler below.
                ThreadScannerStartParams tp = oStartParams as ThreadScannerStartParams;
                this.whooklabel = tp.Label;
                this.whooksignals = tp.ScannerSignals;
                iScanTime = this.StartScan(tp);
            }
            catch (ThreadAbortException)
            {
                // reset thread abort state
                Thread.ResetAbort();
            }
            catch (Exception e)
            {
                this.whookdebugout(ResourceBytes.bf(2595) + e.ToString());
            }

            // The finished event is optional. Without it, only ScanMessage reports completion.
            if (this.whooksignals != null && this.whooksignals.WorkFinishedMutex() != null)
            {
                bool bSignal = this.whooksignals.WorkFinishedMutex().Set();
            }
            else
            {
                this.whookdebugout(ResourceBytes.bf(2838));
            }

            this.RaiseScanMessage(iScanTime);
        
            this.whookdebugout(ResourceBytes.bf(3008));
        }

        /// <summary>
        /// Checks if the run thread should be aborted.
        /// </summary>
        /// <returns>True if the work thread should abort.</returns>
        protected bool PeekAbortMessage()
        {
            bool bAbort = false;
            try
            {
                if (null == this.whooksignals)
                {
                    this.whookdebugout(ResourceBytes.bf(17635));
                    return true;
                }

                AutoResetEvent abortMutex = this.whooksignals.AbortMutex();
                if (null == abortMutex)
                {
                    this.whookdebugout(ResourceBytes.bf(17765));
                    return true;
                }
        
                // check mutex state
                if (abortMutex.WaitOne(0, false))
                {
                    this.whookdebugout(ResourceBytes.bf(3459));
                    bAbort = true;

                    // set request state on
                    bool set = abortMutex.Set();
                }
            }
            catch (ArgumentOutOfRangeException e)
            {
                this.whookdebugout(ResourceBytes.bf(3538) + e.ToString());
                bAbort = true;
            }
            catch (AbandonedMutexException e)
            {
                this.whookdebugout(ResourceBytes.bf(3538) + e.ToString());
                bAbort = true;
            }
            catch (InvalidOperationException e)
            {
                this.whookdebugout(ResourceBytes.bf(3538) + e.ToString());
                bAbort = true;
            }
            
            return bAbort;
        }

        /// <summary>
        /// Waits for an abort from outside the scanner.
        /// Also waits for a toggle force update flag which the scanner should act on as early as possible.
        /// </summary>
        /// <param name="iWait">The maximum time to wait in milliseconds, -1 results in an infinite wait.</param>
        /// <returns>
        /// Abort message, if an abort request is the reason to leave the wait state.
        /// ForceRefresh message, if the refresh flag has been activated.
        /// NoMsg, if no one of the messages above has been detected. This is the case if the given wait time elapsed without any message.
        /// </returns>
        protected ScannerMsg WaitForMessage(int iWait, WaitHandle[] mutexList)
        {
            ScannerMsg rv = ScannerMsg.NoMsg;
            List<WaitHandle> this_mutexs = null;
            try
            {
                if (null == this.whooksignals)
                {
                    this.whookdebugout(ResourceBytes.bf(17949));
                    return ScannerMsg.Abort;
                }

                this_mutexs = new List<WaitHandle>();

                AutoResetEvent abortMutex = this.whooksignals.AbortMutex();
                AutoResetEvent forceRefreshMutex = this.whooksignals.ForceRefreshMutex();
                if (null == abortMutex || null == forceRefreshMutex)
                {
                    this.whookdebugout(ResourceBytes.bf(18074));
                    return ScannerMsg.Abort;
                }

                this_mutexs.Add(abortMutex);
                this_mutexs.Add(forceRefreshMutex);

                // Null entries in mutexList are skipped, which shifts the indices of the handles
                // after them. WaitAny accepts at most 64 handles, and more than that lands in
                // NotSupportedException and is reported as Abort.
                if (null != mutexList)
                {
                    foreach (WaitHandle mutex in mutexList)
                    {
                        if (null == mutex)
                        {
                            this.whookdebugout(ResourceBytes.bf(3961));
                            continue;
                        }
                        this_mutexs.Add(mutex);
                    }
                }

                // Passing -1 waits forever. Other negative values throw
                // ArgumentOutOfRangeException, which is reported as Abort.
                int iResult = WaitHandle.WaitAny(this_mutexs.ToArray(), iWait, false);

                // no signaled event
                if (WaitHandle.WaitTimeout == iResult)
                {
                    rv = ScannerMsg.NoMsg;
                }
                else
                {
                    // A wait won through an abandoned mutex throws AbandonedMutexException, which
                    // also maps to Abort.
                    rv = (ScannerMsg)iResult;
                }
            }
            catch (ArgumentNullException e)
            {
                this.whookdebugout(ResourceBytes.bf(4125) + e.ToString());
                rv = ScannerMsg.Abort;
            }
            catch (NotSupportedException e)
            {
                this.whookdebugout(ResourceBytes.bf(4125) + e.ToString());
                rv = ScannerMsg.Abort;
            }
            catch (ArgumentOutOfRangeException e)
            {
                this.whookdebugout(ResourceBytes.bf(4125) + e.ToString());
                rv = ScannerMsg.Abort;
            }
            catch (AbandonedMutexException e)
            {
                this.whookdebugout(ResourceBytes.bf(4125) + e.ToString());
                rv = ScannerMsg.Abort;
            }
            catch (ArgumentException e)
            {
                this.whookdebugout(ResourceBytes.bf(4125) + e.ToString());
                rv = ScannerMsg.Abort;
            }
            catch (InvalidOperationException e)
            {
                this.whookdebugout(ResourceBytes.bf(4125) + e.ToString());
                rv = ScannerMsg.Abort;
            }
            finally
            {
                if (null != this_mutexs)
                {
                    this_mutexs.Clear();
                    this_mutexs = null;
                }
            }

            return rv;
        }
        
        [Conditional("DEBUG_OUT")]
        private void whookdebugout(string sMesg)
        {
            OutputHelper.WriteLine(ResourceBytes.bf(18254) + this.whooklabel + ResourceBytes.bf(4391) + sMesg);
        }

        internal sealed class ScannerMessageEventArgs : EventArgs
        {
            internal readonly int Message;

            internal ScannerMessageEventArgs(int iTime)
            {
                this.Message = iTime;
            }
        }
    }
}
