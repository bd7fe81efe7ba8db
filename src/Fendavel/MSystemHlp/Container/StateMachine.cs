using System;
using System.Collections.Generic;
using System.Threading;

namespace Fendavel.MSystemHlp.Container
{
    /// <summary>
    /// A state machine over the states T: only the transitions registered with Allow are taken.
    /// State changes run under the state lock, which callers may also hold across several calls
    /// (AcquireStateLock/ReleaseStateLock; the lock is reentrant).
    /// </summary>
    public class StateMachine<T>
    {
        private readonly object _stateLock = new object();
        private readonly Dictionary<KeyValuePair<T, T>, string> _transitions = new Dictionary<KeyValuePair<T, T>, string>();
        private T _currentState;
        private T _lastState;

        public StateMachine(T initialState)
        {
            _currentState = initialState;
            _lastState = initialState;
        }

        public T CurrentState
        {
            get
            {
                lock (_stateLock)
                {
                    return _currentState;
                }
            }
        }

        /// <summary>The state before the last transition (the initial state before the first one).</summary>
        public T LastState
        {
            get
            {
                lock (_stateLock)
                {
                    return _lastState;
                }
            }
        }

        /// <summary>Registers the transition from -> to; name tells what causes it in the trace.</summary>
        public void Allow(T from, T to, string name)
        {
            lock (_stateLock)
            {
                _transitions[new KeyValuePair<T, T>(from, to)] = name;
            }
        }

        /// <summary>
        /// Goes to the state 'to' when the transition from the current state is registered; returns
        /// false and keeps the state otherwise.
        /// </summary>
        public bool ChangeState(T to)
        {
            string name;
            T from;
            bool allowed;
            lock (_stateLock)
            {
                from = _currentState;
                allowed = _transitions.TryGetValue(new KeyValuePair<T, T>(from, to), out name);
                if (allowed)
                {
                    _lastState = from;
                    _currentState = to;
                }
            }
            if (!allowed)
            {
                TransitionDebugOut(string.Format("transition {0} -> {1} not allowed", from, to));
                return false;
            }
            TransitionDebugOut(string.Format("{0} -> {1} ({2})", from, to, name));
            return true;
        }

        /// <summary>Goes to the state 'to' whether or not the transition is registered.</summary>
        public void ForceChangeState(T to)
        {
            T from;
            lock (_stateLock)
            {
                from = _currentState;
                _lastState = from;
                _currentState = to;
            }
            TransitionDebugOut(string.Format("{0} -> {1} (forced)", from, to));
        }

        public void AcquireStateLock()
        {
            Monitor.Enter(_stateLock);
        }

        public void ReleaseStateLock()
        {
            Monitor.Exit(_stateLock);
        }

        /// <summary>Trace of the transitions; derived machines route it to their log.</summary>
        public virtual void TransitionDebugOut(string str)
        {
            LogEntry("Transition", str);
        }

        /// <summary>Trace of what happens within a state; derived machines route it to their log.</summary>
        public virtual void StateDebugOut(string str)
        {
            LogEntry("State", str);
        }

        protected virtual void LogEntry(string label, string str)
        {
            OutputHelper.WriteLine(string.Format("{0}({1}) {2}: {3}", GetType().Name, typeof(T).Name, label, str));
        }

        public override string ToString()
        {
            return string.Format("(currentState={0},lastState={1})", CurrentState, LastState);
        }
    }
}
