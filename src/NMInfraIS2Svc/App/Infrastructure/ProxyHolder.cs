/*
 * Keeps lazily created client proxies for the database and signals services and hands them out
 * through two properties. Each property rebuilds its proxy when the channel has left the Created,
 * Opening or Opened states. Getters and setters all lock syncRoot, so creating, replacing and
 * closing either proxy happen one thread at a time. The instance passes itself to
 * GenerateProxy4Host, which works because it implements both callback interfaces. LocalDatabase
 * and LocalSignals return this same object typed as the service interfaces. Assigning null through
 * a setter closes the current channel before clearing it.
 */
using System;

namespace App.Infrastructure
{
    internal sealed partial class ProxyHolder : Fendavel.MInfraIS2.IManagMIOBDatabase, Fendavel.MInfraIS2.IManagMIOBDatabaseCallback, Fendavel.MInfraIS2.IManagMIOBSignals, Fendavel.MInfraIS2.IManagMIOBSignalsCallback
    {
        /// <summary>
        /// Public lock shared by both proxy properties, so code elsewhere that holds it also blocks
        /// proxy creation and replacement.
        /// </summary>
        public object syncRoot = new object();
        private bool isMMMDagent = false;
        private string Host;
        private Fendavel.MInfraIS2.IManagMIOBDatabase _ClientDB_Proxy;
        private Fendavel.MInfraIS2.IManagMIOBSignals _Signals_Proxy;
        private int requestOpenProxyRetrys = 0;
        private int requestOpenProxyCountSignal = 0;
        private int requestOpenProxyCount = 0;
        private int requestOpenProxyCountHost = 0;
        private int requestOpenProxyCountMgmt = 0;
        private int requestLastTimeProxyRequestCountCheck = 0;
        private int requestOpenProxyAfterTimeSpanCount = 0;
        private int proxyStatCounter1 = 0;
        private int proxyStatCounter2 = 0;
        private int proxyStatCounter3 = 0;
        private int proxyStatCounter4 = 0;
        private int proxyStatCounter5 = 0;
        private int nProxyReset = 0;
        private int nProxyResetDatabase = 0;

        /// <summary>
        /// Returns this instance itself, so calls made through it run this class's own
        /// implementation.
        /// </summary>
        private Fendavel.MInfraIS2.IManagMIOBDatabase LocalDatabase
        {
            get
            {
                return this;
            }
        }

        private Fendavel.MInfraIS2.IManagMIOBSignals LocalSignals
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// If no proxy exists and no factory is registered, the getter returns null; the next call
        /// tries again. A proxy counts as usable while it is Created, Opening or Opened. Closing,
        /// Closed or Faulted makes the getter close it and create a replacement.
        /// </summary>
        private Fendavel.MInfraIS2.IManagMIOBDatabase Proxy
        {
            get
            {
                lock (syncRoot)
                {
                    if (null == _ClientDB_Proxy)
                    {
                        if (null != MInfraIS2Mgmt.Managers.IProxyFactory)
                        {
                            _ClientDB_Proxy = MInfraIS2Mgmt.Managers.IProxyFactory.GenerateProxy4Host<Fendavel.MInfraIS2.IManagMIOBDatabase>(this);
                        }
                    }
                    else
                    {
                        try
                        {
                            System.ServiceModel.ICommunicationObject commObject = _ClientDB_Proxy as System.ServiceModel.ICommunicationObject;
                            System.ServiceModel.CommunicationState state = commObject.State;
                            bool isUsable = System.ServiceModel.CommunicationState.Created == state
                                || System.ServiceModel.CommunicationState.Opening == state
                                || System.ServiceModel.CommunicationState.Opened == state;
                            if (!isUsable)
                            {
                                // Calling Close on a Faulted WCF channel throws, so a faulted
                                // proxy usually reaches the catch block below instead of the lines
                                // after this one.
                                commObject.Close();
                                _ClientDB_Proxy = null;
                                // The factory is not null-checked here. If it is null, the
                                // exception goes to the catch block, which leaves the field null.
                                _ClientDB_Proxy = MInfraIS2Mgmt.Managers.IProxyFactory.GenerateProxy4Host<Fendavel.MInfraIS2.IManagMIOBDatabase>(this);
                                nProxyResetDatabase++;
                            }
                        }
                        catch (System.Exception)
                        {
                            // Any failure while checking, closing or rebuilding ends here. A new
                            // proxy is made only if a factory exists, but the reset is counted
                            // either way, once per failed check.
                            if (null != MInfraIS2Mgmt.Managers.IProxyFactory)
                            {
                                _ClientDB_Proxy = MInfraIS2Mgmt.Managers.IProxyFactory.GenerateProxy4Host<Fendavel.MInfraIS2.IManagMIOBDatabase>(this);
                            }
                            nProxyResetDatabase++;
                        }
                    }
                    return _ClientDB_Proxy;
                }
            }
            // A null value closes the current channel before clearing it, and exceptions from
            // Close propagate to the caller. A non-null value simply replaces the field.
            set
            {
                lock (syncRoot)
                {
                    if (null == value)
                    {
                        System.ServiceModel.ICommunicationObject srvObject = _ClientDB_Proxy as System.ServiceModel.ICommunicationObject;
                        if (null != srvObject)
                        {
                            srvObject.Close();
                        }
                    }
                    _ClientDB_Proxy = value;
                }
            }
        }

        /// <summary>
        /// Same lifecycle as Proxy, applied to the signals service, with rebuilds counted in
        /// nProxyReset.
        /// </summary>
        private Fendavel.MInfraIS2.IManagMIOBSignals proxyMIOBClient
        {
            get
            {
                lock (syncRoot)
                {
                    if (null == _Signals_Proxy)
                    {
                        if (null != MInfraIS2Mgmt.Managers.IProxyFactory)
                        {
                            _Signals_Proxy = MInfraIS2Mgmt.Managers.IProxyFactory.GenerateProxy4Host<Fendavel.MInfraIS2.IManagMIOBSignals>(this);
                        }
                    }
                    else
                    {
                        try
                        {
                            System.ServiceModel.ICommunicationObject srvObject = _Signals_Proxy as System.ServiceModel.ICommunicationObject;
                            if (System.ServiceModel.CommunicationState.Created != srvObject.State && System.ServiceModel.CommunicationState.Opening != srvObject.State && System.ServiceModel.CommunicationState.Opened != srvObject.State)
                            {
                                srvObject.Close();
                                _Signals_Proxy = null;
                                _Signals_Proxy = MInfraIS2Mgmt.Managers.IProxyFactory.GenerateProxy4Host<Fendavel.MInfraIS2.IManagMIOBSignals>(this);
                                nProxyReset++;
                            }
                        }
                        catch (System.Exception)
                        {
                            if (null != MInfraIS2Mgmt.Managers.IProxyFactory)
                            {
                                _Signals_Proxy = MInfraIS2Mgmt.Managers.IProxyFactory.GenerateProxy4Host<Fendavel.MInfraIS2.IManagMIOBSignals>(this);
                            }
                            nProxyReset++;
                        }
                    }
                    return _Signals_Proxy;
                }
            }
            // Unlike the database setter, exceptions from Close are swallowed, so clearing with
            // null always reaches the assignment.
            set
            {
                lock (syncRoot)
                {
                    if (null == value)
                    {
                        try
                        {
                            System.ServiceModel.ICommunicationObject srvObject = _Signals_Proxy as System.ServiceModel.ICommunicationObject;
                            if (null != srvObject)
                            {
                                srvObject.Close();
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    _Signals_Proxy = value;
                }
            }
        }
    }
}
