/*
 * Drives the application's main state machine for one session. Callers raise signals through
 * IMain_StateMachine, and each signal is handed to the object for the current state, which gets
 * this instance back as IStateContext. Signals are run through the dispatcher given at
 * construction and then under the base class's state lock, while GetState takes the lock on the
 * calling thread. Through IStateContext a state object queries the callback about the network
 * situation and requests transitions. A transition the base accepts is reported to the callback
 * through ReactOnState, and all trace lines carry the short session id.
 */
using System;

using DlgManagerNS;
using Fendavel.CommonUtils;
using Fendavel.MSystemHlp.Container;
using BELVOLIA.Shared.View.Helper;


namespace BELVOLIA.Shared.Model.StateMachine
{
    /// <summary>
    /// Zustandsebene
    /// 
    /// </summary>
    internal class Main_StateMachine : Main_StateMachineBase, IMain_StateMachine, IStateContext
    {
        /// <summary>
        /// Answers the condition queries below and receives ReactOnState after each accepted
        /// transition.
        /// </summary>
        private readonly IMain_StateMachineCB _cb;
        private string _ShortSessionID;
        private ITrace _tracer;
        /// <summary>
        /// Runs an action through the dispatcher passed to the constructor at Normal priority;
        /// every signal method goes through it.
        /// </summary>
        private Common.DoOnDispatcherDelegate _doOnOwnDispatcher;

        internal Main_StateMachine(ITraceFactory tFactory, System.Windows.Threading.Dispatcher toRunOn,
            IMain_StateMachineCB callback, string shortSessionID) : base(shortSessionID)
        {
            // The tracer is named after the session id; for example, "a1" gives "a1_StateMachine".
            _tracer = tFactory.GetDebugTracer(string.Format("{0}_StateMachine", shortSessionID));
            _doOnOwnDispatcher = Common.DispatcherHelper.CreateDoOnDispatcher(toRunOn,
                System.Windows.Threading.DispatcherPriority.Normal);
            _cb = callback;
            _ShortSessionID = shortSessionID;
        }

        #region IMain_StateMachine member

        #endregion

        #region IStateContext member

        bool IStateContext.HasSpeedport()
        {
            // _cb is asked twice, once for the trace text and once for the result, so the traced
            // and returned values come from separate calls. The next three queries work the same
            // way.
            DebugStateCallback(string.Format("callback HasSpeedport()={0}", _cb.HasSpeedport()));
            return _cb.HasSpeedport();
        }

        bool IStateContext.IsOnline_NoSpeedport()
        {
            DebugStateCallback(string.Format("callback IsOnline_NoSpeedport()={0}", _cb.IsOnline_NoSpeedport()));
            return _cb.IsOnline_NoSpeedport();
        }

        bool IStateContext.IsOffline_NoSpeedport()
        {
            DebugStateCallback(string.Format("callback IsOffline_NoSpeedport()={0}", _cb.IsOffline_NoSpeedport()));
            return _cb.IsOffline_NoSpeedport();
        }

        bool IStateContext.HasBestRouteConnection()
        {
            DebugStateCallback(string.Format("callback HasBestRouteConnection()={0}", _cb.HasBestRouteConnection()));
            return _cb.HasBestRouteConnection();
        }

        bool IStateContext.WasAppAutostarted()
        {
            // Always reports false without asking the callback.
            return false;
        }

        AsyncMain_State IStateContext.ChangeState(AsyncMain_State to)
        {
            // The trace is written for every request, including one the base refuses, and it names
            // the requested target rather than the resulting state.
            AsyncMain_State oldState = base.CurrentState;
            AsyncMain_State newState = ChangeState(to);
            DebugStateTrans(string.Format("Transition {0} -> {1}", oldState.ToString(), to.ToString()));

            // Runs after every transition request, whether accepted or refused.
            DoEnterStateActions();

            // ChangeState returns the target only when the base accepted it. On refusal, the state
            // from before the attempt comes back and ReactOnState is skipped. Example: Online to
            // Loading is not an allowed pair, so Online is returned and the callback hears
            // nothing.
            if (newState != to)
            {
                return newState;
            }
            // By this point _stateobject has already been replaced, so the callback sees the new
            // state and the one it left.
            _cb.ReactOnState(to, oldState);
            return newState;
        }

        void IStateContext.Debugout(string str)
        {
            DebugStateTrans(str);
        }

        AsyncMain_State IStateContext.CurrentState
        {
            get { return base.CurrentState; }
        }

        #endregion

        /// <summary>
        /// signalisiert, dass die Aufrufende Entität den Status hinterfragen möchte
        /// </summary>
        /// <returns></returns>
        AsyncMain_State IMain_StateMachine.GetState()
        {
            // Enter is only a placeholder before the locked read. Unlike the signal methods, this
            // read does not go through the dispatcher.
            AsyncMain_State ret = AsyncMain_State.Enter;

            PureDoLockedOnStateObject("switch state machine state", () => { ret = base.CurrentState; });
            return ret;
        }

        private void PureDoLockedOnStateObject(string label, System.Action act)
        {
            // The lock is released in finally, so an exception from the action still frees it. The
            // trace line with the label and the current and last state is written just before
            // release.
            base.AcquireStateLock();
            try
            {
                act.Invoke();
            }
            finally
            {
                DebugStateSignals(string.Format("locking {0} {1}", label, base.ToString()));
                base.ReleaseStateLock();
            }
        }

        private void DoLockedOnStateObject(string label, System.Action act)
        {
            // The lock is taken only when the dispatcher delegate runs the action, not when the
            // signal is raised.
            _doOnOwnDispatcher(() => { PureDoLockedOnStateObject(label, act); });
        }

        /// <summary>
        /// signalisiert, dass die gesamte Anwendung startet
        /// </summary>
        void IMain_StateMachine.Start()
        {
            DoLockedOnStateObject("switch state machine start", () =>
            {
                DebugStateSignals(string.Format("start {0}", BaseToString()));
                // _stateobject is read inside the action, so the signal reaches whichever state
                // object is current when the dispatched action runs. The returned state is
                // discarded, as in the signal methods below; this method changes no state itself.
                AsyncMain_State state = _stateobject.Start(this);
                DebugStateSignals(string.Format("start2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// signalisiert, dass die gesamte Anwendung als beendet gilt
        /// </summary>
        void IMain_StateMachine.Stop()
        {
            DoLockedOnStateObject("switch state machine stop", () =>
            {
                DebugStateSignals(string.Format("stop {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Stop(this);
                DebugStateSignals(string.Format("stop2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// signalisiert, dass die gesamte Anwendung fertig gestartet ist
        /// </summary>
        void IMain_StateMachine.Started()
        {
            DoLockedOnStateObject("switch state machine started", () =>
            {
                DebugStateSignals(string.Format("started {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Started(this);
                DebugStateSignals(string.Format("started2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// signalisiert, dass die Instiution INet jetzt online (im Sinne von online geschaltet) ist
        /// </summary>
        void IMain_StateMachine.INeobleNor()
        {
            DoLockedOnStateObject("switch state machine inet online", () =>
            {
                DebugStateSignals(string.Format("inet online {0}", BaseToString()));
                AsyncMain_State state = _stateobject.INeobleNor(this);
                DebugStateSignals(string.Format("inet online2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// signalisiert, dass die ein Speedport detect wurde
        /// </summary>
        void IMain_StateMachine.SpeedportDetected()
        {
            DoLockedOnStateObject("switch state machine speedport detect", () =>
            {
                DebugStateSignals(string.Format("speezport detect {0}", BaseToString()));
                // No return value is taken here; the state object receives this instance as
                // context in the same way as in the other signals.
                _stateobject.SpeedportDetected(this);
                DebugStateSignals(string.Format("speezport detect2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// signalisiert, dass die Instiution INet jetzt offline ist
        /// </summary>
        void IMain_StateMachine.Offline()
        {
            DoLockedOnStateObject("switch state machine offline", () =>
            {
                DebugStateSignals(string.Format("offline {0}", BaseToString()));
                _stateobject.Offline(this);
                DebugStateSignals(string.Format("offline2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// signalisiert, dass der zuständige Speedport verloren gegangen ist
        /// </summary>
        void IMain_StateMachine.SpeedportLost()
        {
            DoLockedOnStateObject("switch state machine speedport speedport lost", () =>
            {
                DebugStateSignals(string.Format("speedport lost {0}", BaseToString()));
                AsyncMain_State state = _stateobject.SpeedportLost(this);
                DebugStateSignals(string.Format("speedport lost2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// wechselt nach Status
        /// </summary>
        void IMain_StateMachine.Switch2Status()
        {
            DoLockedOnStateObject("switch state machine last state", () =>
            {
                DebugStateSignals(string.Format("to Status {0}", BaseToString()));
                _stateobject.Switch2Status(this);
                DebugStateSignals(string.Format("to Status2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// wechselt nach Einstellung
        /// </summary>
        void IMain_StateMachine.Switch2Einstellung()
        {
            DoLockedOnStateObject("switch state machine einstellung", () =>
            {
                DebugStateSignals(string.Format("to Einstellung {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Switch2Einstellung(this);
                DebugStateSignals(string.Format("to Einstellung2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// wechselt nach NetworkOverview
        /// </summary>
        void IMain_StateMachine.Switch2NetworkOverview()
        {
            DoLockedOnStateObject("switch state machine networkoverview", () =>
            {
                DebugStateSignals(string.Format("to NetworkOverview {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Switch2NetworkOverview(this);
                DebugStateSignals(string.Format("to NetworkOverview2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// wechselt nach Security
        /// </summary>
        void IMain_StateMachine.Switch2Security()
        {
            DoLockedOnStateObject("switch state machine einstellung", () =>
            {
                DebugStateSignals(string.Format("to Security {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Switch2Security(this);
                DebugStateSignals(string.Format("to Security2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// wechselt nach Feedback
        /// </summary>
        void IMain_StateMachine.Switch2Feedback()
        {
            DoLockedOnStateObject("switch state machine feedback", () =>
            {
                DebugStateSignals(string.Format("to Feedback {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Switch2Feedback(this);
                DebugStateSignals(string.Format("to Feedback2 {0}", BaseToString()));
            });
        }

        /// <summary>
        /// wechselt nach MeinSpeedport
        /// </summary>
        void IMain_StateMachine.Switch2MeinSpeedport()
        {
            DoLockedOnStateObject("switch state machine MeinSpeedport", () =>
            {
                DebugStateSignals(string.Format("to MeinSpeedport {0}", BaseToString()));
                AsyncMain_State state = _stateobject.Switch2MeinSpeedport(this);
                DebugStateSignals(string.Format("to MeinSpeedport2 {0}", BaseToString()));
            });
        }

        void IMain_StateMachine.WrongPage(PageIDApp currentPageId, PageIDApp InsteadOfPageid)
        {
            DoLockedOnStateObject("switch state machine current state", () =>
            {
                DebugStateSignals(string.Format("to sm.ChangeWrongStateToCurrentState {0}", BaseToString()));

                // Both page ids are passed through unchanged, and handling is left to the current
                // state object's WrongPage.
                AsyncMain_State state = _stateobject.WrongPage(this, currentPageId, InsteadOfPageid);
                DebugStateSignals(string.Format("to sm.ChangeWrongStateToCurrentState2 {0}", BaseToString()));
            });
        }

        private void DoEnterStateActions()
        {
        }

        private void DebugStateTrans(string str)
        {
            // All three trace helpers write the same format, for example "(a1) Transition Online
            // -> Offline"; they differ only in where they are called from.
            _tracer.Writeline("(" + _ShortSessionID + ") " + str);
        }

        private void DebugStateSignals(string str)
        {
            _tracer.Writeline("(" + _ShortSessionID + ") " + str);
        }

        private void DebugStateCallback(string str)
        {
            _tracer.Writeline("(" + _ShortSessionID + ") " + str);
        }

        private string BaseToString()
        {
            // Gives the "(currentState=...,lastState=...)" text from Main_StateMachineBase for the
            // signal traces.
            return base.ToString();
        }
    }
}
