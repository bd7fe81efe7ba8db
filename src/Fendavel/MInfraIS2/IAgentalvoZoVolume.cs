/*
 * Declares the WCF contract of the alvoZoVolume agent. StartalvoZoVolumeScan takes a priority, a
 * connection key and type, a next-update time and an HTTP override URL. ForceRefresh takes the
 * override URL again with a forceReload flag.
 */
using System;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;


namespace Fendavel.MInfraIS2
{
    
    [ServiceContract(CallbackContract = typeof(IAgentalvoZoVolumeCallback), Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentalvoZoVolume : IAgentBase
    {
        [OperationContract]
        AgentReturn StartalvoZoVolumeScan(AgentPrio prio, 
                                          string connectionKey, 
                                          ConnectionType connectionType, 
                                          DateTime nextUpdate,
                                          string httpOverrideUrl);

        [OperationContract]
        void ForceRefresh(string httpOverrideUrl, bool forceReload);
    }
}
