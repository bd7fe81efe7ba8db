/*
 * Declares the lifecycle contract that every agent contract in this document extends, plus the
 * extended computer agent. A session is required, so calls from one client proxy share a session,
 * and each agent reports back through IAgentBaseCallback or a callback derived from it. Clients
 * drive an agent with Init, Abort, Pause, Resume and Cleanup. They query its state, priority,
 * capabilities and abort timeout, and probe whether it responds with GetAlive.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Fendavel.MInfraIS2;

namespace Fendavel.MInfraIS2
{
    /// <summary>
    /// Holds one name per agent contract, the kind GetAgentType returns. The numbers are implicit,
    /// so inserting a member in the middle shifts the value of every member after it.
    /// </summary>
    [DataContract]
    public enum AgentType 
    {
        [EnumMember]
        IAgentBase,
        [EnumMember]
        IAgentSystemNetwork,
        [EnumMember]
        IAgentArp,
        [EnumMember]
        IAgentRouter,
        [EnumMember]
        IAgentNetBios,
        [EnumMember]
        IAgentTrackMngBH,
        [EnumMember]
        IAgentAdapter,
        [EnumMember]
        IAgentWLan,
        [EnumMember]
        IAgentIPMac,
        [EnumMember]
        IAgentINetAvailability,
        [EnumMember]
        IAgentCompExtended,
        [EnumMember]
        IAgentRas,
        [EnumMember]
        IAgentHttp,
        [EnumMember]
        IAgentHomePlug,
        [EnumMember]
        IAgentUPnP,
        [EnumMember]
        IAgentRouterI2,
        [EnumMember]
        IAgentMbn,
        [EnumMember]
        IAgentalvoZoVolume
};

    [DataContract]
    public enum AgentState
    {
        [EnumMember]
        NotInit,
        [EnumMember]
        Idle,
        [EnumMember]
        TaskRunning,
        [EnumMember]
        TaskPaused,
        [EnumMember]
        Aborting,
        /// <summary>Initialisation under way (AgentBase's transition rules).</summary>
        [EnumMember]
        Initializing,
        /// <summary>The agent (or its scan context) no longer answers (GetAlive).</summary>
        [EnumMember]
        Dead
    }

    /// <summary>
    /// The bits add up: an agent that can abort and pause reports AbortSupported | PauseSupported =
    /// 0x05.
    /// </summary>
    [System.Flags]
    public enum CapabilitiesFlags
    {
        None = 0x0,
        AbortSupported = 0x01,
        ChangePrioSupported = 0x02,
        PauseSupported = 0x04,
        ProgressNumerical = 0x08,
        ProgressRelation = 0x10
    };

    /// <summary>
    /// SessionMode.Required makes WCF reject, at startup, any binding that does not support
    /// sessions.
    /// </summary>
    [ServiceContract(
        Namespace = "Fendavel.MInfraIS2",
        CallbackContract = typeof(IAgentBaseCallback),
        SessionMode = SessionMode.Required
        )]
    public interface IAgentBase
    {
        [OperationContract]
        AgentReturn Init();

        [OperationContract]
        AgentReturn Abort();

        [OperationContract]
        AgentReturn Pause();

        [OperationContract]
        AgentReturn Resume();

        [OperationContract]
        AgentReturn Cleanup();

        /// <summary>
        /// Returns nothing. GetPrio reads the priority back as a PrioChange.
        /// </summary>
        [OperationContract]
        void ChangePrio(AgentPrio prio);

        [OperationContract]
        Footprint GetFootprintTable(int label);

        [OperationContract]
        StateChange GetState();

        [OperationContract]
        PrioChange GetPrio();

        [OperationContract]
        int GetLastError();

        [OperationContract]
        void EnableTracing();

        [OperationContract]
        AgentType GetAgentType();

        [OperationContract]
        CapabilitiesFlags GetCapabilities();

        [OperationContract]
        int GetAbortTimeout();

        [OperationContract]
        StateChange GetAlive(bool WithCallback);
    }

    [ServiceContract(
        Namespace = "Fendavel.MInfraIS2"
        )]
    public interface IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void StateChanged(StateChange args);

        [OperationContract(IsOneWay = true)]
        void PrioChanged(PrioChange args);

        /// <summary>
        /// One-way like every callback here, so the agent is not blocked while the client handles
        /// it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void IsAlive();
    }

    /// <summary>
    /// Extends IAgentBase for the extended computer agent. StartWatching takes a timer interval,
    /// and the two Force operations request immediate refreshes of the share and drive lists.
    /// </summary>
    [ServiceContract(Namespace = "Fendavel.MInfraIS2", CallbackContract = typeof(IAgentCompExtendedCallback))]
    public interface IAgentCompExtended : IAgentBase
    {
        [OperationContract]
        AgentReturn StartWatching(int TimerIntervall);

        [OperationContract]
        void ForceShareListRefresh();

        [OperationContract]
        void ForceDrivesListRefresh();
    }

    public interface IAgentCompExtendedCallback : IAgentBaseCallback
    {
        [OperationContract(IsOneWay = true)]
        void Finished();
    }
}
