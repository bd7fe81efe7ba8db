namespace MInfraIS2Mgmt
{
    using Fendavel.MInfraIS2;

    /// <summary>
    /// The service-wide singletons of the management layer. SrvManager.MInfraIS2Server.SrvManag
    /// fills them in Init and clears them in Cleanup; the WCF service instances and the agents
    /// reach each other only through them.
    /// </summary>
    public static class Managers
    {
        /// <summary>Client registry and per-client requests (ClientInfoIF forwards to it).</summary>
        public static ISrvManagSignals SrvManagSignals;

        /// <summary>Fan-out of the IClientInfoCallback calls to all registered clients.</summary>
        public static IClientInfoCallback SrvManagSignalsCB;

        /// <summary>The object database that ManagMIOBSignalsImpl merges into.</summary>
        public static IManagMIOBDatabase MioDatabase4Signal;

        public static IManagMIOBSignals ManagMIOBSignalsImplSigleton;

        /// <summary>Builds duplex proxies to the service's own hosts (ProxyHolder of the agents).</summary>
        public static MInfraIS2Core.IProxyFactory IProxyFactory;
    }
}
