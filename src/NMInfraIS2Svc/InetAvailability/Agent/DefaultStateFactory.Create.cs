namespace InetAvailability.Agent
{
    internal abstract partial class StateFactory
    {
        /// <summary> The factory the agent state machines use. </summary>
        internal static StateFactory Create()
        {
            return new DefaultStateFactory();
        }
    }

    /// <summary> One handler per agent state. </summary>
    internal sealed partial class DefaultStateFactory
    {
        internal override IStateTransitions CreateHandler(AgentState state)
        {
            switch (state)
            {
                case AgentState.Started: return new IdleState();
                case AgentState.Availability: return new ProbingState();
                case AgentState.Connectivity: return new ConfirmingState();
                case AgentState.InternetCheck: return new ReportingState();
                case AgentState.RouterCheck: return new RetryingState();
                case AgentState.RouterPublicIp: return new ResolvedState();
                case AgentState.RoutingDecision: return new WaitingState();
                case AgentState.DelayedDecision: return new TimeoutState();
                case AgentState.WaitingForRouter: return new CompletedState();
                case AgentState.NetworkDown: return new FailedState();
                default: return new CancelledState();
            }
        }
    }
}
