/*
 * Declares the duplex WCF contract of the UPnP agent. StartUPnPScan takes a priority and
 * ForceRefresh takes nothing. Devices come back one-way as a whole array through
 * DeviceListReceived.
 */
using System.ServiceModel;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2
{
    [ServiceContract(CallbackContract = typeof(IAgentUPnPCallback), Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentUPnP : IAgentBase
    {
        [OperationContract]
        AgentReturn StartUPnPScan(AgentPrio prio);

        [OperationContract]
        void ForceRefresh();
    }

    public interface IAgentUPnPCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void DeviceListReceived(CMIOB_UPnPDevice[] deviceList);
    }
}
