/*
 * Runs one background scanner thread on behalf of a main agent and keeps the agent's reported
 * state in step with it. Each public lifecycle call takes _syncRoot and checks _disposed, then
 * runs a virtual On* hook; only when the hook returns OK does it start or stop the scanner and
 * report a new AgentState through _mainAgent. StartScanner builds a new T, three AutoResetEvents
 * and a background thread. The scanner reads those events and the priority through
 * IThreadScannerSignals and reports back through ScanMessage into OnScannerFinished. Abort does
 * not block: it signals the scanner and arms a one-shot timer, and either the scanner's report or
 * the timer handler returns the agent to Idle.
 */
#define DEBUG_OUT

using System;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Threading;
using System.Timers;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;


namespace MInfraIS2Agents.Scan
{
    /// <summary>
    /// T is constructed anew on every start through its parameterless constructor, P is kept for
    /// Resume, and C is only passed through to the main agent interface.
    /// </summary>
    public class ScanContextBase<T, P, C> : IThreadScannerSignals, IDisposable
            where T : ThreadScannerBase,new()
            where P : ThreadScannerStartParams
            where C : IAgentBaseCallback
    {
        /// <summary>
        /// Cleared by FreeExternalReferences, which Dispose calls before it sets _disposed.
        /// </summary>
        private IAgentBaseMainProtected<C> _mainAgent;
        private readonly string _shortUUID = null;
        private readonly string _caller = null;

        /// <summary>
        /// The three events exist only between StartScanner and ReleaseScanContext; null means no
        /// scan context. They are volatile because the scanner thread fetches them through the
        /// interface without taking the lock.
        /// </summary>
        private volatile AutoResetEvent _abortEvent = null;
        private volatile AutoResetEvent _workFinishedEvent = null;
        private volatile AutoResetEvent _forceRefreshEvent = null;
        /// <summary>
        /// One-shot timer armed by SignalAbort and torn down by StopAbortTimer; null while no timed
        /// abort is pending.
        /// </summary>
        private System.Timers.Timer _abortTimer = null;
        private ThreadScannerBase _scanner = null;

        private Thread _scannerThread = null;
        /// <summary>
        /// Saved by Start and passed again by Resume; before the first successful Start it is
        /// default(P).
        /// </summary>
        private P _startParams;
        protected volatile bool _disposed = false;
        /// <summary>
        /// Starts at priority 1, is replaced by Start and ChangePrio, and is read by the scanner
        /// through GetPrio outside the lock.
        /// </summary>
        private volatile AgentPrio _prio = new AgentPrio(1);

        /// <summary>
        /// Guards every state transition; Monitor is reentrant, so helpers run inside an already
        /// locked method.
        /// </summary>
        private object _syncRoot = new object();
        /// <summary>
        /// Milliseconds to wait for the thread to end after Thread.Abort.
        /// </summary>
        private int _joinTimeout = 100;
        /// <summary>
        /// When false, an expired wait or abort timer only logs, and the scanner has to exit by
        /// itself.
        /// </summary>
        private bool _allowThreadAbort = true;


        public ScanContextBase(IAgentBaseMainProtected<C> mainAgent, string caller)
        {
            _mainAgent = mainAgent;
            _shortUUID = _mainAgent.GetShortSessionID();
            _caller = caller;
        }

        protected AgentPrio Prio
        {
            get { return _prio; }
        }

        protected IAgentBaseMainProtected<C> MainAgent
        {
            get { return _mainAgent; }
        }

        protected string ShortUUID
        {
            get { return _shortUUID; }
        }
        protected bool AllowThreadAbortOnScanner
        {
            get { return _allowThreadAbort; }
            set { _allowThreadAbort = value; }
        }

        //IDisposable
        public void Dispose()
        {
            // Order matters: OnDispose runs while _mainAgent is still set, ReleaseScanContext
            // closes the events and calls OnWorkFinished, and _disposed is set last inside the
            // lock so every later locked call sees it. The scanner thread itself is not aborted
            // here. A second Dispose runs OnDispose and OnWorkFinished again.
            Monitor.Enter(_syncRoot);
            try
            {
                OnDispose();

                // stop scan context for async notification callback from agent main
                ReleaseScanContext();

                FreeExternalReferences();

                // object is disposed
                _disposed = true;
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }


        public void FreeExternalReferences()
        {
            // free external references because whatever.
            _mainAgent = null;
        }


        /// <summary>
        /// The scanner sees the new value at its next GetPrio call; the main agent is told through
        /// SetPrioSuccess.
        /// </summary>
        public void ChangePrio(AgentPrio prio)
        {
            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("changeprio called after agent data deallocation in agent dispose method");
                    return;
                }

                _prio = prio;
                _mainAgent.SetPrioSuccess(Prio);
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }


        /// <summary>
        /// Returns NotPossible after Dispose, otherwise OnInit's result; only OK moves the agent to
        /// Idle.
        /// </summary>
        public AgentReturn Init()
        {
            var vRet = AgentReturn.NotPossible;

            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("init called after agent data deallocation in agent dispose method");
                }
                else
                {
                    vRet = OnInit();
                    if (vRet == AgentReturn.OK)
                    {
                        _mainAgent.SetState(AgentState.Idle);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
            return vRet;
        }


        public AgentReturn Cleanup()
        {
            // Reads the state before taking the lock. On a disposed object _mainAgent is null, so
            // the trace shows no state and the _disposed check below refuses the call.
            DebugTrace("去ev.GetState().actState = " + _mainAgent?.GetState().actState);

            // The scanner is stopped only when the agent is Aborting or TaskRunning; in any other
            // state Cleanup just sets Idle after OnCleanup succeeds.
            var vRet = AgentReturn.NotPossible;

            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("cleanup called after agent data deallocation in agent dispose method");
                }
                else
                {
                    DebugTrace("去ev.GetState().actState = " + _mainAgent.GetState().actState);
                    vRet = OnCleanup();
                    if (vRet == AgentReturn.OK)
                    {
                        if ((AgentState.Aborting == _mainAgent.GetState().actState) || (AgentState.TaskRunning == _mainAgent.GetState().actState))
                        {
                            // abort thread
                            AbortScannerThread();

                            // stop scan context
                            DebugTrace("scan context stopping!");
                            // Also disposes any abort timer left by Abort, so the timer handler
                            // does not later set Idle a second time.
                            ReleaseScanContext();
                        }

                        // alles clean
                        var vDone = _mainAgent.SetState(AgentState.Idle);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }

            return vRet;
        }


        /// <summary>
        /// Stops without looking at the current state. With no scanner running the events are null,
        /// so AbortScannerThread skips the wait and falls to the hard-abort branch, which only logs
        /// because _scannerThread is null.
        /// </summary>
        public AgentReturn Pause()
        {
            var vRet = AgentReturn.NotPossible;

            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("pause called after agent data deallocation in agent dispose method");
                }
                else
                {
                    vRet = OnPause();
                    if (vRet == AgentReturn.OK)
                    {
                        // abort thread
                        AbortScannerThread();

                        // stop scan context
                        DebugTrace("scan context stopping!");
                        ReleaseScanContext();

                        // agent is now paused
                        _mainAgent.SetState(AgentState.TaskPaused);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
            return vRet;
        }


        /// <summary>
        /// Resume expects an earlier Start, because StartScanner reads startParams.Label. It
        /// creates a fresh T, so only the saved parameters carry over, not the scanner's progress.
        /// </summary>
        public AgentReturn Resume()
        {
            var vRet = AgentReturn.NotPossible;

            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("resume called after agent data deallocation in agent dispose method");
                }
                else
                {
                    vRet = OnResume(_startParams);
                    if (vRet == AgentReturn.OK)
                    {
                        // generate success callback
                        StartScanner(_startParams);
                        var vDone = _mainAgent.SetState(AgentState.TaskRunning);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
            return vRet;
        }


        /// <summary>
        /// Returns at once. The outcome comes later from OnScannerFinished (message 0 while
        /// Aborting) or from OnAbortTimerElapsed. Both take _syncRoot, so they cannot run until
        /// Abort has set Aborting and released the lock.
        /// </summary>
        public AgentReturn Abort()
        {
            var vRet = AgentReturn.NotPossible;

            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("abort called after agent data deallocation in agent dispose method");
                }
                else
                {
                    vRet = OnAbort();
                    if (vRet == AgentReturn.OK)
                    {
                        // generate return by timeout
                        SignalAbort(true);

                        // stop state machine
                        var vDone = _mainAgent.SetState(AgentState.Aborting);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }

            return vRet;
        }


        /// <summary>
        /// Watchdog run on the caller's state snapshot. It is returned unchanged after Dispose or
        /// when actState is not TaskRunning; otherwise it is rewritten to Idle if the scanner is
        /// gone.
        /// </summary>
        public StateChange GetAlive(StateChange state)
        {
            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("getalive called after agent data deallocation in agent dispose method");
                }
                else
                {
                    OnGetAlive();

                    // scanner monitoring
                    if (AgentState.TaskRunning == state.actState)
                    {
                        // Covers a scanner thread that ended without raising ScanMessage, for
                        // example after a message 0 while the agent was not Aborting, and a
                        // context already cleared by ReleaseScanContext.
                        if (_scanner == null || _scannerThread == null || !_scannerThread.IsAlive)
                        {
                            // cleanup immediately because no notification will ever arrive
                            DebugTrace("oops, scan context stopping!");
                            ReleaseScanContext();

                            // stop scan activity !!! or maybe dangerous state
                            var vDone = _mainAgent.SetState(AgentState.Idle);
                            state.actState = AgentState.Idle;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
            return state;
        }


        //human interface
        protected AgentReturn Start(AgentPrio prio, P startParams)
        {
            var vRet = AgentReturn.NotPossible;

            Monitor.Enter(_syncRoot);
            try
            {
                if (_disposed)
                {
                    DebugTrace("start called after agent data deallocation in agent dispose method");
                }
                else
                {
                    // Prio and parameters are stored only after OnStart returns OK, so a refused
                    // start keeps the previous ones.
                    vRet = OnStart(startParams);
                    if (vRet == AgentReturn.OK)
                    {
                        _prio = prio;

                        // memorize resume data
                        _startParams = startParams;

                        StartScanner(startParams);
                        var vDone = _mainAgent.SetState(AgentState.TaskRunning);
                    }
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }

            return vRet;
        }


        /// <summary>
        /// Uses TryEnter so a caller is not held for the abort timeout that Pause or Cleanup can
        /// spend under the lock. With iTimeout 0 it returns false at once if the lock is taken.
        /// Several Sets before the scanner waits collapse into one, because the event is
        /// auto-reset.
        /// </summary>
        protected bool ForceRefresh(int iTimeout)
        {
            var vRet = false;
            if (Monitor.TryEnter(_syncRoot, iTimeout))
            {
                try
                {
                    if (_disposed)
                    {
                        DebugTrace("forcerefresh called after agent data deallocation in agent dispose method");
                    }
                    // refresh only if scanning
                    else if (AgentState.TaskRunning != MainAgent.GetState().actState)
                    {
                        DebugTrace("ForceRefresh for particular agent state ignored");
                    }
                    else if (_forceRefreshEvent != null)
                    {
                        _forceRefreshEvent.Set();
                        vRet = true;
                    }
                    else
                    {
                        DebugTrace("ForceRefresh called without allocated signaling");
                    }
                }
                finally
                {
                    Monitor.Exit(_syncRoot);
                }
            }
            else
            {
                DebugTrace("ForceRefresh called while locked");
            }

            return vRet;
        }


        protected virtual void OnDispose()
        {
        }


        /// <summary>
        /// Any AgentReturn hook that returns something other than OK cancels the base action, and
        /// that value is returned to the caller unchanged.
        /// </summary>
        protected virtual AgentReturn OnInit()
        {
            return AgentReturn.OK;
        }


        protected virtual AgentReturn OnCleanup()
        {
            return AgentReturn.OK;
        }


        protected virtual AgentReturn OnPause()
        {
            return AgentReturn.OK;
        }


        protected virtual AgentReturn OnResume(P startParams)
        {
            return AgentReturn.OK;
        }


        protected virtual AgentReturn OnAbort()
        {
            return AgentReturn.OK;
        }


        protected virtual AgentReturn OnStart(P startParams)
        {
            return AgentReturn.OK;
        }


        /// <summary>
        /// Called at the end of every ReleaseScanContext, including from Dispose and when no scan
        /// ever ran.
        /// </summary>
        protected virtual void OnWorkFinished()
        {
        }


        /// <summary>
        /// Runs on every GetAlive before the watchdog check, under the lock.
        /// </summary>
        protected virtual void OnGetAlive()
        {
        }


        /// SCANNER CALLBACK INTERFACE
        int IThreadScannerSignals.GetPrio()
        {
            // Called from the scanner thread without the lock; the volatile field gives it the
            // latest value.
            return _prio.Prio;
        }


        AutoResetEvent IThreadScannerSignals.AbortMutex()
        {
            // Returns null once ReleaseScanContext has run, so the scanner receives null after any
            // stop.
            return _abortEvent;
        }


        AutoResetEvent IThreadScannerSignals.ForceRefreshMutex()
        {
            return _forceRefreshEvent;
        }


        AutoResetEvent IThreadScannerSignals.WorkFinishedMutex()
        {
            return _workFinishedEvent;
        }


        // PRIVATE
        private void StartScanner(P startParams)
        {
            // A Label of "Net" gives the thread name "THREADSCANNERNet"; a null Label gives
            // "THREADSCANNER".
            var vCaption = string.Concat("THREADSCANNER", startParams.Label != null ? startParams.Label : string.Empty);

            _scanner = new T();

            // Created unsignaled before the thread starts, so the scanner's first calls through
            // the interface already find them.
            _abortEvent = new AutoResetEvent(false);
            _workFinishedEvent = new AutoResetEvent(false);
            _forceRefreshEvent = new AutoResetEvent(false);

            // attach event handler
            _scanner.ScanMessage += new GenericEventHandler<ThreadScannerBase.ScannerMessageEventArgs>(OnScannerFinished);

            // start thread!
            _scannerThread = new Thread(new ParameterizedThreadStart(_scanner.Run));
            _scannerThread.Name = vCaption;
            // A background thread does not keep the process alive if the agent never stops it.
            _scannerThread.IsBackground = true;
            // The parameters reach the scanner's Run method as its object argument.
            _scannerThread.Start(startParams);
        }


        /// <summary>
        /// Runs on a timer thread. The _disposed check comes before the lock because Dispose clears
        /// _mainAgent. Inside the lock it acts only if the agent is still Aborting; if the scanner
        /// reported first, OnScannerFinished has already set Idle.
        /// </summary>
        private void OnAbortTimerElapsed(object sender, ElapsedEventArgs args)
        {
            if (_disposed)
            {
                DebugTrace(string.Format("timeout occured but object is {0} already deallocated, monitoring canceled", GetType().Name));
                return;
            }


            DebugTrace(string.Concat("timed abort triggered by BSP"));

            Monitor.Enter(_syncRoot);
            try
            {
                // stop timer
                StopAbortTimer();

                // if already aborting by main do not cause failure callback
                if (AgentState.Aborting == _mainAgent.GetState().actState)
                {
                    if (AllowThreadAbortOnScanner)
                    {
                        // kill context
                        DebugTrace("abort time elapsed lets abort hard because we are allowed to!");
                        HardAbortScannerThread();
                    }
                    else
                    {
                        DebugTrace("abort time elapsed but we are not allowed to abort!");
                    }

                    // allay context
                    ReleaseScanContext();

                    // aborting object back to INITED state
                    _mainAgent.SetState(AgentState.Idle);
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }

            DebugTrace(string.Concat("timed abort core processed"));
        }


        /// <summary>
        /// SignalAndWait sets the abort event and waits up to GetAbortTimeout milliseconds for the
        /// scanner to set the work-finished event, returning false on timeout. Callers hold the
        /// lock throughout, so a ScanMessage raised meanwhile waits in OnScannerFinished until this
        /// returns.
        /// </summary>
        private void AbortScannerThread()
        {
            DebugTrace(string.Concat("thread aborting!"));

            var vSucc = false;
            if (_abortEvent != null && _workFinishedEvent != null)
            {
                vSucc = WaitHandle.SignalAndWait(_abortEvent, _workFinishedEvent, _mainAgent.GetAbortTimeout(), false);
            }
            else
            {
                DebugTrace("thread stopping denied because thread already terminated");
            }

            if (vSucc)
            {
                DebugTrace("successfully aborted thread! waiting for join...");
            }
            else
            {
                if (AllowThreadAbortOnScanner)
                {
                    DebugTrace("processing hard thread abort now!");
                    HardAbortScannerThread();
                }
                else
                {
                    DebugTrace("processing stop signal on thread is not possible, hoping it will abort itself!");
                }
            }

            DebugTrace(string.Concat("thread aborted!"));
        }


        private void SignalAbort(bool timed)
        {
            // An untimed call does nothing. With an abort timeout of 5000, OnAbortTimerElapsed
            // runs after 5 seconds unless StopAbortTimer runs first.
            if (timed)
            {
                var iRetMs = _mainAgent.GetAbortTimeout();
                _abortTimer = new System.Timers.Timer(iRetMs);
                _abortTimer.Elapsed += new ElapsedEventHandler(OnAbortTimerElapsed);
                _abortTimer.AutoReset = false;
                _abortTimer.Enabled = true;

                if (_abortEvent != null)
                {
                    var success = _abortEvent.Set();
                }
                else
                {
                    DebugTrace("stopping not possible because thread already terminated");
                }
            }
        }


        /// <summary>
        /// Thread.Abort is followed by a Join of at most _joinTimeout (100 ms). Only
        /// ThreadStateException and SecurityException are caught and logged.
        /// </summary>
        private void HardAbortScannerThread()
        {
            try
            {
                if (_scannerThread != null)
                {
                    _scannerThread.Abort();
                    // join abort failed!
                    if (!_scannerThread.Join(_joinTimeout))
                    {
                        DebugTrace("join timeout on abort thread, problem with system call on agent detected!");
                    }
                }
                else
                {
                    DebugTrace("hard thread abort aborted because pointer null");
                }
            }
            catch (ThreadStateException)
            {
                DebugTrace("Thread couldn't be stopped because thread state is invalid!");
            }
            catch (SecurityException)
            {
                DebugTrace("Thread couldn't be stopped because client our security policy insufficient!");
            }
        }


        /// <summary>
        /// Each step checks for null, so repeated calls are harmless apart from running
        /// OnWorkFinished again. The events are closed even if the scanner thread is still running;
        /// afterwards the interface hands it null.
        /// </summary>
        private void ReleaseScanContext()
        {
            if (_abortEvent != null)
            {
                _abortEvent.Close();
                _abortEvent = null;
            }

            if (_forceRefreshEvent != null)
            {
                _forceRefreshEvent.Close();
                _forceRefreshEvent = null;
            }

            if (_workFinishedEvent != null)
            {
                _workFinishedEvent.Close();
                _workFinishedEvent = null;
            }

            if (_scanner != null)
            {
                // A newly built delegate removes the handler that StartScanner added, because
                // delegates compare by target and method.
                _scanner.ScanMessage -= new GenericEventHandler<ThreadScannerBase.ScannerMessageEventArgs>(OnScannerFinished);
            }

            _scannerThread = null;
            _scanner = null;

            // safety
            StopAbortTimer();

            OnWorkFinished();
        }


        [Conditional("DEBUG_OUT")]
        private void DebugTrace(string message)
        {
            MTraceBase.Trace(string.Format("[AGENT]{0}-{1}: {2}", _caller, _shortUUID, message));
        }


        /// <summary>
        /// Message 0 means the scanner ended normally. It releases the context only while Aborting;
        /// in other states the context stays, and the next GetAlive sees the dead thread. Any other
        /// value is forwarded to SetLastError, and the agent is set to Idle.
        /// </summary>
        internal void OnScannerFinished(ThreadScannerBase.ScannerMessageEventArgs e)
        {
            if (_disposed)
            {
                DebugTrace(string.Format("threadfinished called although object {0} is deallocating though monitoring is aborted", e.Message.ToString()));
                return;
            }

            Monitor.Enter(_syncRoot);
            try
            {
                // Runs first for every message, so a report that arrives before the timer fires
                // always cancels the timed abort.
                StopAbortTimer();

                if (0 == e.Message)
                {
                    // no aborting by callers abort context
                    if (AgentState.Aborting == MainAgent.GetState().actState)
                    {
                        DebugTrace("saw abort success!");
                        ReleaseScanContext();

                        // no need for main agent notification, do nothing !
                        MainAgent.SetState(AgentState.Idle);
                    }
                }
                else
                {
                    DebugTrace("generate fail notification for agent " + e.Message.ToString());
                    ReleaseScanContext();

                    // forward remote error
                    MainAgent.SetLastError(e.Message);

                    // agent failure, notify main agent
                    var vDone = MainAgent.SetState(AgentState.Idle);
                }
            }
            finally
            {
                Monitor.Exit(_syncRoot);
            }
        }


        /// <summary>
        /// Disables the timer, detaches the handler, disposes the timer and clears the field; does
        /// nothing when no timer is pending.
        /// </summary>
        private void StopAbortTimer()
        {
            if (_abortTimer != null)
            {
                _abortTimer.Enabled = false;
                _abortTimer.Elapsed -= OnAbortTimerElapsed;
                _abortTimer.Dispose();
                _abortTimer = null;
            }
        }
    }
}
