/*
 * Declares the WCF contract of the router agent. StartRouterScanning takes a priority, an IP
 * string, an adapter device ID and a WMI GUID. The Get operations return only an AgentReturn, not
 * the data itself.
 */
using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;


namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentRouterCallback))]
    public interface IAgentRouter : IAgentBase
    {
        [OperationContract]
        AgentReturn StartRouterScanning(AgentPrio prio, string strIP, string deviceIDAdapter, Guid wmiGUID);

        [OperationContract]
        AgentReturn GetExtData();

        [OperationContract]
        AgentReturn GetDeviceInfoData();

        [OperationContract]
        AgentReturn GetHostList();

        [OperationContract]
        AgentReturn GetEasySupportState();

        [OperationContract]
        AgentReturn SetTransferRateScanning(bool On);
    }
}
