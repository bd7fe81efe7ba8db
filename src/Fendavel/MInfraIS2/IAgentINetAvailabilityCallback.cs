using System.ServiceModel;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Callback of IAgentINetAvailability; its handlers receive only the base notifications.
    /// </summary>
    [ServiceContract(Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentINetAvailabilityCallback : IAgentBaseCallback
    {
    }
}
