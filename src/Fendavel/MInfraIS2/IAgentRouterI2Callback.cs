using System.ServiceModel;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Callback of IAgentRouterI2; its handlers receive only the base notifications.
    /// </summary>
    [ServiceContract(Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentRouterI2Callback : IAgentBaseCallback
    {
    }
}
