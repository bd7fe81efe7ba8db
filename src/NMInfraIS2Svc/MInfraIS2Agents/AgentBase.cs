/*
 * Provides the shared base for WCF service agents. Each instance records its session ID, registers
 * it under its agent type in AgentBaseStatic, and builds a callback handler through the abstract
 * CreateCallbackInstance. The agent keeps a current and a last value for both state and priority,
 * each with the time of change. SetState and the SetPrio methods update these pairs and push a
 * StateChange or PrioChange through the handler, and AgentBaseCallbackHandler forwards them to its
 * stored client callback. The Check methods only read the current state, so an operation is
 * expected to call its Check method first and then SetState.
 */
#pragma warning disable 1591

using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Linq;
using MInfraIS2Core;
using Fendavel.MInfraIS2;

namespace MInfraIS2Agents
{
    #region AgentBase

    /// <summary>
    /// Holds per-session agent state. Derived classes must supply the callback handler and may
    /// override SetAgentType, the getters, SetCapabilities, SetAbortTimeout and OnDispose.
    /// </summary>
    public abstract class AgentBase<IContract, IContractCallback> : IAgentBaseMainProtected<IContractCallback>, MInfraIS2Core.IServiceHostBase
        where IContractCallback : IAgentBaseCallback
    {
        #region private_members

        bool                          _enableDebugOutMsg = false;
        /// <summary>
        /// Created in InitInstance and reset to default in Dispose. Every notification path checks
        /// it for null, so once Dispose has run, state and priority changes still update the fields
        /// but reach no client.
        /// </summary>
        ICallbackHandler<IContractCallback> _callback = default(ICallbackHandler<IContractCallback>);

        #region property_backing_fields
        // Propery for SessionID
        string                        p_sessionID = null;

        // Properties für GetState
        AgentState                    p_actState = AgentState.NotInit;
        /// <summary>
        /// The current state starts as NotInit, stamped with the construction time. The last state
        /// starts at DateTime.MinValue, which shows that no change has happened yet.
        /// </summary>
        DateTime                      p_actStateDateTimeOfChange = DateTime.Now;
        AgentState                    p_lastState = AgentState.NotInit;
        DateTime                      p_lastStateDateTimeOfChange = DateTime.MinValue;
        int                           p_lastError = 0;
        AgentType                     p_agentType = default(AgentType);
        /// <summary>
        /// Set to the session ID in InitInstance. GetAlive compares the two values to tell whether
        /// SetAgentID has since given the agent a different ID.
        /// </summary>
        string                        p_agentID = string.Empty;

        // Properties für GetPrio
        public AgentPrio              actPrio = new AgentPrio(1);
        /// <summary>
        /// actPrio starts at 1 and lastPrio at 2. Because the two differ, the first SetPrioFailed
        /// call has an effect (see SetPrioFailed).
        /// </summary>
        public DateTime               actPrioDateTimeOfChange = DateTime.Now;
        public AgentPrio              lastPrio = new AgentPrio(2);
        public DateTime               lastPrioDateTimeOfChange = DateTime.MinValue;

        // Property  GetCapabilities
        CapabilitiesFlags             p_capabilities = CapabilitiesFlags.None;

        // Property: GetTimer
        int                           p_abortTimeOut  = 30000;

        // Property: GetDateTimeOfStart
        public DateTime               startDateTime = DateTime.Now;
        #endregion

        #endregion

        /// <summary>
        /// Both constructors lead into InitInstance, which reads OperationContext.Current. An agent
        /// built inside a WCF operation therefore gets the real session ID.
        /// </summary>
        public AgentBase(AgentType AgentType, bool EnableDebugOutMsg)
        {
            _EnableDebugOutMsg = EnableDebugOutMsg;

            InitInstance(AgentType);
        }

        /// <summary>
        /// Called from InitInstance while the base constructor runs. An override therefore executes
        /// before the derived constructor body, and it may only rely on state that exists at that
        /// point.
        /// </summary>
        protected abstract ICallbackHandler<IContractCallback> CreateCallbackInstance();

        /// <summary>
        /// This overload turns debug output through WriteOut on.
        /// </summary>
        public AgentBase(AgentType agentType)
        {
            _EnableDebugOutMsg = true;
            InitInstance(agentType);
        }

        /// <summary>
        /// The compiler drops calls to this method unless DEBUG is defined. In other builds the
        /// flag keeps the value set by the constructor.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public void EnableDebugOutMsg(bool On)
        {
            _EnableDebugOutMsg = On;
        }

        private bool _EnableDebugOutMsg
        {
            get { return this._enableDebugOutMsg; }
            set { this._enableDebugOutMsg = value; }
        }

        /// <summary>
        /// InitInstance and Dispose report agent creation and removal here, but only while the
        /// debug flag is on.
        /// </summary>
        void WriteOut(string msg)
        {
            if (_EnableDebugOutMsg)
            {
                MTraceBase.Trace(msg);
            }
        }

        #region IAgentBaseMainProtected

        /// <summary>
        /// The double cast through object compiles for any handler type. At run time it throws
        /// InvalidCastException unless the handler object also implements IContractCallback.
        /// </summary>
        public IContractCallback GetCallbackInstance()
        {
            return (IContractCallback)(object)_callback;
        }

        #endregion IAgentBaseMainProtected

        public string GetSessionID()
        {
            return p_sessionID;
        }

        /// <summary>
        /// Returns the session ID from its last ';' onward, with the ';' kept: "abc;42" gives
        /// ";42". A null or empty ID, or one without ';', gives "n/a".
        /// </summary>
        public string GetShortSessionID()
        {
            string shortID = p_sessionID;
            if (string.IsNullOrEmpty(shortID))
            {
                shortID = "n/a";
            }
            else
            {
                int pos = shortID.LastIndexOf(';');
                if (-1 != pos)
                {
                    shortID = shortID.Substring(pos);
                }
                else
                {
                    shortID = "n/a";
                }
            }
            return shortID;
        }

        /// <summary>
        /// Order matters here. The session ID is set before AddAgent2Type reads it through
        /// GetSessionID, and the handler is created last, after SetAgentType.
        /// </summary>
        void InitInstance(AgentType agentType)
        {
            // Session-ID. Make sure the Agent Service instance is correctly
            // created by WCF site.
            if (OperationContext.Current != null)
            {
                p_sessionID = OperationContext.Current.SessionId;
            }
            else
            {
                // Outside a WCF operation the ID is "none:" followed by agentType. Every such
                // agent of one type therefore shares the same ID, and the registry then holds that
                // ID more than once.
                p_sessionID = "none:" + agentType;
            }

            // Store the Session-ID als Agent-ID. This value is sent to clients
            // for further referencing.
            p_agentID = p_sessionID;

            // Registers the session ID under the type. The returned value is the number of IDs now
            // held for that type and only appears in the trace.
            var res = AgentBaseStatic.AddAgent2Type(agentType, this);
            WriteOut("Agent created (type=" + agentType + ", #=" + res + ", ID=" + p_sessionID);

            SetAgentType(agentType);

            // The callback
            _callback = CreateCallbackInstance();
        }

        protected virtual void OnDispose()
        {
        }

        /// <summary>
        /// The handler is dropped first, so anything OnDispose does through SetState or the
        /// priority setters notifies no client.
        /// </summary>
        public void Dispose()
        {
            _callback = default(ICallbackHandler<IContractCallback>);
            try
            {
                OnDispose();
            }
            catch (Exception exp)
            {
                // A failing OnDispose is reported only through Do_Debug_Output, which exists only
                // when DEBUG_OUT is defined. The failure does not stop the unregistration below.
                string msg = $"Agent disposing failed (Status,type={GetAgentType()}). {p_sessionID}, {exp}";
                Do_Debug_Output(msg);
            }

            // Removes one occurrence of this session ID. The count in the trace is the one from
            // before the removal.
            var res = AgentBaseStatic.RemoveAgent2Type(GetAgentType(), this);
            WriteOut("Agent removed (type=" + GetAgentType() + ", #=" + res + ")" + ", ID=" + p_sessionID);

        }

        #region IAgentProtected

        /// <summary>
        /// Works only inside a WCF operation: it takes the caller's duplex channel and passes it to
        /// the handler. The handler must implement ICallbackMgmt, otherwise the cast throws;
        /// outside an operation the call does nothing.
        /// </summary>
        public void AddCallback()
        {
            if (OperationContext.Current != null)
            {
                IContractCallback callback = OperationContext.Current.GetCallbackChannel<IContractCallback>();
                ((ICallbackMgmt<IContractCallback>)_callback).SetCallback(callback);
            }
        }

        /// <summary>
        /// Writes a status line and, when asked, pings the clients, then returns the same snapshot
        /// as GetState. The time prints as HH:mm:ss. followed by unpadded milliseconds, so 5 ms
        /// shows as 12:00:01.5.
        /// </summary>
        public virtual StateChange GetAlive(bool WithCallback)
        {
            if (p_agentID == p_sessionID)
            {
                Fendavel.MSystemHlp.OutputHelper.WriteLine("Agent : " + GetAgentType().ToString() + "  ID " + p_sessionID + "  State : "  + p_actState.ToString() + "  " +  p_actStateDateTimeOfChange.ToString("HH:mm:ss.") + p_actStateDateTimeOfChange.Millisecond.ToString() +  "  " + p_lastState.ToString());
            }
            else
            {
                Fendavel.MSystemHlp.OutputHelper.WriteLine("Agent : " + GetAgentType().ToString() + "  ID " + p_sessionID + "  SharecID " + p_agentID + "  State : " + p_actState.ToString() + "  " +  p_actStateDateTimeOfChange.ToString("HH:mm:ss.") + p_actStateDateTimeOfChange.Millisecond.ToString() +  "  " + p_lastState.ToString());
            }
            // Without WithCallback, or after Dispose has cleared the handler, no client is
            // contacted.
            if (WithCallback)
            {
                if (_callback != null)
                {
                    ((IAgentBaseCallback)_callback).IsAlive();
                }
            }

            return GetState();
        }

        /// <summary>
        /// Builds a new snapshot object on each call, so a caller changing it does not alter the
        /// agent's fields.
        /// </summary>
        public virtual StateChange GetState()
        {
            return new StateChange()
            {
                actState                   = p_actState,
                actStateDateTimeOfChange   = p_actStateDateTimeOfChange,
                lastState                  = p_lastState,
                lastStateDateTimeOfChange  = p_lastStateDateTimeOfChange,
                lastError                  = p_lastError,
                agentType                  = p_agentType,
                AgentID                    = p_agentID
            };
        }

        /// <summary>
        /// Same state returns true and sends nothing. A change is refused (false) when the current
        /// and the new state form one of the pairs below; otherwise the current state becomes the
        /// last state and all clients are informed.
        /// </summary>
        public bool SetState(AgentState newState)
        {
            // Worked case: from Idle, a request for TaskPaused returns false and changes nothing.
            // A request for TaskRunning passes: Idle becomes the last state with its old
            // timestamp, and TaskRunning is stamped now.
            if (newState != p_actState)
            {
                // Check for invalid Transitions
                if ((p_actState == AgentState.NotInit) &&
                    ((AgentState.Initializing == newState) ||
                    (AgentState.TaskRunning  == newState) ||
                    (AgentState.TaskPaused   == newState)))
                {
                    return false;
                }

                if ((AgentState.Idle == p_actState) &&
                    ((AgentState.Initializing == newState) ||
                    (AgentState.TaskPaused  == newState)))
                {
                    return false;
                }

                if ((AgentState.Initializing == p_actState) &&
                    ((AgentState.TaskRunning == newState) ||
                    (AgentState.TaskPaused  == newState)))
                {
                    return false;
                }

                // Aktuellen Status retten : (Aktuell = GetState())
                p_lastState = p_actState;
                // The last timestamp is the time the old state was entered, not the time it was
                // left.
                p_lastStateDateTimeOfChange = p_actStateDateTimeOfChange;

                // Neuen Status setzen
                p_actState = newState;
                p_actStateDateTimeOfChange = DateTime.Now;

                // Callback via OOB an den Aufrufer
                if (_callback != null)
                {
                    // Built after both pairs are updated, so clients receive the new and the
                    // previous state together with lastError and the agent ID.
                    var sChg = new StateChange
                    {
                        actState                   = p_actState,
                        actStateDateTimeOfChange   = p_actStateDateTimeOfChange,
                        lastState                  = p_lastState,
                        lastStateDateTimeOfChange  = p_lastStateDateTimeOfChange,
                        lastError                  = p_lastError,
                        agentType                  = p_agentType,
                        AgentID                    = p_agentID
                    };
                    _callback.StateChanged(sChg);
                }
            }

            return true;
        }

        public virtual PrioChange GetPrio()
        {
            return new PrioChange()
            {
                actPrio               = this.actPrio,
                actPrioDateTimeOfChange  = this.actPrioDateTimeOfChange,
                lastPrio              = this.lastPrio,
                lastPrioDateTimeOfChange = this.lastPrioDateTimeOfChange
            };
        }

        /// <summary>
        /// Only a different Prio value counts as a change. Example: with act 1 and last 2,
        /// SetPrioSuccess(3) gives act 3, last 1 and sends a notification. Calling
        /// SetPrioSuccess(3) again does nothing.
        /// </summary>
        public void SetPrioSuccess(AgentPrio newPrio)
        {
            if (actPrio.Prio != newPrio.Prio)
            {
                // Aktuellen Status retten : (Aktuell = GetPrio())
                lastPrio = actPrio;
                lastPrioDateTimeOfChange = actPrioDateTimeOfChange;

                // Neuen Status sicher setzen
                actPrio = newPrio;
                actPrioDateTimeOfChange = DateTime.Now;
                InformPrioChangedCallback();
            }
        }

        /// <summary>
        /// Copies the current priority into last and restamps the current one; actPrio itself is
        /// not changed. Example: with act 3 and last 1, the call gives last 3 and sends a
        /// notification. A second call then finds both equal and does nothing.
        /// </summary>
        public void SetPrioFailed()
        {
            if (lastPrio.Prio != actPrio.Prio)
            {
                // => Aktuelle Prio wurde erfolgreich gesetzt
                // => Last verschieben
                lastPrio = actPrio;
                lastPrioDateTimeOfChange = actPrioDateTimeOfChange;
                // The old current timestamp is copied into last before it is overwritten.
                actPrioDateTimeOfChange = DateTime.Now;

                InformPrioChangedCallback();
            }
        }

        /// <summary>
        /// Sends the current and last priority pair to the clients through the handler. Nothing is
        /// sent once Dispose has cleared the handler.
        /// </summary>
        void InformPrioChangedCallback()
        {
            if (_callback != null)
            {
                var pChg = new PrioChange
                {
                    actPrio = actPrio,
                    actPrioDateTimeOfChange = actPrioDateTimeOfChange,
                    lastPrio = lastPrio,
                    lastPrioDateTimeOfChange = lastPrioDateTimeOfChange
                };
                _callback.PrioChanged(pChg);
            }
        }

        public virtual int GetLastError()
        {
            return p_lastError;
        }

        public void SetLastError(int Error)
        {
            p_lastError = Error;
        }

        /// <summary>
        /// This method and SetEnableCallback accept the call and ignore their input.
        /// </summary>
        public void EnableTracing()
        {
            // Nix zu tun
        }

        public void SetEnableCallback(uint flags)
        {
            // Nix zu tun
        }

        public AgentType GetAgentType()
        {
            return p_agentType;
        }

        protected virtual void SetAgentType(AgentType type)
        {
            p_agentType = type;
        }

        // Overload to support special agent behavior
        public void SetAgentID(string agentID)
        {
            // After this call, GetAlive prints both IDs, and every later StateChange carries this
            // ID instead of the session ID.
            p_agentID = agentID;
        }

        public CapabilitiesFlags GetCapabilities()
        {
            return p_capabilities;
        }

        public virtual void SetCapabilities(CapabilitiesFlags i)
        {
            p_capabilities = i;
        }

        public int GetAbortTimeout()
        {
            return p_abortTimeOut;
        }

        public virtual void SetAbortTimeout(int iMillisec)
        {
            // Stored without a range check, so zero or a negative value is kept as is. The default
            // is 30000 ms, which is 30 seconds.
            p_abortTimeOut = iMillisec;
        }

        #endregion IAgentProtected

        #region internal

        /// <summary>
        /// Init is allowed only from NotInit; Idle means already initialised, any other state means
        /// an init is still pending.
        /// </summary>
        public AgentReturn CheckInit()
        {
            AgentReturn ret = AgentReturn.OK;

            if (AgentState.Idle == p_actState)
            {
                ret = AgentReturn.ErrorInitAlready;
            }
            else if (p_actState != AgentState.NotInit)
            {
                ret = AgentReturn.ErrorInitNotAllowed;
            }
            return ret;
        }

        /// <summary>
        /// Cleanup is refused only in NotInit. Every other state returns OK, including running and
        /// paused tasks.
        /// </summary>
        public AgentReturn CheckCleanup()
        {
            AgentReturn ret = AgentReturn.OK;
            if (p_actState == AgentState.NotInit)
            {
                ret = AgentReturn.NotInit;
            }
            return ret;
        }

        /// <summary>
        /// Pause needs TaskRunning, and CheckResume needs TaskPaused; any other state gives
        /// ErrorNotAllowed.
        /// </summary>
        public AgentReturn CheckPause()
        {
            AgentReturn ret = AgentReturn.OK;
            if (AgentState.TaskRunning != p_actState)
            {
                ret = AgentReturn.ErrorNotAllowed;
            }
            return ret;
        }

        public AgentReturn CheckResume()
        {
            AgentReturn ret = AgentReturn.OK;
            if (AgentState.TaskPaused != p_actState)
            {
                ret = AgentReturn.ErrorNotAllowed;
            }
            return ret;
        }

        /// <summary>
        /// Abort is allowed from TaskRunning or TaskPaused only.
        /// </summary>
        public AgentReturn CheckAbort()
        {
            AgentReturn ret = AgentReturn.OK;
            if ((AgentState.TaskPaused  != p_actState) &&
                (AgentState.TaskRunning != p_actState))
            {
                ret = AgentReturn.ErrorNotAllowed;
            }
            return ret;
        }

        /// <summary>
        /// Start operations are allowed only from Idle.
        /// </summary>
        public AgentReturn CheckStartXXX()
        {
            AgentReturn ret = AgentReturn.OK;
            if (AgentState.Idle != p_actState)
            {
                ret = AgentReturn.ErrorNotAllowed;
            }
            return ret;
        }

        /// <summary>
        /// Compiled in only when DEBUG_OUT is defined; otherwise calls to it are removed.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG_OUT")]
        static void Do_Debug_Output(string msg)
        {
            MTraceBase.Trace("<SERVICE> " + msg);
        }

        #endregion internal
    }

    #endregion AgentBase

    #region AgentCallbackHandler

    #region AgentCallbackHandler
    /// <summary>
    /// Keeps the client callback of one agent and forwards state, priority and alive notifications
    /// to it.
    /// </summary>
    public class AgentBaseCallbackHandler<IContractCallback>
        : ICallbackMgmt<IContractCallback>, ICallbackHandler<IContractCallback>
            where IContractCallback : IAgentBaseCallback
    {
        #region privat
        private readonly IAgentBaseMainProtected<IContractCallback> _callingAgent;

        #endregion
        #region Constructor
        public AgentBaseCallbackHandler(IAgentBaseMainProtected<IContractCallback> callingAgent)
        {
            _callingAgent = callingAgent;
            MyCallbacks = new System.Collections.Generic.List<IContractCallback>();
        }
        #endregion

        #region ICallbackMgmt
        /// <summary>
        /// As a result, the list never holds more than one callback. The first callback fills the
        /// empty list, a callback already held is kept, and any other callback replaces it.
        /// </summary>
        public void SetCallback(IContractCallback callback)
        {
            if (MyCallbacks.Count > 0)
            {
                // In der Testumgebung ist es vorgesehen, dass
                // ein client mehrfach die selbe Callback-Instanz
                // übergibt. Insofern darf nur ein callback gehalten werden.
                if (MyCallbacks.Contains(callback))
                {
                    return;
                }

                MyCallbacks.Clear();
                MyCallbacks.Add(callback);
                return;
            }

            // Normale Betriebsart. In der Workflow Foundation wird der Callback
            // jedes mal beim Aufruf einer Methode neu übergeben. Es sind also
            // mehrere Callback-Instanzen vorhanden.
            MyCallbacks.Add(callback);
        }

        /// <summary>
        /// The setter is private and the constructor starts the list empty, so entries change only
        /// through SetCallback.
        /// </summary>
        public System.Collections.Generic.List<IContractCallback> MyCallbacks { get; private set; }
        #endregion

        /// <summary>
        /// Notifies each held client in turn. InformClient catches the transport errors, so one
        /// dead client does not stop the loop; any other exception escapes to the caller of
        /// SetState.
        /// </summary>
        public void StateChanged(StateChange args)
        {
            Action<IContractCallback> action = p => { InformClient(p, args); };

            MyCallbacks.ForEach(action);
        }

        public void PrioChanged(PrioChange args)
        {
            Action<IContractCallback> action = p => { InformClient(p, args); };
            MyCallbacks.ForEach(action);
        }

        public void IsAlive()
        {
            Action<IContractCallback> action = p => { TestClient(p); };
            MyCallbacks.ForEach(action);
        }

        /// <summary>
        /// Catches only CommunicationException, ObjectDisposedException and TimeoutException and
        /// reports them through SignalDebugOut. The failing client stays in the list and is tried
        /// again on the next notification.
        /// </summary>
        private void InformClient(IContractCallback client, StateChange args)
        {
            try
            {
                client.StateChanged(args);
            }
            catch (CommunicationException eCom)
            {
                SignalDebugOut($"Client comminication error on State callback ({args.actState}, {args.lastState}). Exception={eCom}");
            }
            catch (ObjectDisposedException eBase)
            {
                SignalDebugOut($"Client comminication error on State callback ({args.actState}, {args.lastState}). Exception={eBase}");
            }
            catch (TimeoutException eTimeout)
            {
                SignalDebugOut($"Client comminication error on State callback ({args.actState}, {args.lastState}). Exception={eTimeout}");
            }
        }

        private void InformClient(IContractCallback client, PrioChange args)
        {
            try
            {
                client.PrioChanged(args);
            }
            catch (CommunicationException eCom)
            {
                SignalDebugOut($"Client comminication error on Prio callback. Exception={eCom}");
            }
            catch (ObjectDisposedException eOD)
            {
                SignalDebugOut($"Client comminication error on Prio callback. Exception={eOD}");
            }
            catch (TimeoutException eTimeout)
            {
                SignalDebugOut($"Client comminication error on Prio callback. Exception={eTimeout}");
            }
        }

        /// <summary>
        /// Uses the same error handling as InformClient for the IsAlive ping.
        /// </summary>
        private void TestClient(IContractCallback client)
        {
            try
            {
                client.IsAlive();
            }
            catch (CommunicationException eCom)
            {
                SignalDebugOut($"Client comminication error on IsAlive callback. Exception={eCom}");
            }
            catch (ObjectDisposedException eOD)
            {
                SignalDebugOut($"Client comminication error on IsAlive callback. Exception={eOD}");
            }
            catch (TimeoutException eTimeout)
            {
                SignalDebugOut($"Client comminication error on IsAlive callback. Exception={eTimeout}");
            }
        }

        /// <summary>
        /// Empty by default, so caught client errors leave no trace unless a derived handler
        /// overrides this method.
        /// </summary>
        public virtual void SignalDebugOut(string str)
        {
        }

        /// <summary>
        /// Reports a failed call of a special callback of a derived handler through SignalDebugOut.
        /// </summary>
        protected void unhandledException(Delegate callback, Exception exc)
        {
            SignalDebugOut($"Client comminication error on {callback.Method.Name} callback. Exception={exc}");
        }
    }
    #endregion
    #endregion AgentCallbackHandler
}
