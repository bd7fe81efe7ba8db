/*
 * Declares the duplex WCF contract of the NetBIOS agent. Every Start operation returns void, so
 * outcomes come either from the Get result operations or from the one-way callbacks. Server info
 * arrives one result at a time through NetServerInfoSingleResult, while GetServerInfoResult
 * returns an array.
 */
using System.Net;
using System.ServiceModel;

using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.NetBios;

namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentNetBiosCallback))]   
    public interface IAgentNetBios : IAgentBase
    {
        [OperationContract]
        void StartNetServerGetInfo(IPAddress targetIP, string targetUNC, NetServerInfoLevel level);

        [OperationContract]
        void StartNetShareEnum(IPAddress target, string targetUNC, NetShareEnumLevel level);

        [OperationContract]
        void StartNameRequest(IPAddress target);

        [OperationContract]
        void StartNetServerEnum(bool doNameResolution);

        /// <summary>
        /// CallbackFlag here resolves to the NetBios enum (NetShare, NBNameRequest, NetServerInfo),
        /// not the Arp one, because only the NetBios namespace is imported.
        /// </summary>
        [OperationContract]
        void SetEnableCallback(CallbackFlag flag);

        [OperationContract]
        NetShareEnumResult GetShareResult();

        [OperationContract]
        NetServerInfoResult[] GetServerInfoResult();

        [OperationContract]
        NBNRResult GetNBNRResult();

    }

    public interface IAgentNetBiosCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void NetShareEnumFinished(NetShareEnumResult res);

        [OperationContract(IsOneWay = true)]
        void NBNRFinished(NBNRResult res, NameRequestResult nameRequestResult);

        [OperationContract(IsOneWay = true)]
        void NetServerInfoSingleResult(NetServerInfoResult res);

    }
}
