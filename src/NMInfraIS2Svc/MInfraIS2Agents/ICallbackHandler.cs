namespace MInfraIS2Agents
{
    /// <summary>
    /// What AgentBase calls on the callback handler of an agent to tell its clients about state
    /// and priority changes; AgentBaseCallbackHandler implements it for every agent.
    /// </summary>
    public interface ICallbackHandler<IContractCallback>
        where IContractCallback : Fendavel.MInfraIS2.IAgentBaseCallback
    {
        void StateChanged(Fendavel.MInfraIS2.StateChange args);

        void PrioChanged(Fendavel.MInfraIS2.PrioChange args);

        void IsAlive();
    }
}
