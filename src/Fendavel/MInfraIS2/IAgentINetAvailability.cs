/*
 * Declares the WCF contract of the Internet availability agent. StartConnectObservation takes
 * proxy settings, a check URI and an interval, and the setters replace these values later.
 */
using System.ServiceModel;
using Fendavel.MInfraIS2;

using Fendavel.MSystemHlp.Web;

namespace Fendavel.MInfraIS2
{
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentINetAvailabilityCallback))]
    public interface IAgentINetAvailability : IAgentBase
    {
        /// <summary>
        /// The URI and interval can be changed later through SeobleNorCheckParams without
        /// restarting observation.
        /// </summary>
        [OperationContract]
        AgentReturn StartConnectObservation(InternetProxySettings UserProxySettings, string onlineCheckURI, int onlineCheckInterval);

        /// <summary>
        /// Replaces both the URI and the interval in one call.
        /// </summary>
        [OperationContract]
        void SeobleNorCheckParams(string onlineCheckURI, int onlineCheckInterval);

        [OperationContract]
        void SetUserProxy(InternetProxySettings UserProxySettings);

        [OperationContract]
        void SetalvoZoOverrideUrl(string url, bool forceReload, bool INETOFFL);
    }
}
