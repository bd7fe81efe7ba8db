using MInfraIS2Agents.INetAvailability.StateMachine;

namespace InetAvailability.Agent
{
    /// <summary>
    /// The decision rules of the internet availability: which state follows the machine's current
    /// state when its check finds the internet (online), does not find it (offline), or when the
    /// router signals a change.
    /// Availability: the network is there or down. Connectivity: the online check, repeated up to
    /// MaxConnectivityAttempts, then the router is asked. InternetCheck: online, checked again and
    /// again. RouterCheck: the router tells whether its WAN is up (RouterPublicIp) or not
    /// (RoutingDecision), asked again up to MaxRouterAttempts. RouterPublicIp: the router's WAN
    /// address, then waiting for the router to route. RoutingDecision and DelayedDecision: a second
    /// and a last try before the router is asked again. NetworkDown: back to the checks once the
    /// network is there again.
    /// </summary>
    internal partial class StateTransitionsBase
    {
        internal const int MaxConnectivityAttempts = 6;
        internal const int MaxRouterAttempts = 20;

        public AgentState ResolveOnline(IAgentState machine)
        {
            switch (machine.CurrentState)
            {
                case AgentState.Stopped: return AgentState.Started;
                case AgentState.Started: return AgentState.Availability;
                case AgentState.Availability: return AgentState.Connectivity;
                case AgentState.Connectivity: return AgentState.InternetCheck;
                case AgentState.InternetCheck: return AgentState.InternetCheck;
                case AgentState.RouterCheck: return AgentState.RouterPublicIp;
                case AgentState.RouterPublicIp: return AgentState.WaitingForRouter;
                case AgentState.WaitingForRouter: return AgentState.InternetCheck;
                case AgentState.RoutingDecision: return AgentState.InternetCheck;
                case AgentState.DelayedDecision: return AgentState.Connectivity;
                case AgentState.NetworkDown: return AgentState.Connectivity;
            }
            return machine.CurrentState;
        }

        public AgentState ResolveOffline(IAgentState machine)
        {
            switch (machine.CurrentState)
            {
                case AgentState.Started: return AgentState.Availability;
                case AgentState.Availability: return AgentState.NetworkDown;
                case AgentState.Connectivity:
                    return machine.RetryCount < MaxConnectivityAttempts ? AgentState.Connectivity : AgentState.RouterCheck;
                case AgentState.InternetCheck: return AgentState.Connectivity;
                case AgentState.RouterCheck:
                    return machine.RetryCount < MaxRouterAttempts ? AgentState.RouterCheck : AgentState.RoutingDecision;
                case AgentState.RouterPublicIp: return AgentState.RouterCheck;
                case AgentState.WaitingForRouter: return AgentState.NetworkDown;
                case AgentState.RoutingDecision: return AgentState.DelayedDecision;
                case AgentState.DelayedDecision: return AgentState.RouterCheck;
                case AgentState.NetworkDown: return AgentState.NetworkDown;
            }
            return machine.CurrentState;
        }

        public AgentState ResolveWithFlag(IAgentState machine, bool sendstate)
        {
            return sendstate ? ResolveOnline(machine) : ResolveOffline(machine);
        }

        /// <summary> Without a result the machine stays where it is. </summary>
        public AgentState ResolveDefault(IAgentState machine)
        {
            return machine.CurrentState;
        }

        /// <summary>
        /// A router that is online or offline decides the router states; a changed router is asked
        /// from the states that may ask it; a router that is not found leaves the routing decision.
        /// </summary>
        public AgentState ResolveSignal(IAgentState machine, INetSMRouterSignal siginfo)
        {
            AgentState current = machine.CurrentState;
            switch (siginfo)
            {
                case INetSMRouterSignal.RtrOnline:
                    if (current == AgentState.RouterCheck || current == AgentState.WaitingForRouter || current == AgentState.RoutingDecision)
                        return ResolveOnline(machine);
                    break;
                case INetSMRouterSignal.RtrOffline:
                    if (current == AgentState.RouterCheck) return AgentState.RoutingDecision;
                    if (current == AgentState.RouterPublicIp || current == AgentState.DelayedDecision) return AgentState.RouterCheck;
                    break;
                case INetSMRouterSignal.RtrChange:
                    if (current == AgentState.Connectivity || current == AgentState.DelayedDecision
                        || current == AgentState.RouterPublicIp || current == AgentState.RouterCheck)
                        return AgentState.RouterCheck;
                    break;
                case INetSMRouterSignal.RtrNotFound:
                    if (current == AgentState.RouterCheck) return AgentState.RoutingDecision;
                    break;
            }
            return current;
        }
    }
}
