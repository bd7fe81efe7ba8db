/*
 * Gathers pieces of the internet-availability agent: debug hooks that send state-machine text to
 * the log, the interfaces through which the state machine, its sources and its listeners talk, the
 * AgentState enum, and the disposal and proxy-release logic of MobileVolumeAgent. ServiceEndpoint
 * holds an endpoint address under a lock and falls back to a default when none is stored. Dispose
 * works in a set order: it sets the disposing flag, then disconnects through IConnectionAgent,
 * then drops the proxy reference. The symbols defined here apply only within this file, switching
 * on its #if blocks and its calls to methods marked Conditional with the same names.
 */
#define DEBUGOUT
#define DEBUG_OUT
#define EXT_DEBUGOUT

namespace InetAvailability.Agent
{
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Container;
    using Fendavel.MSystemHlp.Web;
    using MInfraIS2Agents;
    using MInfraIS2Agents.INetAvailability.StateMachine;
    using MInfraIS2Core;
    using NETWORKLIST;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using System.Threading;

    partial class AgentStateMachine : StateMachine<AgentState>
    {
        /// <summary>
        /// Overrides the base state machine's transition hook and tags the text as a transition, so
        /// transition lines can be told apart from state lines in the log.
        /// </summary>
        public override void TransitionDebugOut(string str)
        {
            LogEntry(" Transition ", str);
        }

        /// <summary>
        /// Same route as TransitionDebugOut but tagged as a state, so both kinds of output share
        /// one log with different labels.
        /// </summary>
        public override void StateDebugOut(string str)
        {
            LogEntry(" State ", str);
        }
    }
    /// <summary>
    /// Event surface of the agent's state machine. Results from routers, remote IP, captive portal
    /// and Dorrolor requests arrive here, next to control calls such as Begin, Reset, Stop and
    /// Retry.
    /// </summary>
    interface IStateMachineEvents
    {
        void Begin();

        void Reset();

        void OnRouterFound(INetSMRouter result);

        void Stop();

        void Retry();

        void OnError(object sender);

        void OnDorrolorResult(INetSMDorrolorResult result);

        /// <summary>
        /// Write-only, so callers can push a pending count in but cannot read it back through this
        /// interface.
        /// </summary>
        int PendingCount { set; }



        void OnTimeout(object sender);

        void OnRemoteIpResult(INetSMRemoteIpResult result);

        void OnAbort(object sender);

        void OnCaptivePortalResult(INetSMCaptivePortalResult result);

    }
    /// <summary>
    /// Each Resolve method takes the machine and returns the AgentState to move to. ResolveSignal
    /// also takes the router signal, and ResolveWithFlag takes a send flag.
    /// </summary>
    interface IStateTransitions
    {
        AgentState ResolveOnline(IAgentState machine);

        AgentState ResolveOffline(IAgentState machine);

        AgentState ResolveWithFlag(IAgentState machine, bool sendstate);

        AgentState ResolveDefault(IAgentState machine);

        AgentState ResolveSignal(IAgentState machine, INetSMRouterSignal siginfo);

    }
    /// <summary>
    /// Lifecycle and bookkeeping view of one agent state: activation, pausing, restarting, a
    /// read/write retry counter and applying a transition.
    /// </summary>
    interface IAgentState
    {
        AgentState CurrentState { get; }

        int RetryCount { get; set; }

        int Priority { get; }

        bool IsEnabled { get; set; }

        void Activate();

        void Deactivate();

        void Pause();

        void Resume();

        void Restart();

        AgentState ApplyTransition(AgentState trans);

        void LogMessage(string reason);

        void Release();

    }
    /// <summary>
    /// Source that is initialized, refreshed and shut down, and that hands out INetSMDorrolor items
    /// through GetDorrolor.
    /// </summary>
    interface IDorrolorSource
    {
        int DorrolorCount { get; }


        void Initialize();

        void Shutdown();

        void Refresh();

        INetSMDorrolor GetDorrolor(int count);
    }
    /// <summary>
    /// ISessionProvider and IChannelProvider share one shape: Open and Close around a factory
    /// method and a count.
    /// </summary>
    interface ISessionProvider
    {
        int SessionCount { get; }

        void Open();

        void Close();

        TimedCounterValue CreateSession();

    }
    interface IChannelProvider
    {
        int ChannelCount { get; }

        void Open();

        void Close();

        TimedSampleValue CreateChannel();

    }
    /// <summary>
    /// Extends IDisposable, so a holder of an IConnectionAgent can end the connection with a using
    /// block or an explicit Dispose.
    /// </summary>
    interface IConnectionAgent : IDisposable
    {
        void Connect(CMIOB_Connection connection, string inpixurl);

        void Disconnect();

        void SendMessage(string reason, bool async);

        StateChange GetStateChange();

    }
    /// <summary>
    /// Receives network-list notifications; connect passes both ids, while update and name change
    /// pass only the connection id.
    /// </summary>
    interface INetworkListListener
    {
        void OnNetworkConnected(Guid id, Guid connid, string name, NLM_NETWORK_CATEGORY cat, string profileName);

        void OnNetworkUpdated(Guid connId, string name, NLM_NETWORK_CATEGORY cat, string profileName);

        void OnNetworkNameChanged(Guid connId, string name, string profileName);

        void OnNetworkCategoryChanged(NLM_NETWORK_CATEGORY newCategory);
    }
    /// <summary>
    /// Receives router list changes with a retry count and the new entries, as well as clear and
    /// refresh notices.
    /// </summary>
    interface IRouterListObserver
    {
        void OnRouterListChanged(int retries, MInfraIS2Agents.INetAvailability.RouterListEntry[] list);

        void OnRouterListCleared();

        void OnRouterListRefreshed();

    }
    interface ICaptivePortalListener
    {
        void OnCaptivePortal(MInfraIS2Agents.INetAvailability.StateMachine.INetSMCaptivePortalResult tatic);
    }
    interface IDorrolorResultListener
    {
        void OnDorrolorResult(DorrolorRequest.DorrolorResultEventArgs e);
    }
    interface IRemoteIpListener
    {
        void OnRemoteIpResult(MInfraIS2Agents.INetAvailability.StateMachine.INetSMRemoteIpResult status);
    }

    /// <summary>
    /// The order of the members defines their underlying integer values, with Started as 0 and the
    /// default; inserting or reordering members changes those values for any code that stores or
    /// compares them as numbers.
    /// </summary>
    enum AgentState
    {
        Started,
        Availability,
        Connectivity,
        InternetCheck,
        RouterCheck,
        RouterPublicIp,
        RoutingDecision,
        DelayedDecision,
        WaitingForRouter,
        NetworkDown,
        /// <summary>
        /// Last member, so with Started at 0 it has the value 10.
        /// </summary>
        Stopped
    }

    sealed partial class MobileVolumeAgent :
        IAgentBaseCallback,
        IAgentalvoZoVolumeCallback,
        IConnectionAgent  // we had to decalre this interface für extractInterface. and we wanna make sure that everyone is using it.
    {
        /// <summary>
        /// Only logs and records the certificate path; nothing is opened or connected here.
        /// </summary>
        internal MobileVolumeAgent(string certificatepath)
        {
            LogDebug("ctor");

            this.ctor_certificatepath = certificatepath;
        }







        /// <summary>
        /// The cast calls Disconnect through the interface, which reaches the implementation
        /// whether it is written explicitly or implicitly.
        /// </summary>
        public void Dispose()
        {
            LogDebug("Dispose");

            // objekt wird keine updates mehr bekommen
            m_disposing = true;

            // ziefer rauswerfen
            ((IConnectionAgent)this).Disconnect();

            // schwanz weg
            this.prx_mobilevolume = null;
        }


        /// <summary>
        /// Assigning null is the only way to release the proxy through this property. A non-null
        /// value is stored over any previous one without closing it.
        /// </summary>
        IAgentalvoZoVolume m_prx_mobilevolume
        {
            // DebuggerNonUserCode makes the debugger step over these accessors.
            [DebuggerNonUserCode]
            get
            {
                return prx_mobilevolume;
            }
            [DebuggerNonUserCode]
            set
            {
                if (value != null)
                {
                    prx_mobilevolume = value;
                    return;
                }
                // Assigning null when nothing is stored does nothing.
                if (prx_mobilevolume == null)
                {
                    return;
                }
                else
                {
                    // The reference is cleared only after CloseProxy returns, so if the close
                    // throws, the old proxy stays stored.
                    try
                    {
                        InProcFactory.CloseProxy<IAgentalvoZoVolume>(prx_mobilevolume);
                        LogDebug("proxy closed: " + typeof(IAgentalvoZoVolume).ToString());
                        prx_mobilevolume = null;
                    }
                    catch (CommunicationObjectFaultedException ex)
                    {
                        // Only a faulted-channel error is caught and logged, with any inner
                        // exception added. Other exception types leave the setter.
                        LogError("close proxy failed: " + ex.Message);
                        if (ex.InnerException != null)
                        {
                            LogError("inner exception: " + ex.InnerException.ToString());
                        }
                    }
                }
            }
        }

    }
    sealed partial class ServiceEndpoint : IDorrolorSource
    {
        /// <summary>
        /// Typed as object so that callers can hand over either a Uri or a string; the getter
        /// returns the stored Uri, or the default endpoint when none is stored.
        /// </summary>
        internal object EndpointAddress
        {
            get
            {
                lock (this.endpointLock)
                {
                    // With no address stored, the default endpoint is returned, so callers get a
                    // Uri as long as defaultEndpointUri is set.
                    if (null == this.endpointUri)
                    {
                        return defaultEndpointUri;
                    }
                    return this.endpointUri;
                }
            }
            set
            {
                // The error branches below read EndpointAddress while holding this lock; C# lock
                // is re-entrant for the same thread, so the getter's lock on the same object does
                // not block.
                lock (endpointLock)
                {
                    if (value != null)
                    {
                        // cover passing the uri itself to wrap the object
                        if (value is Uri)
                        {
                            // A Uri is stored as given, with no check on its form.
                            endpointUri = value as Uri;
                            return;
                        }

                        // cover a string
                        if (value is string)
                        {
                            if (!String.IsNullOrEmpty(value as string))
                            {
                                try
                                {
                                    endpointUri = new Uri(value as string);
                                    return;
                                }
                                catch (ArgumentException ex)
                                {
                                    // After any failure the stored address is left unchanged, so
                                    // the getter keeps returning the previous or default value.
                                    LogError("tryparse: " + ex.ToString());
                                    return;
                                }
                                catch (UriFormatException ex)
                                {
                                    LogError("tryparse: " + ex.ToString());
                                    return;
                                }
                            }
                            LogError("empty inpixurl string!!!");
                            return;
                        }
                        // This logs the currently stored address (or the default), not the
                        // rejected value.
                        LogError("unsupported inpixurl type " + this.EndpointAddress.ToString());
                        return;
                    }
                    // Same as above: a null assignment logs the address in force.
                    LogError("error on inpixurl set " + this.EndpointAddress.ToString());
                }
            }
        }
    }
}

namespace MInfraIS2Agents.INetAvailability.StateMachine
{
    using System;

    /// <summary>
    /// Serializable so values can pass through serialization; RtrNotFound is 0 and so the default.
    /// </summary>
    [Serializable]
    public enum INetSMRouterSignal
    {
        RtrNotFound,
        RtrChange,
        RtrOnline,
        RtrOffline
    }
    /// <summary>
    /// New is 0 and the default, followed by Update and Remove.
    /// </summary>
    [Serializable]
    public enum SignalTyp
    {
        New,
        Update,
        Remove
    }

    /// <summary>
    /// undef is 0, so a field of this type that is never assigned reads as undef rather than as a
    /// real reason.
    /// </summary>
    [Serializable]
    public enum HttpRequestReason
    {
        undef,
        End,
        WebExcep,
        Timeout,
        NoNetwork,
        Excep
    }
}
