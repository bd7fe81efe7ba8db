using System.ServiceModel;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Callback of IAgentWLan; its handlers receive only the base notifications.
    /// </summary>
    [ServiceContract(Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentWLanCallback : IAgentBaseCallback
    {
    }
}
