using System;
using Fendavel.MSystemHlp;

namespace Fendavel.MInfraIS2.Proxy
{
    /// <summary>
    /// Client-side callback object of an agent: turns the base callbacks (state, priority, alive)
    /// into subscribable events. The agent-specific CB2Events classes derive from it.
    /// </summary>
    public class AgentBaseCB2Events : IAgentBaseCallback
    {
        public GenericEventHandlerList<StateChangedEventArgs> StateChangedEvent = new GenericEventHandlerList<StateChangedEventArgs>();
        public GenericEventHandlerList<PrioChangedEventArgs> PrioChangedEvent = new GenericEventHandlerList<PrioChangedEventArgs>();
        public GenericEventHandlerList<IsAliveEventArgs> IsAliveEvent = new GenericEventHandlerList<IsAliveEventArgs>();

        public sealed class StateChangedEventArgs : EventArgs
        {
            public readonly StateChange StateChange;

            public StateChangedEventArgs(StateChange stateChange)
            {
                StateChange = stateChange;
            }
        }

        public sealed class PrioChangedEventArgs : EventArgs
        {
            public readonly PrioChange PrioChange;

            public PrioChangedEventArgs(PrioChange prioChange)
            {
                PrioChange = prioChange;
            }
        }

        public sealed class IsAliveEventArgs : EventArgs
        {
        }

        #region IAgentBaseCallback Member

        void IAgentBaseCallback.StateChanged(StateChange args)
        {
            StateChangedEvent.RaiseGenericEvent(this, new StateChangedEventArgs(args));
        }

        void IAgentBaseCallback.PrioChanged(PrioChange args)
        {
            PrioChangedEvent.RaiseGenericEvent(this, new PrioChangedEventArgs(args));
        }

        void IAgentBaseCallback.IsAlive()
        {
            IsAliveEvent.RaiseGenericEvent(this, new IsAliveEventArgs());
        }

        #endregion
    }
}
