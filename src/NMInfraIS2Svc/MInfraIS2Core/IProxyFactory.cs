namespace MInfraIS2Core
{
    public interface IProxyFactory
    {
        /// <summary>
        /// Generate proxy for service host
        /// </summary>
        I GenerateProxy4Host<I>(object CallbackClass) where I : class;
    }
}
