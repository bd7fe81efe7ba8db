using System;
using System.Collections.Generic;
using System.Net;

using Fendavel.MSystemHlp;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Arp;
using MInfraIS2Agents;
using MInfraIS2Agents.ARPLib;

namespace ArpAgents
{
    /// <summary>
    /// The checks and resets that the scan methods of ArpAgent call before a scan starts.
    /// </summary>
    internal sealed partial class ArpAgent
    {
        public AgentType GetAgentType()
        {
            return baseAgent.GetAgentType();
        }

        public CapabilitiesFlags GetCapabilities()
        {
            return ((IAgentBase)baseAgent).GetCapabilities();
        }

        public int GetLastError()
        {
            return ((IAgentBase)baseAgent).GetLastError();
        }

        /// <summary>
        /// Stops what a previous scan left running, so a new scan starts from a clean worker.
        /// </summary>
        private void ResetWorker()
        {
            scanner.StopWorkers();
            scanActive = false;
            stopRequested = false;
        }

        /// <summary>
        /// Drops the options, blocked list and prio of the previous scan.
        /// </summary>
        private void CleanUpClasses()
        {
            scanOptions = null;
            blockedIps = null;
            hasBlockedIps = false;
            scanPrio = null;
        }

        /// <summary>
        /// Validates the range options: adapter address and mask are needed; a missing bound is
        /// taken from the adapter's subnet, and both bounds must lie in that subnet with min &lt;= max.
        /// </summary>
        private AgentReturn CheckOptionsRange(ref SingleAdapterIPOptionsRange options)
        {
            if (options == null || options.AdapterIp == null || options.Subnetmask == null)
            {
                return AgentReturn.ErrorParameter;
            }
            HelperIPSubnet subnet = new HelperIPSubnet(options.AdapterIp, options.Subnetmask);
            if (options.MinIp == null)
            {
                options.MinIp = subnet.HostMin;
            }
            if (options.MaxIp == null)
            {
                options.MaxIp = subnet.HostMax;
            }
            if (!subnet.IsIpInRange(options.MinIp) || !subnet.IsIpInRange(options.MaxIp)
                || HelperIPSubnet.CompareIPs(options.MinIp, options.MaxIp) > 0)
            {
                return AgentReturn.ErrorParameter;
            }
            scanOptions = options;
            blockedIps = options.BlockedIPs;
            hasBlockedIps = blockedIps != null && blockedIps.Length > 0;
            return AgentReturn.OK;
        }

        /// <summary>
        /// A scan without prio runs with the agent's current prio.
        /// </summary>
        private AgentReturn CheckRescanPrio(ref AgentPrio prio)
        {
            if (prio == null)
            {
                PrioChange current = baseAgent.GetPrio();
                prio = (current != null && current.actPrio != null) ? current.actPrio : new AgentPrio(1);
            }
            scanPrio = prio;
            return AgentReturn.OK;
        }

        private void Debug_DebugOut(string msg)
        {
            OutputHelper.WriteLine("<ARP> " + msg);
        }
    }

    internal sealed partial class ArpCallbackHandler
    {
        private void Debug_DebugOut(string msg)
        {
            OutputHelper.WriteLine("<ARP callback> " + msg);
        }
    }
}
