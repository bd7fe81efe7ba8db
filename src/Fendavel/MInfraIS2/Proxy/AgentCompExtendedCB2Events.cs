using System;
using System.Collections.Generic;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp;
using SystemNetwork = Fendavel.MSystemHlp.SystemNetwork;
using System.Diagnostics.CodeAnalysis;

namespace Fendavel.MInfraIS2.Proxy
{
    /// <summary>
    /// Bridges the IAgentCompExtendedCallback notification to the subscribable FinishedEvent; it
    /// carries no payload, so a subscriber only learns that the job ended.
    /// </summary>
    public sealed class AgentCompExtendedCB2Events : AgentBaseCB2Events, IAgentCompExtendedCallback
    {
        public GenericEventHandlerList<FinishedEventArgs> FinishedEvent = new GenericEventHandlerList<FinishedEventArgs>();

        public AgentCompExtendedCB2Events()
        {
        }

        public sealed class FinishedEventArgs : EventArgs
        {
            public FinishedEventArgs()
            {
            }

        }

        #region IAgentCompExtendedCallback Member

        /// <summary>
        /// Implementierung des Finished-Callbacks.
        /// Es wird ein Event ausgelöst.
        /// </summary>
        void IAgentCompExtendedCallback.Finished()
        {
            // Uses RaiseGenericEvent, while the Ras and UPnP callbacks use SyncRaiseGenericEvent;
            // keep this choice in mind before changing how handlers are dispatched.
            FinishedEvent.RaiseGenericEvent(this, new FinishedEventArgs());
        }

        #endregion
    }

    /// <summary>
    /// Implements IAgentMbnCallback with no events of its own; only the members inherited from
    /// AgentBaseCB2Events apply here.
    /// </summary>
    public sealed class AgentMbnCB2Events : AgentBaseCB2Events, IAgentMbnCallback
    {
        public AgentMbnCB2Events()
        {
        }

    }

    /// <summary>
    /// Turns dial-up entry lists and connection state notifications into two separate subscribable
    /// events.
    /// </summary>
    public sealed class AgentRasCB2Events : AgentBaseCB2Events, IAgentRasCallback
    {
        public sealed class EntryListReceivedEventArgs : EventArgs
        {
            /// <summary>
            /// The array passed in by the service is stored as it is, so it can be null or empty;
            /// handlers must check it before iterating.
            /// </summary>
            public readonly CMIOB_RASEntry[] EntryListReceived;

            public EntryListReceivedEventArgs(CMIOB_RASEntry[] EntryListReceived)
            {
                this.EntryListReceived = EntryListReceived;
            }

        }

        public sealed class ConnectionStateReceivedEventArgs : EventArgs
        {
            public readonly CMIOB_Connection ConnectionStateReceived;

            public ConnectionStateReceivedEventArgs(CMIOB_Connection ConnectionStateReceived)
            {
                this.ConnectionStateReceived = ConnectionStateReceived;
            }

        }

        public GenericEventHandlerList<EntryListReceivedEventArgs> EntryListReceivedEvent = new GenericEventHandlerList<EntryListReceivedEventArgs>();
        public GenericEventHandlerList<ConnectionStateReceivedEventArgs> ConnectionStateReceivedEvent = new GenericEventHandlerList<ConnectionStateReceivedEventArgs>();

        public AgentRasCB2Events()
        {
        }

        #region IAgentRasCallback Member

        /// <summary>
        /// Implementierung des EntryListReceived-Callbacks.
        /// Es wird ein Event ausgelöst.
        /// </summary>
        void IAgentRasCallback.EntryListReceived(CMIOB_RASEntry[] e)
        {
            // Raised through SyncRaiseGenericEvent with a new args instance for each notification,
            // so all handlers receive the same array reference.
            EntryListReceivedEvent.SyncRaiseGenericEvent(this, new EntryListReceivedEventArgs(e));
        }

        /// <summary>
        /// Implementierung des ConnectionStateReceived-Callbacks.
        /// Es wird ein Event ausgelöst.
        /// </summary>
        void IAgentRasCallback.ConnectionStateReceived(CMIOB_Connection e)
        {
            ConnectionStateReceivedEvent.SyncRaiseGenericEvent(this, new ConnectionStateReceivedEventArgs(e));
        }

        #endregion
    }

    /// <summary>
    /// Turns discovered-device lists into DeviceListReceivedEvent; the array can be null or empty,
    /// as with the Ras entries.
    /// </summary>
    public sealed class AgentUPnPCB2Events : AgentBaseCB2Events, IAgentUPnPCallback
    {
        public sealed class DeviceListReceivedEventArgs : EventArgs
        {
            public readonly CMIOB_UPnPDevice[] DeviceListReceived;

            public DeviceListReceivedEventArgs(CMIOB_UPnPDevice[] DeviceListReceived)
            {
                this.DeviceListReceived = DeviceListReceived;
            }

        }

        public GenericEventHandlerList<DeviceListReceivedEventArgs> DeviceListReceivedEvent = new GenericEventHandlerList<DeviceListReceivedEventArgs>();

        public AgentUPnPCB2Events()
        {
        }

        #region IAgentUPnPCallback Member

        /// <summary>
        /// Implementierung des DeviceListReceived-Callbacks.
        /// Es wird ein Event ausgelöst.
        /// </summary>
        void IAgentUPnPCallback.DeviceListReceived(CMIOB_UPnPDevice[] e)
        {
            DeviceListReceivedEvent.SyncRaiseGenericEvent(this, new DeviceListReceivedEventArgs(e));
        }

        #endregion
    }

    /// <summary>
    /// Spezifische callback instance für das <see cref="AgentSystemNetwork"></see> server remote object.
    /// 
    /// Dieser Callback wird verwendet, um via callbacks die anfängliche Status-Liste der net. adapter Informationen zu erfassen.
    /// Sync events und Change events für Änderung vom Netzwerk-Adapter-Status (z.B. Connect/Disconnect) werden verfügbar gemacht.
    /// </summary>
    public sealed class AgentSystemNetworkCB2Events : AgentBaseCB2Events, IAgentSystemNetworkCallback
    {
        // delegate declaration for handling the SyncEvent
        public delegate void SyncEventEventHandler(object sender, SyncEventEventArgs e);
        // delegate declaration for handling the AllSyncEventsFired event
        public delegate void AllSyncEventsFiredEventHandler(object sender, AllSyncEventsFiredEventArgs e);
        // delegate declaration for handling the ChangeEvent
        public delegate void ChangeEventEventHandler(object sender, ChangeEventEventArgs e);

        // Helper member variable fpr counting SyncEvents before raising an "all sync event events fired" event.
        private int m_iSyncEventCounter = 0;
        // thread safe List not required because basic assumption is that event handler methods are added only on one thread
        private List<SyncEventEventHandler> m_syncEventHandler = new List<SyncEventEventHandler>();
        /// <summary>
        /// All three handler lists share the one static lock, so adding or removing handlers and
        /// raising events are serialized across every instance of this class.
        /// </summary>
        private List<AllSyncEventsFiredEventHandler> m_syncEventsFiredEventHandler = new List<AllSyncEventsFiredEventHandler>();
        private List<ChangeEventEventHandler> m_changeEventEventHandler = new List<ChangeEventEventHandler>();

        public AgentSystemNetworkCB2Events() : base()
        {
        }

        /// <summary>
        /// Static, so a handler running on one instance blocks raises and subscriptions on all
        /// other instances until it returns.
        /// </summary>
        private static object m_lockSyncDelegate = new object();

        #region IAgentSystemNetworkCallback Member

        /// <summary>
        /// The counter is incremented without the lock, so it stays correct only while the service
        /// delivers SyncEvent and AllSyncEventsFired one after another.
        /// </summary>
        public void SyncEvent(SystemNetwork.AdapterInfo pAdaInfo)
        {
            // Counter increment
            m_iSyncEventCounter++;
            // AgentSystemNetwork.AdapterInfo can not be passed to SyncEvent(object sender, EventArgs e)
            OnSynchAdapterEvent(this, pAdaInfo);
        }

        public void AllSyncEventsFired()
        {
            // Reports how many SyncEvent calls came in since the last reset; for example, three
            // adapter syncs followed by this call deliver Count = 3.
            OnAllSyncEventsFiredEvent(this, m_iSyncEventCounter);
            // reset counter to zero
            m_iSyncEventCounter = 0;
        }

        public void ChangeEvent(SystemNetwork.AdapterInfo pLastAdaInfo, SystemNetwork.AdapterInfo pActAdaInfo, SystemNetwork.AdapterInfoChanges pAdapterChanges)
        {
            // Passes the previous state, the current state and the change set unchanged to every
            // ChangeEventsFiredEvent handler.
            OnChangeAdapterEvent(this, pLastAdaInfo, pActAdaInfo, pAdapterChanges);

        }
        #endregion

        public sealed class SyncEventEventArgs : EventArgs
        {
            public readonly SystemNetwork.AdapterInfo Adaptinfo;

            public SyncEventEventArgs(SystemNetwork.AdapterInfo padaInfo)
            {
                this.Adaptinfo = padaInfo;
            }
        }

        public sealed class AllSyncEventsFiredEventArgs : EventArgs
        {
            public readonly int Count;

            public AllSyncEventsFiredEventArgs(int Count)
            {
                this.Count = Count;
            }
        }

        public sealed class ChangeEventEventArgs : EventArgs
        {
            public readonly SystemNetwork.AdapterInfo AdaInfoLast;
            public readonly SystemNetwork.AdapterInfo AdaInfoAct;
            public readonly SystemNetwork.AdapterInfoChanges AdaptInfoChanges;

            public ChangeEventEventArgs(SystemNetwork.AdapterInfo AdapterLast, SystemNetwork.AdapterInfo AdapterAct, SystemNetwork.AdapterInfoChanges AdaptChange)
            {
                this.AdaInfoLast = AdapterLast;
                this.AdaInfoAct = AdapterAct;
                this.AdaptInfoChanges = AdaptChange;
            }

        }

        /// <summary>
        /// Event wird gefeuert (ausgelöst), wenn die MInfraIS2Server sich in den Status Running versetzt.
        /// Wenn die IAgentSystemNetworkCallback.SyncEvent-Callback-Methode in dieser Callback-Client-Klasse aufgerufen wird,
        /// bedeutet dies, dass dies die Events seit Start des MInfraIS2Servers sind.
        /// </summary>
        public event SyncEventEventHandler SyncEventEvent
        {
            add
            {
                // A delegate that is already in the list is not added a second time, so
                // subscribing the same handler twice still makes it run only once per raise.
                lock (m_lockSyncDelegate)
                {
                    // if Handler isnt already in the **Thread not Safe** List add it
                    if (!m_syncEventHandler.Contains(value))
                    {
                        m_syncEventHandler.Add(value);
                    }
                }
            }
            // Contains is checked outside the lock, so a remove that runs at the same moment as an
            // add or a raise can miss the handler; removing a handler that is not subscribed does
            // nothing.
            remove
            {
                // Weil die Verbindung schon hergestellt ist in jedem Fall unschädlich
                if (m_syncEventHandler.Contains(value))
                {
                    lock (m_lockSyncDelegate)
                    {
                        // If Handler is in the **Thread not Safe** List remove it
                        m_syncEventHandler.Remove(value);
                    }
                }               
            }
        }

        private void OnSynchAdapterEvent(Object o, SystemNetwork.AdapterInfo adaInfo)
        {
            try
            {
                // Handlers run while the static lock is held, so a handler that subscribes or
                // unsubscribes on another thread and waits for it will deadlock. Changing the list
                // from inside the handler on the same thread re-enters the lock; the foreach runs
                // over a snapshot, so it is not affected.
                lock (m_lockSyncDelegate)
                {
                    if (m_syncEventHandler.Count > 0)
                    {
                        foreach (SyncEventEventHandler x in m_syncEventHandler.ToArray())
                        {
                            // Each handler is wrapped on its own, so one handler that throws is
                            // logged and the remaining handlers are still called.
                            try
                            {
                                // A new args object is created for each handler, but all of them
                                // refer to the same AdapterInfo instance.
                                x(this, new SyncEventEventArgs(adaInfo));
                            }
                            catch (Exception exe)
                            {
                                OutputHelper.WriteLine(@"Exception in: OnSynchAdapterEvent -> Handler invoke: " + @"Message: " + exe.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine(@"Exception in: OnSynchAdapterEvent -> " + @"Message: " + ex.ToString());
            }
        }

        /// <summary>
        /// Event wird gefeuert (ausgelöst), wenn die MInfraIS2Server sich in den Status Running versetzt.
        /// Wenn die <see cref="IAgentSystemNetworkCallback.AllSyncEventsFired"/>-Callback-Methode in dieser Callback-Client-Class aufgerufen wird, bedeutet dies, dass alle 
        /// benötigten Events seit Start des MInfraIS2Servers gefeuert wurden.
        /// </summary>
        public event AllSyncEventsFiredEventHandler AllSyncEventsFiredEvent
        {
            // Follows the same duplicate-free add and lock rules as SyncEventEvent.
            add
            {
                lock (m_lockSyncDelegate)
                {
                    // if Handler isnt already in the **Thread not Safe** List add it
                    if (!m_syncEventsFiredEventHandler.Contains(value))
                    {
                        m_syncEventsFiredEventHandler.Add(value);
                    }
                }
            }
            remove
            {
                // Weil die Verbindung schon hergestellt ist in jedem Fall unschädlich
                if (m_syncEventsFiredEventHandler.Contains(value))
                {
                    lock (m_lockSyncDelegate)
                    {
                        // If Handler is in the **Thread not Safe** List remove it
                        m_syncEventsFiredEventHandler.Remove(value);
                    }
                }
            }
        }

        private void OnAllSyncEventsFiredEvent(Object o, int count)
        {
            try
            {
                // Uses the same held-lock dispatch as OnSynchAdapterEvent, so the same re-entrancy
                // rules apply to these handlers.
                lock (m_lockSyncDelegate)
                {
                    if (m_syncEventsFiredEventHandler.Count > 0)
                    {
                        foreach (AllSyncEventsFiredEventHandler x in m_syncEventsFiredEventHandler.ToArray())
                        {
                            try
                            {
                                x(this, new AllSyncEventsFiredEventArgs(count));
                            }
                            catch (Exception exe)
                            {
                                OutputHelper.WriteLine(@"Exception in: OnAllSyncEventsFiredEvent -> Handler invoke: " + @"Message: " + exe.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine(@"Exception in: OnAllSyncEventsFiredEvent -> " + @"Message: " + ex.ToString());
            }
        }

        /// <summary>
        /// Task AgentSystemNetwork: Event wird nur gefeuert (ausgelöst), wenn die MInfraIS2Server sich in den Status Running versetzt.
        /// </summary>
        public event ChangeEventEventHandler ChangeEventsFiredEvent
        {
            // Follows the same duplicate-free add and lock rules as SyncEventEvent.
            add
            {
                lock (m_lockSyncDelegate)
                {
                    // if Handler isnt already in the **Thread not Safe** List add it
                    if (!m_changeEventEventHandler.Contains(value))
                    {
                        m_changeEventEventHandler.Add(value);
                    }
                }
            }
            remove
            {
                // Weil die Verbindung schon hergestellt ist in jedem Fall unschädlich
                if (m_changeEventEventHandler.Contains(value))
                {
                    lock (m_lockSyncDelegate)
                    {
                        // If Handler is in the **Thread not Safe** List remove it
                        m_changeEventEventHandler.Remove(value);
                    }
                }
            }
        }

        private void OnChangeAdapterEvent(Object o, SystemNetwork.AdapterInfo adaInfoLast, SystemNetwork.AdapterInfo adaInfoAct, SystemNetwork.AdapterInfoChanges M_AdapterInfoChanges)
        {
            try
            {
                // Uses the same held-lock dispatch as OnSynchAdapterEvent; a failing handler is
                // logged, and the other handlers still run.
                lock (m_lockSyncDelegate)
                {
                    if (m_changeEventEventHandler.Count > 0)
                    {
                        // invoke each single event in the SubscriberCallbackList
                        foreach (ChangeEventEventHandler x in m_changeEventEventHandler.ToArray())
                        {
                            try
                            {
                                x(this, new ChangeEventEventArgs(adaInfoLast, adaInfoAct, M_AdapterInfoChanges));
                            }
                            catch (Exception exe)
                            {
                                OutputHelper.WriteLine(@"Exception in: OnChangeAdapterEvent -> Handler invoke: " + @"Message: " + exe.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                OutputHelper.WriteLine(@"Exception in: OnChangeAdapterEvent -> " + @"Message: " + ex.ToString());
            }
        }
    }
}
