/*
 * Holds the contract agents use to report back to their owner (IAgentSink), the contract an owner
 * uses to drive an agent (IAgentLifecycle), and pieces of five agent classes that implement both.
 * Three agents keep one service proxy behind a private property: assigning null closes the held
 * proxy through InProcFactory.CloseProxy, while a non-null value overwrites the field without
 * closing what it held. Their Dispose methods follow one order: mark disposed, log, run the
 * lifecycle Close, then drop the proxy and sink references through the fields. The other two
 * classes show only their fields and a constructor that stores the sink.
 */
using System;
using System.Diagnostics;
using Fendavel.MInfraIS2;
using MInfraIS2Core;

namespace AgentClients
{
    //**************************************************************
    internal interface IAgentSink
    {
        /// <summary>
        /// Each agent shown keeps its implementation in a sink field and pushes IP/MAC results,
        /// status text and messages through it, asks about agent names and priority changes, and is
        /// told to apply a priority or reset.
        /// </summary>
        void ReportIpMacResult(IPMacResult result, string agentName);
        bool IsKnownAgent(string agentName);
        void ReportStatus(string status);
        void ReportMessage(string message);
        void ApplyPrio(AgentPrio prio);
        void OnReset();
        PrioChange RequestPrioChange();
    }
    //**************************************************************
    
    //**************************************************************
    internal interface IAgentLifecycle : IDisposable
    {
        /// <summary>
        /// This interface extends IDisposable, so an owner holding only this interface can still
        /// dispose an agent, and each Dispose shown runs Close itself.
        /// </summary>
        void Start();
        void Stop();
        void Reconnect();
        void SetPrio(AgentPrio prio);
        void Close();
    }
    //**************************************************************
    
    //**************************************************************
    internal sealed partial class HomePlugAgent : IAgentLifecycle, IDisposable, IAgentBaseCallback, IAgentHomePlugCallback
    {
        //**************************************************************
        public void Dispose()
        {
            // The flag is set before Close runs, so any check of it during or after Close already
            // sees the agent as disposed.
            isDisposed = true;
            DebugOut(StringTable.da(23087));
            ((IAgentLifecycle)this).Close();
            // The field is cleared here, not the HomePlugProxy property, so no second CloseProxy
            // call or log entry happens. A proxy left in place by a faulted close is simply
            // dropped.
            homePlugProxy = null;
            // The sink is cleared only after Close, so Close can still reach it. Clearing it then
            // releases the reference to the owner.
            sink = null;
        }
        //**************************************************************

        //**************************************************************
        private IAgentHomePlug HomePlugProxy
        {
            // With Just My Code enabled, DebuggerNonUserCode makes the debugger step over both
            // accessors.
            [DebuggerNonUserCode]
            get
            {
                return homePlugProxy;
            }

            [DebuggerNonUserCode]
            set
            {
                // A non-null value replaces the current proxy without closing it, so the old one
                // must be closed first by assigning null. Assigning null while homePlugProxy is
                // already null falls to the else branch and just stores null again.
                if (value == null && homePlugProxy != null)
                {
                    // Only CommunicationObjectFaultedException is caught. Any other exception from
                    // CloseProxy or DebugOut leaves the setter and reaches the caller.
                    try
                    {
                        InProcFactory.CloseProxy(homePlugProxy);
                        DebugOut(StringTable.da(25264) + typeof(IAgentHomePlug).ToString());
                        // Cleared only after a successful close. When the close faults,
                        // homePlugProxy keeps the faulted proxy and the getter still returns it.
                        homePlugProxy = null;
                    }
                    catch (System.ServiceModel.CommunicationObjectFaultedException ee)
                    {
                        DebugOut(StringTable.da(25333) + ee.Message);
                        if (ee.InnerException != null)
                        {
                            DebugOut(StringTable.da(25333) + ee.InnerException.ToString());
                        }
                    }
                }
                else
                {
                    homePlugProxy = value;
                }
            }
        }
        //**************************************************************
    }
    //**************************************************************

    //**************************************************************
    internal sealed partial class IpMacAgent : IAgentLifecycle, IDisposable, IAgentBaseCallback, IAgentIPMacCallback
    {
        //**************************************************************
        public void Dispose()
        {
            // IpMacAgent repeats the HomePlugAgent order, with one difference: its watchdog timer
            // and device id are released before Close.
            isDisposed = true;
            DebugOut(StringTable.da(23087));
            // watchdogTimer is closed and released, and adapterDeviceId cleared, before the
            // lifecycle Close runs.
            if (watchdogTimer != null)
            {
                watchdogTimer.Close();
                watchdogTimer = null;
            }
            adapterDeviceId = null;
            ((IAgentLifecycle)this).Close();
            // As in the other agents, the field is cleared directly, which bypasses the IpMacProxy
            // setter and its CloseProxy call.
            ipMacProxy = null;
            sink = null;
        }
        //**************************************************************

        //**************************************************************
        private IAgentIPMac IpMacProxy
        {
            [DebuggerNonUserCode]
            get
            {
                return ipMacProxy;
            }

            [DebuggerNonUserCode]
            set
            {
                // Assigning null while ipMacProxy is already null matches neither branch here, so
                // nothing is stored or logged. A non-null value still overwrites the field without
                // closing the old proxy.
                if (value == null && ipMacProxy != null)
                {
                    // This catch takes every exception type, so a failed close never escapes the
                    // setter. The old proxy stays stored, and only the log records the failure.
                    try
                    {
                        InProcFactory.CloseProxy(ipMacProxy);
                        DebugOut(StringTable.da(26706) + typeof(IAgentIPMac).ToString());
                        // Reached only when the close succeeds. On failure ipMacProxy keeps the old
                        // proxy.
                        ipMacProxy = null;
                    }
                    catch (Exception ee)
                    {
                        DebugOut(StringTable.da(26769) + ee.Message);
                        if (ee.InnerException != null)
                        {
                            DebugOut(StringTable.da(26830) + ee.InnerException.ToString());
                        }
                    }
                }
                else if (value != null)
                {
                    ipMacProxy = value;
                }
            }
        }
        //**************************************************************
    }
    //**************************************************************

    //**************************************************************
    internal sealed partial class RouterAgent2 : IAgentLifecycle, IDisposable, IAgentBaseCallback, IAgentRouterI2Callback
    {
        //**************************************************************
        private string agentKey;
        private string agentLabel;
        /// <summary>
        /// Keeps the default AgentPrio value until something assigns it, because the constructor
        /// does not set it.
        /// </summary>
        private AgentPrio currentPrio;
        private IAgentSink sink;
        /// <summary>
        /// Because the field is volatile, a write on one thread is seen by reads on other threads
        /// without a lock.
        /// </summary>
        private volatile bool isDisposed;
        /// <summary>
        /// Null after construction. The constructor sets only the sink, the key and the label.
        /// </summary>
        private IAgentRouterI2 routerProxy;
        //**************************************************************

        //**************************************************************
        internal RouterAgent2(IAgentSink sink, string agentKey, string agentLabel)
        {
            this.sink = sink;
            this.agentKey = agentKey;
            this.agentLabel = agentLabel;
        }
        //**************************************************************
    }
    //**************************************************************

    //**************************************************************
    internal sealed partial class RouterAgent : IAgentLifecycle, IDisposable, IAgentBaseCallback, IAgentRouterCallback
    {
        //**************************************************************
        public void Dispose()
        {
            isDisposed = true;
            DebugOut(StringTable.da(23087));
            ((IAgentLifecycle)this).Close();
            // The field is cleared directly, as in the other Dispose methods, so the RouterProxy
            // setter does not run again.
            routerProxy = null;
            sink = null;
        }
        //**************************************************************

        //**************************************************************
        private IAgentRouter RouterProxy
        {
            [DebuggerNonUserCode]
            get
            {
                return routerProxy;
            }

            [DebuggerNonUserCode]
            set
            {
                // Follows the same rules as HomePlugAgent, with one difference: assigning null
                // while no proxy is held does nothing instead of storing null again.
                if (value == null)
                {
                    if (routerProxy != null)
                    {
                        // Here too only the faulted-object exception is caught. Other failures
                        // propagate to whoever assigned the property.
                        try
                        {
                            InProcFactory.CloseProxy(routerProxy);
                            DebugOut(StringTable.da(28320) + typeof(IAgentRouter).ToString());
                            // Skipped when closing faults, so routerProxy still refers to the faulted
                            // proxy.
                            routerProxy = null;
                        }
                        catch (System.ServiceModel.CommunicationObjectFaultedException ee)
                        {
                            DebugOut(StringTable.da(28385) + ee.Message);
                            if (ee.InnerException != null)
                            {
                                DebugOut(StringTable.da(28448) + ee.InnerException.ToString());
                            }
                        }
                    }
                }
                else
                {
                    routerProxy = value;
                }
            }
        }
        //**************************************************************
    }
    //**************************************************************

    //**************************************************************
    internal sealed partial class WLanAgent : IAgentLifecycle, IDisposable, IAgentBaseCallback, IAgentWLanCallback
    {
        //**************************************************************
        private AgentPrio prio;
        private Guid sessionId;
        private string name;
        private string label;
        private IAgentSink sink;
        /// <summary>
        /// Volatile for the same reason as in RouterAgent2: a disposal recorded on one thread must
        /// be visible on others without locking.
        /// </summary>
        private volatile bool isDisposed;
        private IAgentWLan wlanProxy;
        //**************************************************************
        
        //**************************************************************
        internal WLanAgent(IAgentSink sink)
        {
            // Only the sink is set. The fields prio, sessionId, name, label and wlanProxy keep
            // their default values until other code assigns them.
            this.sink = sink;
        }
        //**************************************************************
    }
    //**************************************************************
}
