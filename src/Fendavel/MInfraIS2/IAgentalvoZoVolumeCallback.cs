using System.ServiceModel;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Callback of IAgentalvoZoVolume; its handlers receive only the base notifications.
    /// </summary>
    [ServiceContract(Namespace = "Fendavel.MInfraIS2")]
    public interface IAgentalvoZoVolumeCallback : IAgentBaseCallback
    {
    }
}
