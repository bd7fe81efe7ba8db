namespace InetAvailability.Agent
{
    /// <summary>
    /// Base of the per-state transition handlers that the state factory hands the agent state
    /// machine: each state resolves its next state by the rules of StateTransitionsBase.
    /// </summary>
    internal abstract class StateBase : StateTransitionsBase
    {
    }
}
