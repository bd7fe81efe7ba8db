using System;
using System.Diagnostics;
using Fendavel.MInfraIS2;
using MInfraIS2Core;

namespace AgentClients
{
    //**************************************************************
    internal interface IAgentSink
    {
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
            // The flag is set before anything is torn down, so code that checks it sees the agent
            // as disposed during the Close call below.
            cs = true;
            cy(StringTable.da(23087));
            ((IAgentLifecycle)this).Close();
            // Cleared after Close, which may still need the proxy and the other reference while it
            // runs.
            ct = null;
            cr = null;
        }
        //**************************************************************

        //**************************************************************
        private IAgentHomePlug HomePlugProxy
        {
            [DebuggerNonUserCode]
            get
            {
                return ct;
            }

            [DebuggerNonUserCode]
            set
            {
                // A non-null value replaces the current proxy without closing it, so the old one
                // must be closed first by assigning null. Assigning null while ct is already null
                // falls to the else branch and just stores null again.
                if (value == null && ct != null)
                {
                    try
                    {
                        // Only CommunicationObjectFaultedException is caught here; any other
                        // exception from closing reaches the caller, Dispose included.
                        InProcFactory.CloseProxy(ct);
                        cy(StringTable.da(25264) + typeof(IAgentHomePlug).ToString());
                        // Cleared only after a successful close. When the close faults, ct keeps
                        // the faulted proxy and the getter still returns it.
                        ct = null;
                    }
                    catch (System.ServiceModel.CommunicationObjectFaultedException ee)
                    {
                        cy(StringTable.da(25333) + ee.Message);
                        if (ee.InnerException != null)
                        {
                            cy(StringTable.da(25333) + ee.InnerException.ToString());
                        }
                    }
                }
                else
                {
                    ct = value;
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
            // The flag is set first so that work racing with disposal sees it before the fields
            // below are released.
            dk = true;
            dm(StringTable.da(23087));
            // dd is closed and released, and io cleared, before the lifecycle Close runs.
            if (dd != null)
            {
                dd.Close();
                dd = null;
            }
            io = null;
            ((IAgentLifecycle)this).Close();
            // Cleared only after Close has run, so Close can still reach these fields.
            dl = null;
            dh = null;
        }
        //**************************************************************

        //**************************************************************
        private IAgentIPMac IpMacProxy
        {
            [DebuggerNonUserCode]
            get
            {
                return dl;
            }

            [DebuggerNonUserCode]
            set
            {
                // Unlike the other agents, this setter catches every exception from closing, so
                // disposal continues even when the close fails for a reason other than a fault.
                if (value == null && dl != null)
                {
                    try
                    {
                        InProcFactory.CloseProxy(dl);
                        dm(StringTable.da(26706) + typeof(IAgentIPMac).ToString());
                        // Reached only when the close succeeds. On failure dl keeps the old proxy.
                        dl = null;
                    }
                    catch (Exception ee)
                    {
                        dm(StringTable.da(26769) + ee.Message);
                        if (ee.InnerException != null)
                        {
                            dm(StringTable.da(26830) + ee.InnerException.ToString());
                        }
                    }
                }
                else if (value != null)
                {
                    dl = value;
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
        private AgentPrio currentPrio;
        private IAgentSink sink;
        /// <summary>
        /// Volatile so that a write from one thread is seen by reads on other threads without a
        /// lock.
        /// </summary>
        private volatile bool isDisposed;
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
            // The flag is set before Close so the rest of the class can tell the shutdown has
            // begun.
            dy = true;
            ea(StringTable.da(23087));
            ((IAgentLifecycle)this).Close();
            // Cleared after Close so that Close can still use the proxy.
            dz = null;
            dx = null;
        }
        //**************************************************************

        //**************************************************************
        private IAgentRouter RouterProxy
        {
            [DebuggerNonUserCode]
            get
            {
                return dz;
            }

            [DebuggerNonUserCode]
            set
            {
                if (value == null)
                {
                    // A null assigned while no proxy is held does nothing.
                    if (dz != null)
                    {
                        try
                        {
                            // Only a faulted communication object is caught. Other exceptions from
                            // closing propagate to the caller.
                            InProcFactory.CloseProxy(dz);
                            ea(StringTable.da(28320) + typeof(IAgentRouter).ToString());
                            // Skipped when closing faults, so dz still refers to the faulted
                            // proxy.
                            dz = null;
                        }
                        catch (System.ServiceModel.CommunicationObjectFaultedException ee)
                        {
                            ea(StringTable.da(28385) + ee.Message);
                            if (ee.InnerException != null)
                            {
                                ea(StringTable.da(28448) + ee.InnerException.ToString());
                            }
                        }
                    }
                }
                else
                {
                    // Overwrites any existing proxy without closing it. Assign null first to
                    // release the old one.
                    dz = value;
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
        /// Volatile so the disposed state written on one thread is visible to callbacks running on
        /// other threads.
        /// </summary>
        private volatile bool isDisposed;
        private IAgentWLan wlanProxy;
        //**************************************************************
        
        //**************************************************************
        internal WLanAgent(IAgentSink sink)
        {
            this.sink = sink;
        }
        //**************************************************************
    }
    //**************************************************************
}
