/*
 * Declares the duplex WCF contract of the HomePlug agent. StartDetect takes one adapter's ID and
 * MAC with a data root path, and AdapterIPChanged passes that adapter's new address and subnet.
 * Results can be pulled with SearchHomePlugResult or pushed one-way, either per device through
 * FoundHomePlugDevice or as a whole through HomePlugListComplete.
 */
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.HomePlug;
using Fendavel.MSystemHlp.Container;


namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentHomePlugCallback))]
    public interface IAgentHomePlug : IAgentBase
    {
        [OperationContract]
        AgentReturn StartDetect(AgentPrio prio, string AdapterID, MACAddress AdapterMac, string ClientDataRootPath);

        [OperationContract]
        AgentReturn AdapterIPChanged(string AdapterID, string AdapterIPAddress, string AdapterSubnet, MACAddress AdapterMac);

        [OperationContract]
        HomePlugResult SearchHomePlugResult();

        [OperationContract]
        AgentReturn SetClientDataRootPath(string ClientDataRootPath);
    }

    public interface IAgentHomePlugCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void FoundHomePlugDevice(HomePlugDevice res);

        [OperationContract(IsOneWay = true)]
        void HomePlugListComplete(HomePlugResult res);
    }
}
