/*
 * Declares the duplex WCF contract of the IP/MAC agent. StartScan takes an adapter device ID, a
 * timer interval and a data root path, and results return one-way through IPMacResult.
 */
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;


namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentIPMacCallback))]
    public interface IAgentIPMac : IAgentBase
    {
        [OperationContract]
        AgentReturn StartScan(
            string AdapterDeviceID,
            int TimerIntervall,
	        string clientDataRootPath
            );
    }

    public interface IAgentIPMacCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void IPMacResult(IPMacResult IPMacResult);
    }
}
