namespace SrvManager.MInfraIS2Server
{
    using MInfraIS2Core;

    /// <summary>
    /// Managers.IProxyFactory of the service: proxies to the management hosts that SrvManag opened
    /// in-process (the object database and the signal service), with the caller as callback.
    /// </summary>
    public sealed class InProcProxyFactory : IProxyFactory
    {
        public I GenerateProxy4Host<I>(object CallbackClass) where I : class
        {
            return InProcFactory.CreateProxy<I>(CallbackClass);
        }
    }
}
