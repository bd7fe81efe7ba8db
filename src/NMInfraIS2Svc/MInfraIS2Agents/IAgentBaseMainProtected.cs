/*
 * Declares the operations of an agent base for state, last error, agent type, liveness,
 * capabilities, abort timeout, priority, lifecycle checks and session ids, plus a generic form
 * that returns a typed callback.
 */
namespace MInfraIS2Agents
{
    public interface IAgentBaseMainProtected
    {
        bool SetState(Fendavel.MInfraIS2.AgentState newState);

        void SetLastError(int Error);

        Fendavel.MInfraIS2.StateChange GetState();

        Fendavel.MInfraIS2.AgentType GetAgentType();

        Fendavel.MInfraIS2.StateChange GetAlive(bool WithCallback);

        void SetCapabilities(Fendavel.MInfraIS2.CapabilitiesFlags flags);

        /// <summary>
        /// The parameter name gives the unit as milliseconds.
        /// </summary>
        void SetAbortTimeout(int iMillisec);

        int GetAbortTimeout();

        void SetPrioSuccess(Fendavel.MInfraIS2.AgentPrio newPrio);

        void SetPrioFailed();

        Fendavel.MInfraIS2.PrioChange GetPrio();

        Fendavel.MInfraIS2.AgentReturn CheckInit();

        Fendavel.MInfraIS2.AgentReturn CheckCleanup();

        Fendavel.MInfraIS2.AgentReturn CheckPause();

        Fendavel.MInfraIS2.AgentReturn CheckResume();

        Fendavel.MInfraIS2.AgentReturn CheckAbort();

        Fendavel.MInfraIS2.AgentReturn CheckStartXXX();

        string GetSessionID();

        string GetShortSessionID();
    }

    /// <summary>
    /// Callers get the callback as the generic parameter type, so no cast from the untyped base is
    /// needed.
    /// </summary>
    public interface IAgentBaseMainProtected<IContractCallback> : IAgentBaseMainProtected
    {
        IContractCallback GetCallbackInstance();
    }

    /// <summary>
    /// The constraint allows only IAgentBaseCallback implementations to be registered through
    /// SetCallback.
    /// </summary>
    public interface ICallbackMgmt<IContractCallback>
        where IContractCallback : Fendavel.MInfraIS2.IAgentBaseCallback
    {
        void SetCallback(IContractCallback callback);
    }
}
