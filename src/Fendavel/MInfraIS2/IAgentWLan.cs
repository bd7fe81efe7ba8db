/*
 * Declares the WCF contract of the WLAN agent. StartWLanScan takes an interface GUID, a Vista flag
 * and an adapter's ID and name. ForceProfileRefresh names an interface and a profile, and
 * SignalAdapterState passes adapter state values in.
 */
using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;


namespace Fendavel.MInfraIS2
{
    
    [ServiceContract(CallbackContract = typeof(IAgentWLanCallback), Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentWLan : IAgentBase
    {

        [OperationContract]
        AgentReturn StartWLanScan(AgentPrio prio, Guid interfaceGuid, bool bVista, string AdapterDeviceID, string AdapterDeviceName);

        [OperationContract]
        void ForceProfileRefresh(Guid interfaceGuid, string ProfileName);

        [OperationContract]
        void SignalAdapterState(AdapterStateValues adapterState);
    }

}
