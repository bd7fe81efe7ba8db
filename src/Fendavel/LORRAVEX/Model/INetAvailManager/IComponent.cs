/*
 * Contract for action components: start, clear, pending query, and kind.
 */
using Fendavel.MSystemHlp;

namespace LORRAVEX.Model.INetAvailManager
{
  internal interface IComponent
  {
    bool Start();
    void Clear();
    bool IsPending();
    ComponentType Type { get; }
  }
}
