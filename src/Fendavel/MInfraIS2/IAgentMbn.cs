/*
 * Declares the Mbn agent's WCF contract, which adds only StartDetect with a priority to
 * IAgentBase.
 */
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Mbn;


namespace Fendavel.MInfraIS2
{
  [ServiceContract(CallbackContract = typeof(IAgentMbnCallback), Namespace = "Fendavel.MInfraIS2")]
  public interface IAgentMbn : IAgentBase
  {
    [OperationContract]
    AgentReturn StartDetect(AgentPrio prio);
  }
}
