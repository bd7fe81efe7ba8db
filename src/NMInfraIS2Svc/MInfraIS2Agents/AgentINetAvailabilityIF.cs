using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp.Web;
using InetObservation = InetAvailability.Agent.InetObservation;

namespace MInfraIS2Agents
{
    /// <summary>
    /// The internet availability agent: StartConnectObservation runs the observation of the
    /// connected interfaces (InetObservation: per interface the decision machine with its HTTP
    /// checks through the user's proxy); the online state, WAN IP and captive portal it decides go
    /// into the connection objects of the object database, from where the clients get them.
    /// </summary>
    [ServiceBehavior(
        Namespace = "MInfraIS2AgentsBH",
        InstanceContextMode = InstanceContextMode.PerSession)]
    public sealed class AgentINetAvailabilityIF :
        AgentBase<IAgentINetAvailability, IAgentINetAvailabilityCallback>, IAgentINetAvailability
    {
        private InetObservation observation;

        public AgentINetAvailabilityIF() : base(AgentType.IAgentINetAvailability, false)
        {
            observation = new InetObservation("INetAvailability" + GetShortSessionID());
            SetCapabilities(CapabilitiesFlags.AbortSupported | CapabilitiesFlags.PauseSupported);
        }

        protected override ICallbackHandler<IAgentINetAvailabilityCallback> CreateCallbackInstance()
        {
            return new AgentINetAvailabilityCallbackHandler(this);
        }

        protected override void OnDispose()
        {
            InetObservation obs = observation;
            observation = null;
            if (obs != null)
                obs.Dispose();
        }

        public AgentReturn Init()
        {
            AgentReturn ret = CheckInit();
            if (ret != AgentReturn.OK)
                return ret;
            AddCallback();
            SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        /// <summary>
        /// Starts the observation; onlineCheckInterval is in seconds (0: the default of
        /// InterfaceCheck).
        /// </summary>
        public AgentReturn StartConnectObservation(InternetProxySettings UserProxySettings, string onlineCheckURI, int onlineCheckInterval)
        {
            AgentReturn ret = CheckStartXXX();
            if (ret != AgentReturn.OK)
                return ret;
            AddCallback();
            observation.Start(UserProxySettings, onlineCheckURI, onlineCheckInterval);
            SetState(AgentState.TaskRunning);
            return AgentReturn.OK;
        }

        public void SeobleNorCheckParams(string onlineCheckURI, int onlineCheckInterval)
        {
            AddCallback();
            observation.SetCheckParams(onlineCheckURI, onlineCheckInterval);
        }

        public void SetUserProxy(InternetProxySettings UserProxySettings)
        {
            AddCallback();
            observation.SetProxy(UserProxySettings);
        }

        public void SetalvoZoOverrideUrl(string url, bool forceReload, bool INETOFFL)
        {
            AddCallback();
            observation.SetOverrideUrl(url, forceReload, INETOFFL);
        }

        public AgentReturn Pause()
        {
            AgentReturn ret = CheckPause();
            if (ret != AgentReturn.OK)
                return ret;
            observation.Pause();
            SetState(AgentState.TaskPaused);
            return AgentReturn.OK;
        }

        public AgentReturn Resume()
        {
            AgentReturn ret = CheckResume();
            if (ret != AgentReturn.OK)
                return ret;
            observation.Resume();
            SetState(AgentState.TaskRunning);
            return AgentReturn.OK;
        }

        /// <summary> Ends the observation; the agent is Idle again and may start anew. </summary>
        public AgentReturn Abort()
        {
            AgentReturn ret = CheckAbort();
            if (ret != AgentReturn.OK)
                return ret;
            SetState(AgentState.Aborting);
            observation.Stop();
            SetState(AgentState.Idle);
            return AgentReturn.OK;
        }

        public AgentReturn Cleanup()
        {
            AgentReturn ret = CheckCleanup();
            if (ret != AgentReturn.OK)
                return ret;
            observation.Stop();
            SetState(AgentState.NotInit);
            return AgentReturn.OK;
        }

        public void ChangePrio(AgentPrio prio)
        {
            AddCallback();
            SetPrioSuccess(prio);
        }

        public Footprint GetFootprintTable(int label)
        {
            AddCallback();
            Footprint footprint = new Footprint() { Label = label };
            footprint.Table["State"] = GetState().actState.ToString();
            footprint.Table["Prio"] = actPrio.Prio.ToString();
            InetObservation obs = observation;
            if (obs != null)
                obs.Describe(footprint.Table);
            return footprint;
        }
    }
}
