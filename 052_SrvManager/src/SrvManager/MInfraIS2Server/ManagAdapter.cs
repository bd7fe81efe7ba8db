namespace SrvManager.MInfraIS2Server
{
    using System;
    using System.ServiceModel;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Container;
    using MInfraIS2Agents;
    using MInfraIS2Core;

    /// <summary>
    /// The scan manager (IManagAdapter) behind SrvManagSignalsImpl: runs the agents of the service
    /// in-process while at least one client wants the scan. Started are the agents that are built:
    /// the UPnP agent (SSDP). Their reports reach the clients through the object database and
    /// ManagMIOBSignalsImpl.
    /// </summary>
    public sealed class ManagAdapter : IManagAdapter
    {
        readonly object syncRoot = new object();
        AgentUPnPIF upnp;
        ManagerState state = ManagerState.NotInit;
        int prio = 1;

        /// <summary>Data root of the client and the scan mode of the last StartScan.</summary>
        public string ClientDataRootPath { get; private set; }

        public ServiceScanModeParams ScanningMode { get; private set; }

        public bool Init(string ClientDataRootPath, ServiceScanModeParams ScanningMode)
        {
            lock (syncRoot)
            {
                this.ClientDataRootPath = ClientDataRootPath;
                this.ScanningMode = ScanningMode;
                if (state == ManagerState.NotInit)
                    state = ManagerState.Init;
            }
            return true;
        }

        /// <summary>Starts the agents (a running agent stays as it is).</summary>
        public void Start()
        {
            lock (syncRoot)
            {
                state = ManagerState.Init;
                if (upnp != null)
                    return;
                AgentUPnPIF agent = OutsideWcf(() => new AgentUPnPIF());
                AgentReturn ret = OutsideWcf(() => agent.Init());
                if (ret == AgentReturn.OK)
                    ret = OutsideWcf(() => agent.StartUPnPScan(new AgentPrio(prio)));
                OutputHelper.WriteLine("ManagAdapter: UPnP agent started: " + ret);
                if (ret != AgentReturn.OK)
                    state = ManagerState.Error;
                upnp = agent;
            }
        }

        /// <summary>Stops and ends the agents.</summary>
        public void Stop()
        {
            AgentUPnPIF agent;
            lock (syncRoot)
            {
                agent = upnp;
                upnp = null;
            }
            if (agent == null)
                return;
            OutsideWcf(() => agent.Abort());
            OutsideWcf(() => agent.Cleanup());
            agent.Dispose();
        }

        public bool Resume()
        {
            Start();
            return state != ManagerState.Error;
        }

        public void ChangePrio(int prio)
        {
            AgentUPnPIF agent;
            lock (syncRoot)
            {
                this.prio = prio;
                agent = upnp;
            }
            if (agent != null)
                OutsideWcf(() => { agent.ChangePrio(new AgentPrio(prio)); return true; });
        }

        public void Abort()
        {
            Stop();
        }

        public void Cleanup()
        {
            Stop();
            lock (syncRoot)
                state = ManagerState.NotInit;
        }

        /// <summary>State of the manager; Error when an agent could not be started.</summary>
        public ManagerState GetAlive(bool WithCallback)
        {
            AgentUPnPIF agent;
            lock (syncRoot)
                agent = upnp;
            if (WithCallback && (agent != null))
                OutsideWcf(() => agent.GetAlive(true));
            return state;
        }

        /// <summary>
        /// Routes a client command to the agent that does it; commands of agents that are not
        /// running are traced and dropped.
        /// </summary>
        public void Command(ServiceCmd cmd, string Param1, string Param2)
        {
            AgentUPnPIF agent;
            lock (syncRoot)
                agent = upnp;
            if ((cmd == ServiceCmd.ForceUPnPRefresh) && (agent != null))
                OutsideWcf(() => { agent.ForceRefresh(); return true; });
            else
                OutputHelper.WriteLine("ManagAdapter: no agent running for " + cmd);
        }

        /// <summary>
        /// The powerline firmware upgrade needs the HomePlug agent, which does not run here: the
        /// request is traced and dropped.
        /// </summary>
        public void StartLEASpeedportFWUpgrade(MACAddress mac, MACAddress adapterMac, string FWPath)
        {
            OutputHelper.WriteLine("ManagAdapter: no HomePlug agent for the firmware upgrade of " + mac);
        }

        /// <summary>The state of the UPnP agent, NotInit when it does not run.</summary>
        public AgentState UPnPAgentState
        {
            get
            {
                AgentUPnPIF agent;
                lock (syncRoot)
                    agent = upnp;
                return agent == null ? AgentState.NotInit : agent.GetState().actState;
            }
        }

        /// <summary>
        /// The agents run in-process outside of WCF: the operation of the client that asked for
        /// the scan must not become the agents' session or callback channel (AgentBase reads both
        /// from OperationContext.Current).
        /// </summary>
        static T OutsideWcf<T>(Func<T> call)
        {
            OperationContext caller = OperationContext.Current;
            OperationContext.Current = null;
            try
            {
                return call();
            }
            finally
            {
                OperationContext.Current = caller;
            }
        }
    }
}
