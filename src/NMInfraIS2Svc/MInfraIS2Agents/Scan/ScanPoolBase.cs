/*
 * Runs a pool of named worker threads for a scanning agent and keeps the parent agent's state in
 * step with them. The lifecycle calls Init, Start, Pause, Resume, Abort and Cleanup take
 * workersLock, return early once disposed, and ask a virtual On* hook whether to go on. Only when
 * the hook returns OK do they start, signal or dispose workers and then call SetState. Workers
 * report back through HandleWorkerFinished, which picks the next state, and a finished master
 * worker ends the whole run. Stopping has two stages: StopAllWorkers signals the workers and arms
 * a one-shot timer, and the timer's handler force-aborts them if the agent is still Aborting.
 */
#define EXT_DEBUGOUT
#define DEBUG_OUT

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using App.Infrastructure;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;

namespace MInfraIS2Agents.Scan
{
    public partial class ScanPoolBase<C> : IPoolScannerSignals, IDisposable
        where C : IAgentBaseCallback
    {
        //*********************************************************************
        // variables
        //*********************************************************************

        // parent
        private IAgentBaseMainProtected<C> mainAgent;

        // short version of uuid
        private readonly string shortSessionId;

        // timer to clean up after workers
        private System.Timers.Timer retryTimer;

        // for debugging purposes
        private readonly string callerName;

        // priority of agent
        private volatile AgentPrio currentPrio = new AgentPrio(1);

        /// <summary>
        /// Guards workerMap, retryTimer and every state transition. All private helpers that touch
        /// workerMap expect the caller to hold it already. Monitor is reentrant, so a nested call
        /// on the same thread does not block.
        /// </summary>
        private object workersLock = new object();

        /// <summary>
        /// time budget in milliseconds for aborted workers to terminate
        /// </summary>
        private int abortTimeoutMs = 100;

        /// <summary>
        /// When false, a timeout in WaitForWorkersToStop or the retry timer is only traced, and
        /// workers that did not stop are left running instead of being aborted.
        /// </summary>
        private bool allowThreadAbort = true;

        /// <summary>
        /// workers
        /// </summary>
        private Dictionary<string, IWorkerControl> workerMap;

        /// <summary>
        /// Set last, inside the lock, by Dispose. Every entry point checks it only after taking the
        /// lock, so a call waiting on the lock during Dispose sees true and does nothing.
        /// </summary>
        protected volatile bool _disposed = false;


        //*********************************************************************
        // public
        //*********************************************************************

        /// <summary>
        /// constructor to initialize the agent internals
        /// </summary>
        public ScanPoolBase(IAgentBaseMainProtected<C> mainAgent, string caller)
        {
            TraceMessage("ctor");

            // save magent
            this.mainAgent = mainAgent;

            // get the short version of the uuid
            shortSessionId = mainAgent.GetShortSessionID();

            // for debugging purposes
            callerName = caller;
        }

        //*********************************************************************
        // protected properties
        //*********************************************************************

        protected AgentPrio Prio
        {
            // currentPrio can be volatile only because AgentPrio is a reference type, so readers
            // outside the lock, such as GetPrio, see the latest object.
            get { return currentPrio; }
        }

        protected IAgentBaseMainProtected<C> MainAgent
        {
            get { return mainAgent; }
        }

        protected string ShortUUID
        {
            get { return shortSessionId; }
        }


        /// <summary>
        /// Not synchronised. It is read only inside locked paths, so a change takes effect at the
        /// next timeout handling.
        /// </summary>
        protected bool AllowThreadAbortOnScanner
        {
            get { return allowThreadAbort; }
            set { allowThreadAbort = value; }
        }

        /// <summary>
        /// Builds a snapshot copy under the lock, so callers can enumerate it without holding
        /// workersLock or racing Register/Unregister. The worker objects themselves are shared, not
        /// copied. Before Init, or after the workers are disposed (workerMap null), it returns an
        /// empty dictionary.
        /// </summary>
        protected Dictionary<string, IScanPoolWorker> Workers
        {
            get
            {
                Dictionary<string, IScanPoolWorker> resultSet = new Dictionary<string, IScanPoolWorker>();
                Monitor.Enter(workersLock);
                try
                {
                    if (workerMap != null)
                    {
                        foreach (KeyValuePair<string, IWorkerControl> pair in workerMap)
                        {
                            // The add compiles because an IWorkerControl is also an
                            // IScanPoolWorker, so derived classes see the narrower interface only.
                            resultSet.Add(pair.Key, pair.Value);
                        }
                    }

                }
                finally
                {
                    Monitor.Exit(workersLock);
                }
                return resultSet;
            }
        }

        //*********************************************************************
        // public methods
        //*********************************************************************
        #region [public methods]

        //*********************************************************************
        #region [finalize and dispose]

        public void Dispose()
        {
            // The order matters. OnDispose runs while workers still exist, FinishWork(true) then
            // disposes them and nulls workerMap, and only then is the parent reference dropped and
            // _disposed raised. There is no disposed check here, so a second Dispose runs
            // OnDispose and OnWorkFinished again but finds no workers.
            TraceMessage("Dispose");
            Monitor.Enter(workersLock);
            try
            {
                OnDispose();
                FinishWork(true);
                ClearMainAgent();
                _disposed = true;
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
        }

        private void ClearMainAgent()
        {
            // For this interface type, default is null, which releases the parent. The other entry
            // points then stop at the _disposed check.
            mainAgent = default(IAgentBaseMainProtected<C>);
        }

        #endregion [finalize and dispose]

        //*********************************************************************
        #region [agent specific]

        public void ChangePrio(AgentPrio prio)
        {
            // Allowed in any state except disposed. The new value is visible to workers through
            // IPoolScannerSignals.GetPrio, and the parent is told via SetPrioSuccess.
            TraceMessage("ChangePrio");
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return;
                }

                // Replaced inside the lock so that SetPrioSuccess reports the same object just
                // stored.
                currentPrio = prio;
                mainAgent.SetPrioSuccess(Prio);
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
        }

        /// <summary>
        /// The result starts as NotPossible, so a disposed pool reports NotPossible without calling
        /// OnInit.
        /// </summary>
        public AgentReturn Init()
        {
            TraceMessage("Init [actState=" + mainAgent.GetState().actState);

            // first assume everything goes smoothly
            AgentReturn returnValue = AgentReturn.NotPossible;
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                // On OK, a new empty workerMap replaces any previous one and the agent becomes
                // Idle. Workers therefore have to be registered after Init, because RegisterWorker
                // refuses while workerMap is null.
                returnValue = OnInit();
                // check if ok
                if (returnValue == AgentReturn.OK)
                {
                    // reinitialize internals
                    workerMap = new Dictionary<string, IWorkerControl>();
                    // set new Devstat
                    bool success = mainAgent.SetState(AgentState.Idle);
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        public AgentReturn Cleanup()
        {
            TraceMessage("Cleanup [actState=" + mainAgent.GetState().actState);

            // first assume everything goes smoothly
            AgentReturn returnValue = AgentReturn.NotPossible;

            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                // When OnCleanup agrees and the agent is TaskRunning or Aborting, it first blocks
                // in WaitForWorkersToStop with the lock held. Worker finish notifications arriving
                // on other threads wait behind it. All workers are then disposed, workerMap
                // becomes null and the state becomes NotInit, so another Init is needed before new
                // registrations.
                returnValue = OnCleanup();
                // check if ok
                if (returnValue == AgentReturn.OK)
                {
                    // check if running or aborted
                    if ((mainAgent.GetState().actState == AgentState.TaskRunning)
                        || (mainAgent.GetState().actState == AgentState.Aborting))
                    {
                        // wait for all thread to finish
                        WaitForWorkersToStop();
                    }
                    // Traced on both paths, whether or not a wait took place.
                    TraceMessage("agent aborted");

                    // cleanup internals
                    FinishWork(true);

                    // set new Devstat
                    bool success = mainAgent.SetState(AgentState.NotInit);
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        public AgentReturn Pause()
        {
            TraceMessage("Pause [actState=" + mainAgent.GetState().actState);

            // first assume everything goes smoothly
            AgentReturn returnValue = AgentReturn.NotPossible;

            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                // On OK, it waits for the running workers, then calls FinishWork(false). That
                // keeps them registered, so Resume or Start can initialize the same workers again,
                // and the state becomes TaskPaused.
                returnValue = OnPause();
                // check if ok
                if (returnValue == AgentReturn.OK)
                {
                    // wait for all thread to finish
                    WaitForWorkersToStop();

                    TraceMessage("workers stopped");

                    // check internals
                    FinishWork(false);

                    // set new Devstat
                    mainAgent.SetState(AgentState.TaskPaused);
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        public AgentReturn Resume()
        {
            TraceMessage("Resume [actState=" + mainAgent.GetState().actState);

            // first assume everything goes smoothly
            AgentReturn returnValue = AgentReturn.NotPossible;

            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                // AreAllWorkersStopped initializes every idle worker. It returns false when there
                // are no workers or when one fails to start.
                returnValue = OnResume();
                // check if ok
                if (returnValue == AgentReturn.OK)
                {
                    // start all utilized workers
                    if (!AreAllWorkersStopped())
                    {
                        // obviously no workers  
                        returnValue = AgentReturn.NotPossible;
                        // On that failure the call reports NotPossible, signals the workers that
                        // did start and runs FinishWork(false). The agent state is not changed on
                        // this path.
                        TraceDebugMessage("No work to do. Prepare to abort");
                        StopAllWorkers();
                        FinishWork(false);
                    }
                    else
                    {
                        // set new Devstat
                        bool success = mainAgent.SetState(AgentState.TaskRunning);
                    }
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        public AgentReturn Abort()
        {
            TraceMessage("Abort [actState=" + mainAgent.GetState().actState);

            // first assume everything goes smoothly
            AgentReturn returnValue = AgentReturn.NotPossible;

            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                // On OK, running workers are only signalled, not waited for. The run later ends
                // either in HandleWorkerFinished, when the last worker stops while Aborting, or in
                // OnRetryElapsed after GetAbortTimeout milliseconds. Both set Idle.
                returnValue = OnAbort();
                // check if ok
                if (returnValue == AgentReturn.OK)
                {
                    // signal all workers to stop
                    StopAllWorkers();

                    // set new Devstat
                    bool success = mainAgent.SetState(AgentState.Aborting);
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        /// <summary>
        /// The decision uses the caller's state argument, not the agent's own state. If that says
        /// TaskRunning but no worker is running, all workers are disposed and NotInit is written
        /// both to the agent and to the returned state. A disposed pool returns the argument
        /// unchanged.
        /// </summary>
        public StateChange GetAlive(StateChange state)
        {
            TraceMessage("GetAlive [actState=" + mainAgent.GetState().actState);
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return state;
                }

                OnGetAlive();

                if (state.actState == AgentState.TaskRunning)
                {
                    if (!HasRunningWorkers())
                    {
                        // no thread running
                        TraceDebugMessage("No work to do. Prepare to pause/abort");
                        // Passing true disposes every worker and nulls workerMap, so the next run
                        // needs Init and new registrations.
                        FinishWork(true);

                        // we have to change the state internal
                        bool success = mainAgent.SetState(AgentState.NotInit);

                        // reset state for alive
                        state.actState = AgentState.NotInit;
                    }
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return state;
        }
        #endregion [agent specific]

        //*********************************************************************
        #region [worker specific]

        protected bool RegisterWorker<T, P>(string workerId, bool isMasterWorker, P startParams)
            where T : PoolScannerBase, new()
            where P : PoolScannerStartParams
        {
            // Registration needs: not disposed, agent not NotInit, a non-empty id, workerMap
            // created by Init, and an id not yet present. Each failed check returns false. A new
            // PoolWorkerThread is wired to HandleWorkerFinished before it is added.
            TraceMessage(String.Format("RegisterWorker [workerId={0}, actState={1}]", workerId, mainAgent.GetState().actState));
            bool returnValue = false;
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                if (mainAgent.GetState().actState == AgentState.NotInit)
                {
                    TraceDebugMessage("No work to start!");
                    return returnValue;
                }

                // workerId must be something
                if (String.IsNullOrEmpty(workerId))
                {
                    TraceDebugMessage("Invalid WorkerId!");
                    return returnValue;
                }

                if (workerMap == null)
                {
                    TraceDebugMessage("Workers not intialized");
                    return returnValue;
                }

                // is worker already registered
                if (workerMap.ContainsKey(workerId))
                {
                    TraceDebugMessage("Worker was already registered");
                    return returnValue;
                }

                // create new worker and save in
                IWorkerControl newWorker = new PoolWorkerThread<T, P>(workerId, isMasterWorker, startParams, callerName);
                // subscribe handler for event
                newWorker.MessageReceived += new GenericEventHandler<WorkerEventArgs>(HandleWorkerFinished);
                // The key is the worker's own WorkerId, while the duplicate check above used the
                // workerId argument.
                workerMap.Add(newWorker.WorkerId, newWorker);

                // check state of agent
                if (mainAgent.GetState().actState == AgentState.TaskRunning)
                {
                    // let the newWorker scan
                    OnWorkerStart(newWorker);
                    // Only while TaskRunning is the new worker started at once. Otherwise it waits
                    // for Start or Resume. A failed start of a master worker tears down the whole
                    // run to NotInit. A failed non-master start is ignored.
                    if (!newWorker.Initialize())
                    {
                        // start of process was not successfull, handle master shutdown
                        if (newWorker.IsMasterWorker)
                        {
                            TraceDebugMessage("Prepare to abort");
                            StopAllWorkers();
                            FinishWork(true);

                            // set state to uninitialized since we are not running anymore
                            mainAgent.SetState(AgentState.NotInit);
                        }
                    }
                }
                // True means registered, even if starting the worker failed.
                returnValue = true;
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        protected bool UnregisterWorker(string workerId)
        {
            // Unregistering is idempotent: an unknown id counts as success. A running worker is
            // refused, so it must be stopped and finished first.
            TraceMessage(String.Format("UnregisterWorker [workerId={0}, actState={1}]", workerId, mainAgent.GetState().actState));
            bool success = false;
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return success;
                }

                if (mainAgent.GetState().actState == AgentState.NotInit)
                {
                    TraceDebugMessage("No work registered.");
                    return success;
                }

                // workerId must be something
                if (String.IsNullOrEmpty(workerId))
                {
                    TraceDebugMessage("Invalid WorkerId");
                    return success;
                }

                if (workerMap == null)
                {
                    TraceDebugMessage("Workers not intialized");
                    return success;
                }

                // is worker registered
                if (!workerMap.ContainsKey(workerId))
                {
                    TraceDebugMessage("Worker was not registered");
                    // Returns true because the goal, the id being absent, already holds.
                    success = true;
                    return success;
                }

                // get the right worker
                IWorkerControl worker = workerMap[workerId];
                // The handler is removed before Dispose, so later events from this worker no
                // longer reach HandleWorkerFinished. Removing a new delegate instance works
                // because delegates compare equal by target and method.
                if (worker.IsRunning)
                {
                    TraceDebugMessage("Worker is still running, abort");
                    return success;
                }

                // disengage event handler
                worker.MessageReceived -= new GenericEventHandler<WorkerEventArgs>(HandleWorkerFinished);
                ((IDisposable)worker).Dispose();

                // remove worker
                success = workerMap.Remove(workerId);
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return success;
        }

        protected bool StartWorker(string workerId)
        {
            // Only valid while TaskRunning and for a registered id. A worker that is already
            // running counts as success.
            TraceMessage(String.Format("StartWorker [workerId={0}, actState={1}]", workerId, mainAgent.GetState().actState));
            bool success = false;
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return success;
                }

                if (mainAgent.GetState().actState != AgentState.TaskRunning)
                {
                    TraceDebugMessage("No work available");
                    return success;
                }

                // workerId must be something
                if (String.IsNullOrEmpty(workerId))
                {
                    TraceDebugMessage("Invalid WorkerId");
                    return success;
                }

                if (workerMap == null)
                {
                    TraceDebugMessage("Workers not intialized");
                    return success;
                }

                // is worker registered
                if (!workerMap.ContainsKey(workerId))
                {
                    TraceDebugMessage("Worker is not registered");
                    return success;
                }

                // get the right worker
                IWorkerControl worker = workerMap[workerId];
                if (worker.IsRunning)
                {
                    TraceDebugMessage("Worker is running alrady");
                    // Reports success because the requested outcome, a running worker, already
                    // holds.
                    success = true;
                    return success;
                }

                // A master worker that is not running cannot be restarted here. Only
                // RegisterWorker, Start or Resume start it.
                if (worker.IsMasterWorker)
                {
                    TraceDebugMessage("Master worker is running");
                    return success;
                }
                else
                {
                    // let the newWorker scan
                    OnWorkerStart(worker);
                    // OnWorkerStart always runs before Initialize, matching the other start paths,
                    // and Initialize's result is returned.
                    success = worker.Initialize();
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return success;
        }

        protected bool StopWorker(string workerId)
        {
            // Only while TaskRunning. The master worker is refused, and a registered worker that
            // is not running returns false.
            TraceMessage(String.Format("StopWorker [workerId={0}, actState={1}]", workerId, mainAgent.GetState().actState));
            bool success = false;
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return success;
                }

                // do not stop if not active
                if (AgentState.TaskRunning != mainAgent.GetState().actState)
                {
                    TraceDebugMessage("No work available");
                    return success;
                }

                // workerId must be something
                if (String.IsNullOrEmpty(workerId))
                {
                    TraceDebugMessage("Invalid WorkerId");
                    return success;
                }

                if (workerMap == null)
                {
                    TraceDebugMessage("Workers not intialized");
                    return success;
                }

                // is worker registered
                if (!workerMap.ContainsKey(workerId))
                {
                    TraceDebugMessage("Worker is not registered");
                    // don't know why, but seems to be ok (maybe already unregistered)
                    success = true;
                    // An unknown id returns true, the same as in UnregisterWorker.
                    return success;
                }

                // get the right worker
                IWorkerControl worker = workerMap[workerId];
                if (worker.IsMasterWorker)
                {
                    TraceDebugMessage("Master worker could not be stopped");
                    return success;
                }

                // is worker still running
                if (!worker.IsRunning)
                {
                    TraceDebugMessage("Worker not running");
                    return success;
                }

                // The call alone signals the worker, the same way StopAllWorkers uses it. The
                // returned event is ignored and nothing waits for the worker to end.
                worker.GetWakeEvent();
                success = true;
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return success;
        }

        protected AgentReturn Start(AgentPrio prio)
        {
            // Works like Resume, but stores the priority first so that workers started below
            // already see it through GetPrio.
            TraceMessage("Start [actState=" + mainAgent.GetState().actState);

            // first assume everything goes smoothly
            AgentReturn returnValue = AgentReturn.NotPossible;

            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage("agent already disposed");
                    return returnValue;
                }

                returnValue = OnStart();
                // check if ok
                if (returnValue == AgentReturn.OK)
                {
                    // Stored before the workers start, and kept even if starting them fails.
                    currentPrio = prio;

                    // start all utilized workers
                    if (!AreAllWorkersStopped())
                    {
                        returnValue = AgentReturn.NotPossible;
                        TraceDebugMessage("No work to do. Prepare to abort");
                        StopAllWorkers();
                        FinishWork(false);
                    }
                    else
                    {
                        // set new Devstat
                        bool success = mainAgent.SetState(AgentState.TaskRunning);
                    }
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            return returnValue;
        }

        protected bool SendCommand(object command, int iTimeout)
        {
            // TryEnter waits at most iTimeout milliseconds for the lock. On timeout it returns
            // false without sending anything.
            TraceMessage("SendCommand [actState=" + mainAgent.GetState().actState);
            bool success = false;

            // Despite the helper's name, the action returns true, so every running worker gets the
            // command queued and not only the first.
            if (Monitor.TryEnter(workersLock, iTimeout))
            {
                try
                {
                    //check state if disposed
                    if (_disposed)
                    {
                        TraceDebugMessage("agent already disposed");
                        return success;
                    }

                    if (AgentState.TaskRunning != MainAgent.GetState().actState)
                    {
                        TraceDebugMessage("No work available");
                        return success;
                    }

                    // pass the command to every running worker
                    ProcessFirstMatch(delegate(IWorkerControl worker) { return worker.IsRunning; },
                        delegate(IWorkerControl worker)
                        {
                            worker.EnqueueMessage(command);
                            return true;
                        });
                    // True once the agent is running, even if no worker was running to receive the
                    // command.
                    success = true;
                }
                finally
                {
                    Monitor.Exit(workersLock);
                }
            }
            else
            {
                TraceDebugMessage("SendCommand could not acquire lock");
            }
            return success;
        }


        #endregion [worker specific]

        #endregion [public methods]

        //*********************************************************************
        // protected methods
        //*********************************************************************
        #region [protected methods]

        /// <summary>
        /// Gives the possibility to cleanup derived classes before destruction of all internals
        /// </summary>
        protected virtual void OnDispose()
        {
            // override me
        }


        /// <summary>
        /// called before execution for initializing
        /// </summary>
        /// <returns></returns>
        protected virtual AgentReturn OnInit()
        {
            // override me
            return AgentReturn.OK;
        }


        /// <summary>
        /// called for destruction and before execution of cleanup of parent agent
        /// </summary>
        protected virtual AgentReturn OnCleanup()
        {
            // override me
            return AgentReturn.OK;
        }


        /// <summary>
        /// called to suspend execution 
        /// </summary>
        protected virtual AgentReturn OnPause()
        {
            // override me
            return AgentReturn.OK;
        }


        /// <summary>
        /// Like every On* hook, it is called while workersLock is held. Any result other than OK
        /// cancels the transition before workers or agent state are touched.
        /// </summary>
        protected virtual AgentReturn OnResume()
        {
            // override me
            return AgentReturn.OK;
        }


        /// <summary>
        /// Returning non-OK leaves the workers running and the state unchanged.
        /// </summary>
        protected virtual AgentReturn OnAbort()
        {
            // override me
            return AgentReturn.OK;
        }

        /// <summary>
        /// Called before the priority is stored. Returning non-OK leaves the previous priority in
        /// place.
        /// </summary>
        protected virtual AgentReturn OnStart()
        {
            // override me
            return AgentReturn.OK;
        }

        /// <summary>
        /// Runs at the end of each FinishWork. When aborting, it runs after all workers have been
        /// disposed and workerMap has been nulled.
        /// </summary>
        protected virtual void OnWorkFinished()
        {
            // override me
        }

        /// <summary>
        /// Called on each GetAlive before the running check, with the lock held.
        /// </summary>
        protected virtual void OnGetAlive()
        {
            // override me
        }


        /// <summary>
        /// Called just before Initialize on every start path: RegisterWorker, StartWorker and
        /// AreAllWorkersStopped.
        /// </summary>
        protected virtual void OnWorkerStart(IScanPoolWorker worker)
        {
            // override me
        }


        /// <summary>
        /// Receives the worker's MessageCode. For a master worker, 0 is treated as a normal end and
        /// other values as an error.
        /// </summary>
        protected virtual void OnWorkerFinished(IScanPoolWorker worker, int error)
        {
            // override me
        }

        #endregion [protected methods]


        #region IPoolScannerSignals Members

        /// <summary>
        /// Read without the lock, relying on currentPrio being volatile.
        /// </summary>
        int IPoolScannerSignals.GetPrio()
        {
            return currentPrio.Prio;
        }

        #endregion


        //*********************************************************************
        // private helper methods
        //*********************************************************************
        #region [private methods]

        private bool AreAllWorkersStopped()
        {
            // Returns true only when at least one worker exists and every idle worker started.
            // Workers are tried in dictionary enumeration order and the loop stops at the first
            // failed Initialize. With idle A, B and C where B fails, A is started, C is never
            // tried, and the result is false.
            bool allOK = true;
            // check if any worker utilized
            if (workerMap == null)
            {
                TraceDebugMessage("no worker utilized");
                return false;
            }
            else if (workerMap.Count <= 0)
            {
                TraceDebugMessage("no worker utilized");
                return false;
            }

            // we have workers, try to start each idle worker
            ProcessFirstMatch(delegate(IWorkerControl worker) { return !worker.IsRunning; },
                delegate(IWorkerControl worker)
                {
                    // let the worker scan
                    OnWorkerStart(worker);
                    // Returning false ends the pass, so no further workers are started after a
                    // failure.
                    if (!worker.Initialize())
                    {
                        // this is even an error
                        allOK = false;
                        return false;
                    }
                    return true;
                });

            return allOK;
        }


        //*********************************************************************
        /// <summary>
        /// we want to call handler of child
        /// worker finished event
        /// </summary>
        /// <param name="e"></param>
        internal void HandleWorkerFinished(WorkerEventArgs e)
        {
            // Runs on the worker's thread and takes the lock, so it waits while a lifecycle call
            // holds it. The derived hook is called first, and then the current agent state decides
            // what follows.
            TraceMessage("OnWorkerFinished [worker=" + e.Worker.WorkerId + ", " + e.MessageCode);
            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    TraceDebugMessage(String.Format("agent already disposed [error={0}]", e.MessageCode.ToString()));
                    return;
                }

                IWorkerControl worker = null;
                if (e == null)
                {
                    TraceDebugMessage("Invalid parameter");
                }
                else if (e.Worker == null)
                {
                    TraceDebugMessage("Invalid parameter");
                }
                else
                {
                    worker = e.Worker;
                    OnWorkerFinished(worker, e.MessageCode);

                    // In NotInit, Idle or TaskPaused the run is already wound down, so only the
                    // hook runs.
                    AgentState devState = mainAgent.GetState().actState;
                    if ((AgentState.NotInit == devState)
                        || (AgentState.Idle == devState)
                        || (AgentState.TaskPaused == devState))
                    {
                        TraceMessage(String.Format("Cleanup already done or not active: {0}", devState));
                    }
                    else if (AgentState.Aborting == devState)
                    {
                        TraceMessage(String.Format("Startup again if necessary: {0}", devState));
                        // While Aborting, the last worker to stop completes the abort: workers
                        // stay registered and the state becomes Idle. Earlier finishers change
                        // nothing.
                        if (!HasRunningWorkers())
                        {
                            TraceMessage("No worker running anymore");
                            FinishWork(false);
                            // set new Devstat
                            bool k = MainAgent.SetState(AgentState.Idle);
                        }
                    }
                    else if (worker != null && worker.IsMasterWorker)
                    {
                        // important for safe state
                        StopAllWorkers();

                        // The other workers are signalled first. A code of 0 returns the agent to
                        // Idle and keeps the workers registered for another Start.
                        if (e.MessageCode == 0)
                        {
                            // begin the entire procedure again
                            TraceDebugMessage(String.Format("master worker all right {0}", worker.WorkerId));
                            FinishWork(false);
                            MainAgent.SetState(AgentState.Idle);
                        }
                        else
                        {
                            TraceDebugMessage(String.Format("masterworker not all right {0}", e.MessageCode.ToString()));
                            // On a master error, all workers are disposed, the code is passed to
                            // SetLastError and the session is reset to NotInit, which requires
                            // Init again.
                            FinishWork(true);
                            MainAgent.SetLastError(e.MessageCode);
                            // we treat these an abnormal events, so we
                            // reset this session
                            MainAgent.SetState(AgentState.NotInit);
                        }
                    }
                    else
                    {
                        // For a non-master worker outside Aborting, the run ends, set to Idle,
                        // only once no worker is still running.
                        if (!HasRunningWorkers())
                        {
                            TraceMessage("No worker running anymore");
                            FinishWork(false);
                            // set new Devstat
                            bool success = MainAgent.SetState(AgentState.Idle);
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            TraceMessage("OnWorkerFinished out");
        }

        /// <summary>
        /// Any earlier timer is stopped first, so at most one retry timer exists.
        /// </summary>
        private void StartRetryTimer(int timeout)
        {
            StopRetryTimer();

            // The interval is in milliseconds. System.Timers.Timer throws ArgumentException for an
            // interval of 0 or less, so GetAbortTimeout must be positive. With AutoReset false,
            // Elapsed fires once on a thread-pool thread.
            retryTimer = new System.Timers.Timer(timeout);
            retryTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnRetryElapsed);
            // we want the timer to run only once 
            retryTimer.AutoReset = false;

            // let the timer fire the desired period
            retryTimer.Enabled = true;
        }


        /// <summary>
        /// Runs on a thread-pool thread and competes for the lock with the lifecycle calls. It acts
        /// only if the agent is still Aborting. If HandleWorkerFinished has already moved on, it
        /// only frees the timer.
        /// </summary>
        private void OnRetryElapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            TraceMessage("TaskTimer_Tick");

            Monitor.Enter(workersLock);
            try
            {
                //check state if disposed
                if (_disposed)
                {
                    // workers are aborted/cleanuped anyway if agent is disposed
                    TraceDebugMessage(String.Format("agent has been disposed"));
                    return;
                }

                // free all space
                StopRetryTimer();

                // only act if the agent was aborted
                if (AgentState.Aborting == mainAgent.GetState().actState)
                {
                    // Abort and join when allowed. Otherwise the workers are left running, but the
                    // state still moves to Idle below.
                    if (allowThreadAbort)
                    {
                        TraceDebugMessage("WaitingForWorkers after timer success");
                        ForceStopWorkers();
                    }
                    else
                    {
                        TraceDebugMessage("AbortAllWorkers");
                    }

                    // no real target state necessary, device specific
                    FinishWork(false);

                    // Idle keeps the workers registered, so a later Start can run them again.
                    bool success = mainAgent.SetState(AgentState.Idle);
                }
            }
            finally
            {
                Monitor.Exit(workersLock);
            }
            TraceMessage("TaskTimer_Tick out");
        }

        /// <summary>
        /// Collects an event from each running worker. GetWakeEvent also signals it to stop, as in
        /// StopWorker. It then waits up to GetAbortTimeout milliseconds for all of them. With no
        /// running workers, nothing is waited on and retVal stays true.
        /// </summary>
        private void WaitForWorkersToStop()
        {
            TraceMessage("WaitingForWorkers got timeout");
            bool retVal = true;

            // we have to trigger on all running workers
            List<WaitHandle> waitHandles = new List<WaitHandle>();

            // collect waithandles
            ProcessFirstMatch(delegate(IWorkerControl worker) { return worker.IsRunning; },
                delegate(IWorkerControl worker)
                {
                    // A worker that returns no event is still signalled but is not waited for.
                    AutoResetEvent finished = worker.GetWakeEvent();
                    if (finished != null)
                    {
                        waitHandles.Add(finished);
                    }
                    return true;
                });

            // wait for all wait handles
            if (waitHandles.Count > 0)
            {
                // WaitHandle.WaitAll accepts at most 64 handles and returns false on timeout.
                retVal = WaitHandle.WaitAll(waitHandles.ToArray(), mainAgent.GetAbortTimeout());
            }

            // what if we missed it ?!?!?
            if (retVal == false)
            {
                // On timeout, running workers are force-aborted only when allowThreadAbort permits
                // it.
                if (allowThreadAbort)
                {
                    TraceDebugMessage("AbortAllWorkers after timer success");
                    ForceStopWorkers();
                }
                else
                {
                    // Do not abort worker thread since it may end up in a
                    // inconsistent internal state which could cause exceptions.
                    // Some worker threads may not quit in predefined time because of
                    // longrunning method calls (i.e.: close socket within 5 seconds)
                    TraceDebugMessage("WorkerStopOrAbort after timer expired");
                }
            }
            TraceMessage("WaitingForWorkers out");
        }

        /// <summary>
        /// The timer is armed before signalling, so the abort deadline counts from the moment the
        /// stop begins. The signals do not wait, and OnRetryElapsed finishes the job if the agent
        /// is still Aborting then.
        /// </summary>
        private void StopAllWorkers()
        {
            TraceMessage("Stopping all workers");
            int timeout = mainAgent.GetAbortTimeout();
            // GetAbortTimeout is read again for every stop, so parent changes apply to the next
            // abort.
            StartRetryTimer(timeout);

            ProcessFirstMatch(delegate(IWorkerControl worker) { return worker.IsRunning; },
                delegate(IWorkerControl worker)
                {
                    worker.GetWakeEvent();
                    return true;
                });
            TraceMessage("Stopping all workers out");
        }

        /// <summary>
        /// Two passes: first abort each running worker, then join every registered worker against
        /// one shared budget of abortTimeoutMs measured from the start.
        /// </summary>
        private void ForceStopWorkers()
        {
            TraceMessage("Aborting all workers");
            ProcessFirstMatch(delegate(IWorkerControl worker) { return worker.IsRunning; },
                delegate(IWorkerControl worker)
                {
                    worker.Abort();
                    return true;
                });

            // allow some time to terminate aborted threads
            bool allStopped = true;
            DateTime startedUtc = DateTime.UtcNow;
            // The budget is shared. With 100 ms, a first join that takes 70 ms leaves the second
            // one 30 ms. The pass ends at the first join that fails or once the budget reaches 0.
            ProcessFirstMatch(delegate(IWorkerControl worker) { return true; },
                delegate(IWorkerControl worker)
                {
                    TimeSpan elapsed = DateTime.UtcNow - startedUtc;
                    // The cast truncates, so 99.6 elapsed milliseconds leaves a remaining budget
                    // of 0 after subtracting 99.
                    int remaining = abortTimeoutMs - (int)elapsed.TotalMilliseconds;
                    if (remaining <= 0)
                    {
                        allStopped = false;
                        return false;
                    }
                    allStopped &= worker.Join(remaining);
                    return allStopped;
                });

            if (!allStopped)
            {
                TraceDebugMessage("not all workers stopped in time");
            }
            TraceMessage("Aborting all workers out");
        }

        /// <summary>
        /// make sure all workers and ourselves are fine
        /// </summary>
        private void FinishWork(bool abort = false)
        {
            // cleanup timer private
            StopRetryTimer();

            // we may have to dispose all workers
            if (abort)
            {
                // Only with abort true are the workers disposed and workerMap nulled. Passing
                // false keeps them registered for another Start or Resume. Either way, the retry
                // timer is stopped first and OnWorkFinished runs last.
                DisposeAllWorkers();
            }

            // do derived cleanup
            OnWorkFinished();
        }

        /// <summary>
        /// Every worker is disposed, because DisposeWorker returns true. The map is nulled only
        /// after the loop, since removing entries while enumerating would throw. Until the next
        /// Init, calls that need workerMap fail.
        /// </summary>
        private void DisposeAllWorkers()
        {
            if (workerMap != null)
            {
                ProcessFirstMatch(delegate(IWorkerControl worker) { return true; }, DisposeWorker);

                // set all worker list to null, this should stop all references
                workerMap = null;
            }
        }

        /// <summary>
        /// Stops at the first running worker, because the action returns false. An empty or missing
        /// map counts as none running.
        /// </summary>
        private bool HasRunningWorkers()
        {
            bool hasRunning = false;
            if (workerMap != null && workerMap.Count > 0)
            {
                ProcessFirstMatch(delegate(IWorkerControl worker) { return worker.IsRunning; },
                    delegate(IWorkerControl worker)
                    {
                        hasRunning = true;
                        // Returning false stops the pass, because one running worker is enough.
                        return false;
                    });
            }
            return hasRunning;
        }

        /// <summary>
        /// Safe to call repeatedly. The field is nulled, so a later call does nothing.
        /// </summary>
        private void StopRetryTimer()
        {
            if (retryTimer != null)
            {
                retryTimer.Enabled = false;
                retryTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnRetryElapsed);
                // dispose ressource management internal object
                retryTimer.Dispose();
                // Cleared so that StartRetryTimer and FinishWork can call this again without
                // touching a disposed timer.
                retryTimer = null;
            }
        }

        /// <summary>
        /// Despite the name, it visits every non-null worker that satisfies decide and stops only
        /// when act returns false. The callers hold workersLock, and act must not add or remove map
        /// entries, because a Dictionary throws when modified during enumeration.
        /// </summary>
        private void ProcessFirstMatch(Predicate<IWorkerControl> decide, Func<IWorkerControl, bool> act)
        {
            if (workerMap != null)
            {
                foreach (IWorkerControl worker in workerMap.Values)
                {
                    if (worker != null)
                    {
                        if (!decide(worker))
                        {
                            continue;
                        }
                        // A false result from act ends the whole pass. A true result moves on to
                        // the next worker.
                        if (!act(worker))
                        {
                            break;
                        }
                        continue;
                    }
                    // Null entries are traced and skipped.
                    TraceDebugMessage("less workers available than scheduled");
                }
            }
            else
            {
                TraceDebugMessage("no workers available");
            }
        }

        /// <summary>
        /// Conditional on DEBUG_OUT: if the calling file does not define it, the calls and the
        /// building of their argument strings are removed at compile time. Output is
        /// "[ScanPool(caller)::shortId]message".
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void TraceDebugMessage(String msg)
        {
            MTraceBase.Trace(String.Format("[ScanPool({0})::{1}]{2}", callerName, shortSessionId, msg));
        }

        /// <summary>
        /// Same format, switched by EXT_DEBUGOUT. Its arguments often call mainAgent.GetState(),
        /// which runs only when the symbol is defined.
        /// </summary>
        [Conditional("EXT_DEBUGOUT")]
        private void TraceMessage(String msg)
        {
            MTraceBase.Trace(String.Format("[ScanPool({0})::{1}]{2}", callerName, shortSessionId, msg));
        }

        /// <summary>
        /// Detaches the finish handler before disposing, as UnregisterWorker does. It returns true
        /// so that ProcessFirstMatch goes on to every worker.
        /// </summary>
        private bool DisposeWorker(IWorkerControl worker)
        {
            worker.MessageReceived -= new GenericEventHandler<WorkerEventArgs>(HandleWorkerFinished);
            ((IDisposable)worker).Dispose();
            return true;
        }

        #endregion [private methods]
    }
}
