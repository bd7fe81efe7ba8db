/*
 * Declares the duplex WCF contract of the system network agent, started with
 * StartNetworkChangeEventing. SyncEvent delivers single AdapterInfo objects and AllSyncEventsFired
 * carries no data. ChangeEvent carries the last and current adapter info with their differences.
 */
using System.ServiceModel;
using Fendavel.MSystemHlp.SystemNetwork;


namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentSystemNetworkCallback), SessionMode =  SessionMode.Required)]   
    public interface IAgentSystemNetwork : IAgentBase
    {
        [OperationContract]
        AgentReturn StartNetworkChangeEventing(AgentPrio prio);
    }
         
    public interface IAgentSystemNetworkCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void SyncEvent(AdapterInfo pAdaInfo);

        [OperationContract(IsOneWay = true)]
        void AllSyncEventsFired();

        [OperationContract(IsOneWay = true)]
        void ChangeEvent(AdapterInfo pLastAdaInfo, AdapterInfo pActAdaInfo, AdapterInfoChanges pAdapterChanges);
    }
}
