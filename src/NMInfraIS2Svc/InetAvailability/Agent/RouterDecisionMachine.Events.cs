using System;
using MInfraIS2Agents.INetAvailability.StateMachine;

namespace InetAvailability.Agent
{
    internal partial class AgentStateMachine
    {
        /// <summary> Information of the machine, to its log. </summary>
        protected void LogInfo(string msg)
        {
            LogEntry(" Info ", msg);
        }

        /// <summary> Warning of the machine, to its log. </summary>
        protected void LogWarning(string msg)
        {
            LogEntry(" Warning ", msg);
        }

        /// <summary> The transition handler of the state just entered. </summary>
        protected void CreateStateHandler(AgentState state)
        {
            stateHandler = stateFactory.CreateHandler(state);
        }
    }

    /// <summary>
    /// The event half of RouterDecisionMachine: each result of a check (online check, router,
    /// remote IP, captive portal, timeout) lets the handler of the current state resolve the next
    /// state; the results that tell something go to the agent through the callback pipe.
    /// </summary>
    internal sealed partial class RouterDecisionMachine
    {
        private volatile bool paused;

        void IStateMachineEvents.Begin()
        {
            ((IAgentState)this).Activate();
            ((IAgentState)this).ApplyTransition(AgentState.Started);
            ((IAgentState)this).ApplyTransition(AgentState.Availability);
        }

        void IStateMachineEvents.Reset()
        {
            RtrGn_DecisionCount = 0;
            RtrGn_DecisionIterations = 0;
            Rtr_IsRouterReliable = false;
            Rtr_LastRouterKey = null;
            Rtr_LastDeviceIDBestRoute = null;
        }

        void IStateMachineEvents.OnRouterFound(INetSMRouter result)
        {
            if (paused || result == null) return;
            lastRouterCheck = DateTime.Now;
            INetSMRouterSignal signal = INetSMRouterSignal.RtrOffline;
            if (result.SignalTyp == SignalTyp.Remove)
            {
                signal = INetSMRouterSignal.RtrNotFound;
            }
            else if (Rtr_LastRouterKey != null && Rtr_LastRouterKey != result.KeyIdentifier)
            {
                signal = INetSMRouterSignal.RtrChange;
            }
            else if (result.IsWANConnected)
            {
                signal = INetSMRouterSignal.RtrOnline;
            }
            Rtr_LastRouterKey = result.KeyIdentifier;
            Rtr_LastDeviceIDBestRoute = result.DeviceIDAdapterLastSeen_Ref;
            Rtr_IsRouterReliable = result.IsWANConnected;
            if (result.IsWANConnected)
            {
                callbackPipe.UpdateOnlineStateConnectionRtrInfo(result.KeyIdentifier);
                if (!String.IsNullOrEmpty(result.WANIpAddr)) callbackPipe.UpdateRemoteIp(result.WANIpAddr);
            }
            Decide(stateHandler.ResolveSignal(this, signal));
        }

        void IStateMachineEvents.Stop()
        {
            ((IAgentState)this).Deactivate();
            ((IAgentState)this).ApplyTransition(AgentState.Stopped);
        }

        /// <summary> Runs the current check again (the states that may repeat themselves). </summary>
        void IStateMachineEvents.Retry()
        {
            Decide(CurrentState);
        }

        void IStateMachineEvents.OnError(object sender)
        {
            if (paused) return;
            LogWarning("error from " + sender);
            Decide(AgentState.NetworkDown);
        }

        void IStateMachineEvents.OnDorrolorResult(INetSMDorrolorResult result)
        {
            if (paused || result == null) return;
            lastAvailabilityCheck = DateTime.Now;
            callbackPipe.UpdateOnlineStateConnection(result);
            Decide(result.Found ? stateHandler.ResolveOnline(this) : stateHandler.ResolveOffline(this));
        }

        /// <summary>
        /// A check that did not answer counts as offline; after decisionIterationLimit such
        /// decisions in a row the machine starts anew (at most once per RestartIntervalSeconds).
        /// </summary>
        void IStateMachineEvents.OnTimeout(object sender)
        {
            if (paused) return;
            RtrGn_DecisionIterations += DecisionIncrement;
            if (RtrGn_DecisionIterations >= decisionIterationLimit)
            {
                ((IAgentState)this).Restart();
                return;
            }
            Decide(stateHandler.ResolveOffline(this));
        }

        void IStateMachineEvents.OnRemoteIpResult(INetSMRemoteIpResult result)
        {
            if (paused || result == null) return;
            if (result.Found) callbackPipe.UpdateRemoteIp(result.WANIpAddr);
            Decide(stateHandler.ResolveWithFlag(this, result.Found));
        }

        void IStateMachineEvents.OnAbort(object sender)
        {
            ((IStateMachineEvents)this).Stop();
        }

        /// <summary> A captive portal found is told to the agent; none found leaves the decision as it is. </summary>
        void IStateMachineEvents.OnCaptivePortalResult(INetSMCaptivePortalResult result)
        {
            if (paused || result == null) return;
            if (result.Found)
            {
                callbackPipe.UpdateCaptivePortal(result.CaptivePortalAddr);
            }
            else
            {
                callbackPipe.RouteLostDorrolorWaiting();
            }
        }

        /// <summary>
        /// Takes the resolved state: a repeat of the current state counts the retries, a new state
        /// starts the count anew.
        /// </summary>
        private void Decide(AgentState next)
        {
            AgentState current = CurrentState;
            RtrGn_DecisionCount = next == current ? RtrGn_DecisionCount + 1 : 0;
            if (next != current) RtrGn_DecisionIterations = 0;
            ((IAgentState)this).ApplyTransition(next);
        }

        void IAgentState.Activate()
        {
            ((IStateMachineEvents)this).Reset();
            paused = false;
            if (publicIpAddrCheck != null) publicIpAddrCheck.Initialize();
            if (localSystemCheck != null) localSystemCheck.Open();
            if (routerPublicIpAddrCheck != null) routerPublicIpAddrCheck.Open();
        }

        void IAgentState.Deactivate()
        {
            if (publicIpAddrCheck != null) publicIpAddrCheck.Refresh();
            if (localSystemCheck != null) localSystemCheck.Close();
            if (routerPublicIpAddrCheck != null) routerPublicIpAddrCheck.Close();
        }

        /// <summary> While paused the results of the checks are not taken. </summary>
        void IAgentState.Pause()
        {
            paused = true;
            LogInfo("paused in " + CurrentState);
        }

        void IAgentState.Resume()
        {
            paused = false;
            ((IStateMachineEvents)this).Retry();
        }

        /// <summary> Starts the machine anew from Stopped, unless it did so less than RestartIntervalSeconds ago. </summary>
        void IAgentState.Restart()
        {
            DateTime now = DateTime.Now;
            if (lastRestart != DateTime.MinValue && (now - lastRestart).TotalSeconds < RestartIntervalSeconds)
            {
                LogWarning("restart suppressed, last one at " + lastRestart.ToString("HH:mm:ss"));
                RtrGn_DecisionIterations = 0;
                return;
            }
            lastRestart = now;
            ((IStateMachineEvents)this).Stop();
            ((IStateMachineEvents)this).Begin();
        }

        /// <summary> Goes to the state when the transition is allowed; the state's handler then decides the next steps. </summary>
        AgentState IAgentState.ApplyTransition(AgentState trans)
        {
            if (ChangeState(trans))
            {
                CreateStateHandler(trans);
            }
            else
            {
                LogWarning(String.Format("{0} -> {1} refused ({2})", CurrentState, trans, deviceKey));
            }
            return CurrentState;
        }

        void IAgentState.LogMessage(string reason)
        {
            LogInfo(reason);
        }

        void IAgentState.Release()
        {
            ((IAgentState)this).Deactivate();
            if (publicIpAddrCheck != null) publicIpAddrCheck.Shutdown();
        }
    }
}
