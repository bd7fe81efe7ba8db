namespace MInfraIS2Core
{
    /// <summary>
    /// Provides a general interface for service host classes which communicate with WCF object.
    /// </summary>
    public interface IServiceHostBase
    {
        /// <summary>
        /// Get the ID of current WCF session.
        /// </summary>
        /// <returns>The ID of current WCF session</returns>
        string GetSessionID();
    }
}
