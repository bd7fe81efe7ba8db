/*
 * Declares an internet-availability agent's state machine, its states and its data records.
 * AgentStateMachine starts in Stopped and registers the permitted state-to-state pairs. It then
 * asks a StateFactory for the handler of its current state. RouterDecisionMachine builds on it
 * with probe collaborators, check timestamps and a lock-guarded decision-iteration limit, and
 * exposes its counters through IAgentState. NetworkEventMonitor declares its worker-thread fields,
 * a queue of typed events and the event-argument classes raised to subscribers. The serializable
 * INetSM classes carry router, request and result data, each stamped with a send time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using InetAvailability.Agent;
using MInfraIS2Agents.INetAvailability.StateMachine;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;
using NETWORKLIST;
namespace InetAvailability.Agent
{
    internal abstract partial class StateFactory
    {
        /// <summary>
        /// Returns the transitions handler for the given state; AgentStateMachine's constructor
        /// calls it once with its current state, and the concrete factory picks the handler type.
        /// </summary>
        internal abstract IStateTransitions CreateHandler(AgentState state);
    }
    /// <summary>
    /// An immutable pair of a count and the time it was taken; both fields are readonly and set
    /// only by the constructor.
    /// </summary>
    sealed class TimedCounterValue
    {
        internal readonly int Count;
        internal readonly DateTime Timestamp;

        internal TimedCounterValue(int count, DateTime timestamp)
        {
            Count = count;
            Timestamp = timestamp;
        }
    }
    /// <summary>
    /// Has the same shape as TimedCounterValue, but as a separate type a value of one can't be
    /// passed where the other is expected.
    /// </summary>
    sealed class TimedSampleValue
    {
        internal readonly int Count;
        internal readonly DateTime Timestamp;

        internal TimedSampleValue(int count, DateTime timestamp)
        {
            Count = count;
            Timestamp = timestamp;
        }
    }
}
namespace InetAvailability.Agent
{
    /// <summary>
    /// These state classes declare no members of their own, so anything they do comes from
    /// StateBase.
    /// </summary>
    sealed class IdleState : StateBase { }
    sealed class ProbingState : StateBase { }
    sealed class WaitingState : StateBase { }
    sealed class ConfirmingState : StateBase { }
    sealed class RetryingState : StateBase { }
    sealed class ResolvedState : StateBase { }
    sealed class FailedState : StateBase { }
    sealed class TimeoutState : StateBase { }
    sealed class ReportingState : StateBase { }
    sealed class CancelledState : StateBase { }
    sealed class CompletedState : StateBase { }
}
namespace InetAvailability.Agent
{
    internal sealed partial class NetworkEventMonitor : INetworkListListener, System.IDisposable
    {
        /// <summary>
        /// Worker-thread state for the monitor; the separate lock objects let queue, listener and
        /// thread access be guarded independently.
        /// </summary>
        private NetworkListener networkListener;
        private ManualResetEvent stopEvent;
        private ManualResetEvent queueEvent;
        private Thread workerThread;
        private const int WorkerStopTimeout = 5;
        /// <summary>
        /// Volatile, so a write from one thread is seen by reads on others without taking a lock.
        /// </summary>
        private volatile bool isStopping;
        /// <summary>
        /// Events are held here as QueuedEvent entries; queueLock is the lock object declared for
        /// it.
        /// </summary>
        private Queue<QueuedEvent> eventQueue = new Queue<QueuedEvent>();
        private object queueLock = new object();
        private object listenerLock = new object();
        private object threadLock = new object();

        /// <summary>
        /// Each event delivers one of the immutable argument classes declared below, through the
        /// helper library's generic handler type.
        /// </summary>
        internal event Fendavel.MSystemHlp.GenericEventHandler<NetworkCategoryChangedEventArgs> CategoryChanged;
        internal event Fendavel.MSystemHlp.GenericEventHandler<NetworkConnectedEventArgs> NetworkConnected;
        internal event Fendavel.MSystemHlp.GenericEventHandler<NetworkUpdatedEventArgs> NetworkUpdated;
        internal event Fendavel.MSystemHlp.GenericEventHandler<NetworkAddedEventArgs> NetworkAdded;

        /// <summary>
        /// Args is typed as the base EventArgs, so a consumer must cast it according to Kind;
        /// IsHandled is a public mutable flag on the entry.
        /// </summary>
        sealed class QueuedEvent
        {
            public bool IsHandled;
            public QueuedEventKind Kind;
            public System.EventArgs Args;
        }
        enum QueuedEventKind
        {
            Started, Connected, Disconnected, Updated, Stopped
        }
        /// <summary>
        /// Carries only the new network category; the field is readonly after construction.
        /// </summary>
        internal sealed class NetworkCategoryChangedEventArgs : System.EventArgs
        {
            internal readonly NLM_NETWORK_CATEGORY Category;
            internal NetworkCategoryChangedEventArgs(NLM_NETWORK_CATEGORY category)
            {
                Category = category;
            }
        }

        /// <summary>
        /// Every field is readonly and copied straight from the constructor arguments, so an
        /// instance never changes after it is raised.
        /// </summary>
        internal sealed class NetworkConnectedEventArgs : System.EventArgs
        {
            internal readonly Guid InterfaceId;
            internal readonly Guid NetworkId;
            internal readonly string NetworkName;
            internal readonly NLM_NETWORK_CATEGORY Category;
            internal readonly string ProfileName;
            internal NetworkConnectedEventArgs(Guid interfaceId, Guid networkId, string networkName, NLM_NETWORK_CATEGORY category, string profileName)
            {
                InterfaceId = interfaceId;
                NetworkId = networkId;
                NetworkName = networkName;
                Category = category;
                ProfileName = profileName;
            }
        }

        internal sealed class NetworkUpdatedEventArgs : System.EventArgs
        {
            internal readonly Guid InterfaceId;
            internal readonly string NetworkName;
            internal readonly NLM_NETWORK_CATEGORY Category;
            internal readonly string Description;
            internal NetworkUpdatedEventArgs(Guid interfaceId, string networkName, NLM_NETWORK_CATEGORY category, string description)
            {
                InterfaceId = interfaceId;
                NetworkName = networkName;
                Category = category;
                Description = description;
            }
        }

        internal sealed class NetworkAddedEventArgs : System.EventArgs
        {
            internal readonly Guid InterfaceId;
            internal readonly string NetworkName;
            internal readonly string Description;
            internal NetworkAddedEventArgs(Guid interfaceId, string networkName, string description)
            {
                InterfaceId = interfaceId;
                NetworkName = networkName;
                Description = description;
            }
        }

    }
}
namespace InetAvailability.Agent
{
    internal partial class AgentStateMachine : StateMachine<AgentState>
    {
        /// <summary>
        /// Static, so every instance shares one value; each constructor call overwrites it with its
        /// own key, and the most recently built machine's key wins.
        /// </summary>
        private static String deviceKey;
        private readonly StateFactory stateFactory;
        /// <summary>
        /// Volatile so a replaced handler becomes visible to other threads that read it.
        /// </summary>
        protected volatile IStateTransitions stateHandler;
        /// <summary>
        /// The base is built in Stopped, and each Allow call below registers one from/to pair with
        /// a descriptive text from the string table. A normal run traces as Stopped to Started to
        /// Availability to Connectivity to RouterCheck to RouterPublicIp to WaitingForRouter to
        /// InternetCheck.
        /// </summary>
        internal AgentStateMachine(String key)
          : base(AgentState.Stopped)
        {
            deviceKey = key;
            Allow(AgentState.Started, AgentState.Availability, StringTable.ff(6744));
            Allow(AgentState.Availability, AgentState.Connectivity, StringTable.ff(6841));
            Allow(AgentState.Availability, AgentState.InternetCheck, StringTable.ff(6888));
            // Connectivity, InternetCheck, RouterCheck, NetworkDown and Stopped are the states
            // with a self-pair, so each can be re-entered without leaving it.
            Allow(AgentState.Connectivity, AgentState.Connectivity, StringTable.ff(6957));
            Allow(AgentState.Connectivity, AgentState.InternetCheck, StringTable.ff(7004));
            Allow(AgentState.Connectivity, AgentState.RouterCheck, StringTable.ff(7073));
            Allow(AgentState.InternetCheck, AgentState.InternetCheck, StringTable.ff(7235));
            Allow(AgentState.InternetCheck, AgentState.Connectivity, StringTable.ff(7304));
            Allow(AgentState.RouterCheck, AgentState.RouterCheck, StringTable.ff(7351));
            Allow(AgentState.RouterCheck, AgentState.RouterPublicIp, StringTable.ff(7450));
            Allow(AgentState.RouterCheck, AgentState.RoutingDecision, StringTable.ff(7610));
            Allow(AgentState.RoutingDecision, AgentState.InternetCheck, StringTable.ff(7681));
            Allow(AgentState.RoutingDecision, AgentState.DelayedDecision, StringTable.ff(7758));
            Allow(AgentState.DelayedDecision, AgentState.Connectivity, StringTable.ff(7827));
            Allow(AgentState.DelayedDecision, AgentState.RouterCheck, StringTable.ff(7957));
            Allow(AgentState.RouterPublicIp, AgentState.RouterCheck, StringTable.ff(8032));
            Allow(AgentState.RouterPublicIp, AgentState.WaitingForRouter, StringTable.ff(8087));
            Allow(AgentState.WaitingForRouter, AgentState.InternetCheck, StringTable.ff(8178));
            // NetworkDown leads back only to Connectivity, InternetCheck, itself or Stopped.
            Allow(AgentState.NetworkDown, AgentState.Connectivity, StringTable.ff(8305));
            Allow(AgentState.NetworkDown, AgentState.InternetCheck, StringTable.ff(8356));
            // Every state from Availability through WaitingForRouter, plus NetworkDown itself, has
            // a pair into NetworkDown; Started does not.
            Allow(AgentState.Availability, AgentState.NetworkDown, StringTable.ff(8429));
            Allow(AgentState.Connectivity, AgentState.NetworkDown, StringTable.ff(8542));
            Allow(AgentState.InternetCheck, AgentState.NetworkDown, StringTable.ff(8655));
            Allow(AgentState.RouterCheck, AgentState.NetworkDown, StringTable.ff(8768));
            Allow(AgentState.RoutingDecision, AgentState.NetworkDown, StringTable.ff(8952));
            Allow(AgentState.DelayedDecision, AgentState.NetworkDown, StringTable.ff(9019));
            Allow(AgentState.RouterPublicIp, AgentState.NetworkDown, StringTable.ff(9092));
            Allow(AgentState.WaitingForRouter, AgentState.NetworkDown, StringTable.ff(9159));
            Allow(AgentState.NetworkDown, AgentState.NetworkDown, StringTable.ff(9232));
            // All eleven states, Stopped included, have a pair into Stopped.
            Allow(AgentState.Started, AgentState.Stopped, StringTable.ff(9295));
            Allow(AgentState.Availability, AgentState.Stopped, StringTable.ff(9362));
            Allow(AgentState.Connectivity, AgentState.Stopped, StringTable.ff(9423));
            Allow(AgentState.InternetCheck, AgentState.Stopped, StringTable.ff(9484));
            Allow(AgentState.RouterCheck, AgentState.Stopped, StringTable.ff(9545));
            Allow(AgentState.RoutingDecision, AgentState.Stopped, StringTable.ff(9612));
            Allow(AgentState.DelayedDecision, AgentState.Stopped, StringTable.ff(9681));
            Allow(AgentState.RouterPublicIp, AgentState.Stopped, StringTable.ff(9756));
            Allow(AgentState.WaitingForRouter, AgentState.Stopped, StringTable.ff(9825));
            Allow(AgentState.NetworkDown, AgentState.Stopped, StringTable.ff(9900));
            Allow(AgentState.Stopped, AgentState.Stopped, StringTable.ff(9965));
            // This is the only pair leading out of Stopped, so a stopped machine must pass through
            // Started again.
            Allow(AgentState.Stopped, AgentState.Started, StringTable.ff(10030));
            // The factory is created after the table is filled, and the first handler is built for
            // CurrentState, so the machine holds a handler from the moment construction ends.
            stateFactory = StateFactory.Create();
            stateHandler = stateFactory.CreateHandler(CurrentState);
        }
        public override string ToString()
        {
            // Reports both the current state and the last state in one table-formatted string.
            return String.Format(StringTable.ff(6595), CurrentState.ToString(), LastState.ToString());
        }
    }
}
namespace InetAvailability.Agent
{
    internal sealed partial class RouterDecisionMachine : AgentStateMachine, IStateMachineEvents, IAgentState
    {
        /// <summary>
        /// These collaborators are supplied once by the constructor and never reassigned.
        /// </summary>
        private readonly MInfraIS2Agents.INetAvailability.StateMachine.InetStateMachineCallback callbackPipe;
        private readonly IDorrolorSource publicIpAddrCheck;
        private readonly ISessionProvider localSystemCheck;
        private readonly IChannelProvider routerPublicIpAddrCheck;
        /// <summary>
        /// DateTime.MinValue marks a check or restart that has not happened yet.
        /// </summary>
        private DateTime lastAvailabilityCheck;
        private DateTime lastRouterCheck;
        private DateTime lastRestart;
        /// <summary>
        /// Volatile, since the PendingCount setter writes it and other threads may read it; it
        /// starts at 20, equal to MinDecisionIterations.
        /// </summary>
        private volatile int decisionIterationLimit;
        private readonly object iterationLock;
        /// <summary>
        /// This instance field and the base class's static field of the same name both receive the
        /// constructor's key, and code in this class reads this one.
        /// </summary>
        private readonly String deviceKey;
        private const int DecisionIncrement = 1;
        private const int MaxConnectivityAttempts = 6;
        private const int MaxInternetAttempts = 6;
        private const int MaxRouterAttempts = 20;
        private const int MaxRoutingAttempts = 6;
        private const int RestartIntervalSeconds = 300;
        private const int RouterRestartIntervalSeconds = 300;
        private const int MinDecisionIterations = 20;
        internal RouterDecisionMachine(MInfraIS2Agents.INetAvailability.StateMachine.InetStateMachineCallback cbPipe, IDorrolorSource checkPublicIpAddr, ISessionProvider
            checkLocalSystem, String key, IChannelProvider checkRouterPublicIpAddr)
          : base(key)
        {
            lastAvailabilityCheck = DateTime.MinValue;
            lastRouterCheck = DateTime.MinValue;
            lastRestart = DateTime.MinValue;
            decisionIterationLimit = 20;
            iterationLock = new object();
            callbackPipe = cbPipe;
            publicIpAddrCheck = checkPublicIpAddr;
            localSystemCheck = checkLocalSystem;
            routerPublicIpAddrCheck = checkRouterPublicIpAddr;
            deviceKey = key;
        }

        /// <summary>
        /// Write-only: it logs the offered value and the current limit, then under iterationLock
        /// accepts the value only if it is at least 20. For example, 25 sets the limit to 25, while
        /// 12 logs a warning that names the unchanged limit.
        /// </summary>
        int IStateMachineEvents.PendingCount
        {
            set
            {
                // Built before the lock is taken, so the limit shown can differ from the one in
                // force if another thread sets it at the same moment.
                String decisionIterationsString = String.Format(StringTable.ff(10173), value.ToString(), decisionIterationLimit.ToString());
                LogInfo(decisionIterationsString);
                lock (iterationLock)
                {
                    if (value >= MinDecisionIterations)
                        decisionIterationLimit = value;
                    else
                        LogWarning(StringTable.ff(10264) + decisionIterationLimit);
                }
            }
        }

        internal String Rtr_LastDeviceIDBestRoute
        {
            get;
            set;
        }

        internal String Rtr_LastRouterKey
        {
            get;
            set;
        }


        /// <summary>
        /// Private, and read only through IAgentState.Priority; it keeps its default of 0 unless
        /// set elsewhere in the class.
        /// </summary>
        private int RtrGn_DecisionIterations
        {
            get;
            set;
        }

        internal int RtrGn_DecisionCount
        {
            get;
            set;
        }

        internal bool Rtr_IsRouterReliable
        {
            get;
            set;
        }

        /// <summary>
        /// The IAgentState members below are explicit implementations, reachable only through an
        /// interface reference. They map CurrentState, RetryCount to RtrGn_DecisionCount, IsEnabled
        /// to Rtr_IsRouterReliable and Priority to RtrGn_DecisionIterations.
        /// </summary>
        AgentState IAgentState.CurrentState
        {
            get
            {
                return CurrentState;
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to RtrGn_DecisionCount, so both names always hold
        /// the same value.
        /// </summary>
        int IAgentState.RetryCount
        {
            get
            {
                return RtrGn_DecisionCount;
            }
            set
            {
                RtrGn_DecisionCount = value;
            }
        }

        /// <summary>
        /// Reads and writes pass straight through to Rtr_IsRouterReliable.
        /// </summary>
        bool IAgentState.IsEnabled
        {
            get
            {
                return Rtr_IsRouterReliable;
            }
            set
            {
                Rtr_IsRouterReliable = value;
            }
        }

        int IAgentState.Priority
        {
            get
            {
                return RtrGn_DecisionIterations;
            }
        }
    }
}
namespace MInfraIS2Agents.INetAvailability.StateMachine
{
    /// <summary>
    /// Summary of INetSMRouter
    /// </summary>
    [Serializable]
    public sealed class INetSMRouter
    {
        /// <summary>
        /// A serializable record of one router; every property is a public auto-property that
        /// defaults to null, false or the enum's default.
        /// </summary>
        public INetSMRouter()
        { }

        public String KeyIdentifier
        {
            get;
            set;
        }

        public String UserFriendlyName
        {
            get;
            set;
        }

        public String Firmwareversion
        {
            get;
            set;
        }

        public String DeviceIDAdapterLastSeen_Ref
        {
            get;
            set;
        }

        public bool IsWANConnected
        {
            get;
            set;
        }

        public SignalTyp SignalTyp
        {
            get;
            set;
        }

        public String WANIpAddr
        {
            get;
            set;
        }

        /// <summary>
        /// KeyIdentifier is dereferenced directly, so it must be non-null here. When the friendly
        /// name or the firmware version is null, a table text is used in its place.
        /// </summary>
        public override String ToString()
        {
            return KeyIdentifier.ToString() +
                    StringTable.ff(10121) +
                    (UserFriendlyName == null ? StringTable.ff(10124) : UserFriendlyName.ToString()) +
                    StringTable.ff(10139) +
                    (Firmwareversion != null ? Firmwareversion.ToString() : StringTable.ff(10148)) +
                    StringTable.ff(10151);
        }
    }


    /// <summary>
    /// Summary of INetSMDorrolor
    /// </summary>
    [Serializable]
    public sealed class INetSMDorrolor
    {
        /// <summary>
        /// A serializable record of one outgoing request: its send time, read timeout and an
        /// integer request counter.
        /// </summary>
        public INetSMDorrolor()
        { }
        public DateTime RequestSendTime
        {
            get;
            set;
        }

        public Int32 ReadTimeout
        {
            get;
            set;
        }

        public Int32 RequestCounter
        {
            get;
            set;
        }

        /// <summary>
        /// Formats the send time with the table format string; the three result classes below use
        /// the same format index, so all four records render their times alike.
        /// </summary>
        public string RequestSendTimeString()
        {
            DateTime dt = RequestSendTime;
            return dt.ToString(StringTable.ff(10154));
        }
    }

    /// <summary>
    /// Summary of INetSMDorrolorResult
    /// </summary>
    [Serializable]
    public sealed class INetSMDorrolorResult
    {
        /// <summary>
        /// Holds the outcome of a request: whether something was found, the reason, and whether it
        /// went through an HTTP proxy.
        /// </summary>
        public INetSMDorrolorResult()
        { }
        public DateTime RequestSendTime
        {
            get;
            set;
        }

        public bool Found
        {
            get;
            set;
        }

        public HttpRequestReason Reason
        {
            get;
            set;
        }

        /// <summary>
        /// RequestCounter is a string here, whereas INetSMDorrolor stores it as an Int32. Callers
        /// converting between the two records must convert this field.
        /// </summary>
        public String RequestCounter
        {
            get;
            set;
        }

        public bool OnlineViaHTTPProxy
        {
            get;
            set;
        }

        public string RequestSendTimeString()
        {
            DateTime dt = RequestSendTime;
            return dt.ToString(StringTable.ff(10154));
        }
    }

    /// <summary>
    /// Summary of INetSMRemoteIpResult
    /// </summary>
    [Serializable]
    public sealed class INetSMRemoteIpResult
    {
        /// <summary>
        /// Records whether a remote WAN address was found and, if so, what it is, together with the
        /// request's send time.
        /// </summary>
        public INetSMRemoteIpResult()
        { }
        public DateTime RequestSendTime
        {
            get;
            set;
        }

        public bool Found
        {
            get;
            set;
        }

        public String WANIpAddr
        {
            get;
            set;
        }

        public string RequestSendTimeString()
        {
            DateTime dt = RequestSendTime;
            return dt.ToString(StringTable.ff(10154));
        }
    }


    /// <summary>
    /// Summary of INetSMCaptivePortalResult
    /// </summary>
    [Serializable]
    public sealed class INetSMCaptivePortalResult
    {
        /// <summary>
        /// Records whether a captive portal was found and its address, together with the request's
        /// send time.
        /// </summary>
        public INetSMCaptivePortalResult()
        { }
        public DateTime RequestSendTime
        {
            get;
            set;
        }

        public bool Found
        {
            get;
            set;
        }

        public string CaptivePortalAddr
        {
            get;
            set;
        }

        public string RequestSendTimeString()
        {
            DateTime dt = RequestSendTime;
            return dt.ToString(StringTable.ff(10154));
        }
    }

}
