/*
 * Declares the duplex WCF contract of the HTTP agent, with two start and result pairs:
 * StartGetMainPage with GetMainPageResult, and StartGetSpecialPage with
 * GetSpecialDevicePageResult. Each result type also has a one-way callback, and
 * SpecialPageFinished also carries an HTTPSpecialDetectType.
 */
using System.Net;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Http;
using Fendavel.MInfraIS2.Info;

namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentHttpCallback))]
    public interface IAgentHttp : IAgentBase
    {
        [OperationContract]
        AgentReturn StartGetMainPage(IPAddress targetIP);

        [OperationContract]
        MainPageResult GetMainPageResult();

        [OperationContract]
        AgentReturn StartGetSpecialPage(IPAddress targetIP, HTTPSpecialDetectType detectionType);

        [OperationContract]
        HTTPSpecialDevice GetSpecialDevicePageResult();
    }

    public interface IAgentHttpCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void MainPageFinished(MainPageResult res);

        [OperationContract(IsOneWay = true)]
        void SpecialPageFinished(HTTPSpecialDevice res, HTTPSpecialDetectType detectionType);
    }
}
