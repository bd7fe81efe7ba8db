using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2;
using Fendavel.MSystemHlp;

namespace AgentClients
{
    /// <summary>
    /// The sink half of AgentSession: the agent clients of one adapter report here; the session
    /// keeps their last IP/MAC results and status, hands the priority on to all of them and closes
    /// them at its end (ServiceCloser) or on a reset (ServiceReleaser).
    /// </summary>
    internal sealed partial class AgentSession
    {
        private readonly object syncRoot = new object();
        private readonly Dictionary<string, IAgentLifecycle> agents = new Dictionary<string, IAgentLifecycle>();
        private readonly Dictionary<string, IPMacResult> ipMacResults = new Dictionary<string, IPMacResult>();
        private AgentPrio actPrio = new AgentPrio(1);
        private AgentPrio lastPrio = new AgentPrio(1);
        private DateTime actPrioTime = DateTime.Now;
        private DateTime lastPrioTime = DateTime.MinValue;
        private string lastStatus;

        /// <summary> Raised with each IP/MAC result an agent reports (the adapter agent hands it on). </summary>
        internal event Action<IPMacResult> IpMacResultReceived;

        /// <summary> Takes the agent client into the session under its name and starts it. </summary>
        internal void AddAgent(string agentName, IAgentLifecycle agent)
        {
            lock (syncRoot)
            {
                agents[agentName] = agent;
            }
            agent.SetPrio(actPrio);
            agent.Start();
        }

        /// <summary> The agent client under that name, null when the session has none. </summary>
        internal IAgentLifecycle GetAgent(string agentName)
        {
            lock (syncRoot)
            {
                IAgentLifecycle agent;
                return agents.TryGetValue(agentName, out agent) ? agent : null;
            }
        }

        /// <summary> Names of the agents the session holds. </summary>
        internal string[] AgentNames
        {
            get
            {
                lock (syncRoot)
                {
                    return new List<string>(agents.Keys).ToArray();
                }
            }
        }

        /// <summary> Takes one agent out of the session and releases it (no-op for an unknown name). </summary>
        internal void RemoveAgent(string agentName)
        {
            IAgentLifecycle agent;
            lock (syncRoot)
            {
                if (!agents.TryGetValue(agentName, out agent)) return;
                agents.Remove(agentName);
                ipMacResults.Remove(agentName);
            }
            ReleaseScope scope = new ReleaseScope { session = this, messagePrefix = "release failed: " };
            new ServiceReleaser<IAgentLifecycle> { service = agent, outerScope = scope }.ReleaseService();
        }

        /// <summary> The last IP/MAC result of the agent, null when none came yet. </summary>
        internal IPMacResult GetIpMacResult(string agentName)
        {
            lock (syncRoot)
            {
                IPMacResult result;
                return ipMacResults.TryGetValue(agentName, out result) ? result : null;
            }
        }

        internal string LastStatus
        {
            get { return lastStatus; }
        }

        public void ReportIpMacResult(IPMacResult result, string agentName)
        {
            lock (syncRoot)
            {
                ipMacResults[agentName] = result;
            }
            Action<IPMacResult> handler = IpMacResultReceived;
            if (handler != null) handler(result);
        }

        public bool IsKnownAgent(string agentName)
        {
            lock (syncRoot)
            {
                return agentName != null && agents.ContainsKey(agentName);
            }
        }

        public void ReportStatus(string status)
        {
            lastStatus = status;
            OutputHelper.WriteLine("<AgentSession> " + status);
        }

        public void ReportMessage(string message)
        {
            OutputHelper.WriteLine("<AgentSession> " + message);
        }

        /// <summary> A new priority goes to every agent of the session. </summary>
        public void ApplyPrio(AgentPrio prio)
        {
            if (prio == null) return;
            List<IAgentLifecycle> all;
            lock (syncRoot)
            {
                if (actPrio != null && actPrio.Prio == prio.Prio) return;
                lastPrio = actPrio;
                lastPrioTime = actPrioTime;
                actPrio = prio;
                actPrioTime = DateTime.Now;
                all = new List<IAgentLifecycle>(agents.Values);
            }
            foreach (IAgentLifecycle agent in all)
            {
                agent.SetPrio(prio);
            }
        }

        /// <summary> Releases all agents and forgets their results. </summary>
        public void OnReset()
        {
            List<IAgentLifecycle> all = TakeAgents();
            ReleaseScope scope = new ReleaseScope { session = this, messagePrefix = "release failed: " };
            foreach (IAgentLifecycle agent in all)
            {
                new ServiceReleaser<IAgentLifecycle> { service = agent, outerScope = scope }.ReleaseService();
            }
        }

        public PrioChange RequestPrioChange()
        {
            lock (syncRoot)
            {
                return new PrioChange
                {
                    actPrio = actPrio,
                    actPrioDateTimeOfChange = actPrioTime,
                    lastPrio = lastPrio,
                    lastPrioDateTimeOfChange = lastPrioTime
                };
            }
        }

        public void Dispose()
        {
            foreach (IAgentLifecycle agent in TakeAgents())
            {
                new ServiceCloser<IAgentLifecycle> { service = agent, session = this }.CloseService();
            }
        }

        private List<IAgentLifecycle> TakeAgents()
        {
            lock (syncRoot)
            {
                List<IAgentLifecycle> all = new List<IAgentLifecycle>(agents.Values);
                agents.Clear();
                ipMacResults.Clear();
                return all;
            }
        }

        private void LogError(string message)
        {
            OutputHelper.WriteLine("<AgentSession> error: " + message);
        }

        private sealed class ReleaseScope
        {
            internal AgentSession session;
            internal string messagePrefix;
        }

        private sealed partial class ServiceCloser<TService>
        {
            internal TService service;
            internal AgentSession session;
        }

        private sealed partial class ServiceReleaser<TService>
        {
            internal TService service;
            internal ReleaseScope outerScope;
        }
    }
}
