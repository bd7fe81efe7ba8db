/*
 * Declares the WCF contract of the second router agent. It mirrors IAgentRouter, except that Start
 * takes adapterIP instead of strIP and deviceIDAdapter, and there is no GetDeviceInfoData.
 */
using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;


namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentRouterI2Callback))]
    public interface IAgentRouterI2 : IAgentBase
    {
        [OperationContract]
        AgentReturn Start(AgentPrio prio, string adapterIP, Guid wmiGUID);

        [OperationContract]
        AgentReturn GetExtData();

        [OperationContract]
        AgentReturn GetHostList();

        [OperationContract]
        AgentReturn GetEasySupportState();

        [OperationContract]
        AgentReturn SetTransferRateScanning(bool On);
    }
}
