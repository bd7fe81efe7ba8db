/*
 * Declares the duplex WCF contract of the ARP agent. Its three scan starters differ in how
 * addresses are given: an explicit list, a range, or a range with preferred addresses. Hits and
 * misses come back one-way per entry, and SetEnableCallback takes the Arp CallbackFlag bits.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.Net;
using Fendavel.MInfraIS2.Arp;


namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// With RequireOrderedDelivery, WCF refuses to open the service on a binding that cannot
    /// guarantee in-order messages.
    /// </summary>
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentArpCallback))]
    [DeliveryRequirements(RequireOrderedDelivery = true)]
    public interface IAgentArp : IAgentBase
    {
        [OperationContract]
        AgentReturn ScanIPList(AgentPrio prio, SingleAdapterIPOptionsIPList options);

        [OperationContract]
        AgentReturn ScanIPRange4List(AgentPrio prio, SingleAdapterIPOptionsRange options, List<IPAddress> preferredAddresses, bool PreferArpTableEntries);

        [OperationContract]
        AgentReturn ScanIPRange(AgentPrio prio, SingleAdapterIPOptionsRange options, bool prefereArpTableEntries);

        [OperationContract]
        void SetEnableCallback(CallbackFlag flag);

        [OperationContract]
        ArpTableRow[] GetArpTableList();

    }

    public interface IAgentArpCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void ActiveIPFound(IPMACEntry hit);

        [OperationContract(IsOneWay = true)]
        void InactiveIPFound(IPMACEntry miss);
    }
}
