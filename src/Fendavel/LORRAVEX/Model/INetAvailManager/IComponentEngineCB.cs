/*
 * Callbacks through which an engine learns components started or ended.
 */
namespace LORRAVEX.Model.INetAvailManager
{
  internal interface IComponentEngineCB
  {
    void SignalComponentStarted(IComponent iSignaller);
    void SignalComponentEnded(IComponent iSignaller);
  }
}
