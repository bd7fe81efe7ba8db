/*
 * Wraps a WCF duplex named-pipe proxy to the IClientInfo service and forwards each interface call
 * to it, so callers get a client that rebuilds its own connection. Every call goes through the
 * Channel property. Channel replaces a faulted proxy and, once a client id is known, replays
 * Register on the new proxy. For a client that started a scan it also replays SelectMask and
 * StartScan. The forwarding methods record the state that replay needs (id, version, priority,
 * scan parameters, mask) and retry once after CommunicationObjectFaultedException. Most successful
 * calls then report to the service watcher through SignalRequestAlive.
 */
#define DEBUG_OUT

using System;
using System.Collections.Generic;
using System.ServiceModel;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using System.Diagnostics;
using Fendavel.MSystemHlp;
using Fendavel.MSystemHlp.Container;

namespace MCommon.MInfraIS2
{
    internal class ClientInfoClient : IClientInfo, IDisposable
    {
        /// <summary>
        /// Set by a successful Register. When true, SelectMask answers VersionNotSupported without
        /// calling the service, and a reopen skips re-selecting the mask.
        /// </summary>
        bool _oldserver;
        /// <summary>
        /// Client id from the last Register. While it is Guid.Empty, a faulted proxy is replaced
        /// without any replay.
        /// </summary>
        Guid _guid;
        string _Version;
        /// <summary>
        /// Armed by Channel when it drops an unusable proxy while an id is known, and cleared only
        /// by UnRegister. While it stays true, every new proxy replays the registration.
        /// </summary>
        bool _reopen;
        /// <summary>
        /// True from a successful StartScan until StopScan. It decides whether a reopen restarts
        /// the scan with _Prio and _StartScanParams.
        /// </summary>
        bool _isstarter;
        int _Prio;
        StartScanParams _StartScanParams;
        /// <summary>
        /// Last mask passed to SelectMask on a new server, replayed on reopen.
        /// </summary>
        CMIOBObjectMask _mask;
        ClientInfoCallback _ClientInfoCallback;
        readonly IMInfraISSerivceWatcher _IMInfraISSerivceWatcher;

        /// <summary>
        /// Built once in the constructor and nulled by Dispose; Channel creates every proxy from
        /// it.
        /// </summary>
        private DuplexAgentProxyFactory<IClientInfo, IClientInfoCallback, ClientInfoCallback> channelFactory;
        IClientInfo proxy;
        int iCounter;


        /// <summary>
        /// Wraps the caller's callback in ClientInfoCallback, which the duplex factory uses for
        /// calls coming back from the service. No channel is opened here; the first read of Channel
        /// does that.
        /// </summary>
        internal ClientInfoClient(IClientInfoCallback ccb, IMInfraISSerivceWatcher iMInfraISSerivceWatcher)
        {
            _ClientInfoCallback = new ClientInfoCallback(ccb);
            _IMInfraISSerivceWatcher = iMInfraISSerivceWatcher;


            // The cast uses as, so this requires a NetNamedPipeBinding; any other type gives null
            // and the next line throws NullReferenceException.
            NetNamedPipeBinding ntb = ABC.NamedPipeBinding as NetNamedPipeBinding;
            // 0x1000000 is 16,777,216 bytes (16 MiB) for buffer and message size, and 0x800000 is
            // 8,388,608 bytes (8 MiB) for the pool. MaxBufferSize and MaxReceivedMessageSize are
            // kept equal, as WCF requires in buffered transfer mode.
            ntb.MaxBufferSize = 0x1000000;
            ntb.MaxBufferPoolSize = 0x800000;
            ntb.MaxReceivedMessageSize = 0x1000000;

            channelFactory = new DuplexAgentProxyFactory<IClientInfo, IClientInfoCallback, ClientInfoCallback>(_ClientInfoCallback, ntb);
            
            // Allows the service to impersonate the calling Windows identity when it acts on the
            // caller's behalf.
            channelFactory.Credentials.Windows.AllowedImpersonationLevel = System.Security.Principal.TokenImpersonationLevel.Impersonation;

            _oldserver = false;
        }

        /// <summary>
        /// Closes the proxy, ignoring only the faulted-state exception, then closes the factory;
        /// other exceptions from either Close propagate. The instance must not be used afterwards,
        /// since Channel reads channelFactory.
        /// </summary>
        public void Dispose()
        {
            DebugOut("Dispose");

            if (proxy as ICommunicationObject != null)
            {
                try
                {
                    (proxy as ICommunicationObject).Close();
                }
                catch (CommunicationObjectFaultedException)
                {
                }
            }


            proxy = null;
            channelFactory.Close();
            channelFactory = null;
        }


        /// <summary>
        /// Hands out the current proxy or builds a new one. A proxy counts as unusable when it is
        /// faulted or is not an ICommunicationObject. It is dropped, and if an id is known, _reopen
        /// is set. A new proxy with _reopen set is brought back to the registered state before it
        /// is returned, so the caller's own request follows the replay. Example: after Register(id)
        /// and StartScan(id, 3, p), a pipe fault makes the next call first send Register, then
        /// SelectMask (unless _oldserver), then StartScan(id, 3, p). Exceptions thrown during the
        /// replay reach the caller.
        /// </summary>
        protected IClientInfo Channel
        {
            get
            {
                if (proxy != null)
                {
                    if (proxy is ICommunicationObject)
                    {
                        ICommunicationObject co = proxy as ICommunicationObject;
                        if (co.State == CommunicationState.Faulted)
                        {
                            DebugOut("proxy is in Faulted state so open again");

                            proxy = null;

                            if (_guid.CompareTo(Guid.Empty) != 0)
                            {
                                _reopen = true;
                            }
                        }
                    }
                    else
                    {
                        DebugOut("proxy as communication unusable, so open again");

                        proxy = null;

                        if (_guid.CompareTo(Guid.Empty) != 0)
                        {
                            _reopen = true;
                        }
                    }
                }

                if (proxy == null)
                {
                    // This branch also runs on first use; _reopen is still false then, so nothing
                    // is replayed.
                    proxy = channelFactory.CreateChannel();


                    if (_reopen)
                    {
                        // The watcher is told about the new service before any replayed request
                        // goes out. Register is then replayed with ClientType.LORRAVEX and the
                        // current Windows user name, because clientType and user from the original
                        // Register call are not stored.
                        _IMInfraISSerivceWatcher.SignalConnected2NewService();

                        DebugOut("proxy reopen, so register again "
                            + ((_isstarter == true) ? "and StartScan" : ""));


                        // muss, weil neuer Proxy
                        proxy.Register(_guid, ClientType.LORRAVEX, _Version, Environment.UserName);

                        if (_isstarter)
                        {
                            DebugOut("proxy reopen and _isstarter, so startScan again ");

                            // im Bedarfsfall Mask neu setzen.
                            if (!_oldserver)
                            {
                                // An old server gets no SelectMask, which matches SelectMask
                                // refusing to send it there.
                                proxy.SelectMask(_guid, _mask);
                            }
                            // fortfahren wie bei vorheriger Proxy
                            proxy.StartScan(_guid, _Prio, _StartScanParams);
                        }

                        // Signalled once after the whole replay succeeds.
                        _IMInfraISSerivceWatcher.SignalRequestAlive();
                    }
                }

                return proxy;
            }
        }


        #region IClientInterface

        /// <summary>
        /// Forwards registration and derives _oldserver from the result. Returns the service's
        /// answer, or the retry's answer after a faulted proxy.
        /// </summary>
        public ClientRegisterReturn Register(Guid id, ClientType clientType, string version, string user)
        {
            DebugOut(string.Format("Register; {0}; {1}; {2}; {3}", id.ToString(), clientType.ToString(), version.ToString(), user));

            ClientRegisterReturn cr = ClientRegisterReturn.ServerFault;
            try
            {
                // These are set before Channel is read. A replay caused by a faulted proxy
                // therefore already registers with the new id and version, and the explicit call
                // below may then see AlreadyRegistered, which is handled like OK.
                _guid = id;
                _Version = version;
                
                cr = Channel.Register(id, clientType, version, user);

                DebugOut("Register ret: " + cr.ToString());

                if ((cr == ClientRegisterReturn.OK)
                      || (cr == ClientRegisterReturn.AlreadyRegistered))
                {
                    // Compares the version string the caller passed with the name of
                    // IFVersion.V100. It is updated only on OK or AlreadyRegistered, so a refused
                    // registration keeps the previous value.
                    if (_Version.Equals(IFVersion.V100.ToString()))
                    {
                        _oldserver = true;
                    }
                    else
                    {
                        _oldserver = false;
                    }
                }

                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("Register catch " + e.Message);
                // Channel has now seen the faulted proxy, so this second attempt runs on a new
                // one. Its result is returned without the alive signal, and a second failure
                // propagates. The other forwarding methods retry the same way.
                cr = Channel.Register(id, clientType, version, user);
            }
            return (cr);
        }


        /// <summary>
        /// Only forwards the call. _isstarter is set by StartScan, so SetStarter alone does not
        /// make a reopen restart a scan.
        /// </summary>
        public void SetStarter()
        {
            DebugOut(string.Format("SetStarter; "));
            
            try
            {
                Channel.SetStarter();
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetStarter catch " + e.Message);
                Channel.SetStarter();
            }


        }

        public void StartScan(Guid id, int Prio, StartScanParams StartScanParams)
        {
            DebugOut(string.Format("StartScan; {0}; {1}; {2}", id.ToString(), Prio.ToString(), StartScanParams.ToString()));

            try
            {
                Channel.StartScan(id, Prio, StartScanParams);

                // Stored only after the service accepted the call, so a failing StartScan leaves
                // the previous replay state as it was.
                _Prio = Prio;
                _StartScanParams = StartScanParams;
                _isstarter = true;

                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("StartScan catch " + e.Message);
                Channel.StartScan(id, Prio, StartScanParams);

                _Prio = Prio;
                _StartScanParams = StartScanParams;
                _isstarter = true;
            }
        }


        public void StopScan(Guid id)
        {
            DebugOut(string.Format("StopScan; {0}", id.ToString()));

            try
            {
                // Cleared before Channel is read, so a reopen triggered by this very call does not
                // restart the scan being stopped.
                _isstarter = false;
                Channel.StopScan(id);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("StopScan catch " + e.Message);
                _isstarter = false;
                Channel.StopScan(id);
            }
        }

        public void ChangePrio(Guid id, int prio)
        {
            DebugOut(string.Format("StopScan; {0}, {1}", id.ToString(), prio.ToString()));

            try
            {
                // Stored before the call, so if Channel reopens here, the replayed StartScan
                // already uses the new priority.
                _Prio = prio;
                Channel.ChangePrio(id, prio);

                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("ChangePrio catch " + e.Message);
                Channel.ChangePrio(id, prio);
            }
        }


        public void UnRegister(Guid id)
        {
            DebugOut(string.Format("UnRegister; {0}", id.ToString()));

            try
            {
                // Cleared before Channel is read, so a faulted proxy is replaced without replaying
                // Register for a client that is leaving. _guid is kept, so a later fault arms
                // _reopen again.
                _reopen = false;
                Channel.UnRegister(id);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("UnRegister catch " + e.Message);
                _reopen = false;
                Channel.UnRegister(id);
            }
        }


        public void AutoScan(Guid id, Boolean On)
        {
            DebugOut(string.Format("AutoScan; {0}, {1}", id.ToString(), On.ToString()));

            try
            {
                Channel.AutoScan(id, On);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("AutoScan catch " + e.Message);
                Channel.AutoScan(id, On);
            }
        }

        /// <summary>
        /// Each list getter follows the same pattern: fetch, log the element count, signal alive.
        /// On a faulted proxy it makes one retry and returns that result directly.
        /// </summary>
        public CMIOB_Adapter[] GetCMIOB_AdapterList()
        {
            try
            {
                CMIOB_Adapter[] scl = Channel.GetCMIOB_AdapterList();

                DebugOut(" if GetCMIOB_AdapterList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_AdapterList catch " + e.Message);
                return (Channel.GetCMIOB_AdapterList());
            }
        }

        public CMIOB_IPMac[] GetCMIOB_IPMacList()
        {
            try
            {
                CMIOB_IPMac[] scl = Channel.GetCMIOB_IPMacList();

                DebugOut(" if GetCMIOB_IPMacList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_IPMacList catch " + e.Message);
                return (Channel.GetCMIOB_IPMacList());
            }
        }

        public CMIOB_ComputerExtended[] GetCMIOB_ComputerExtendedList()
        {
            try
            {
                CMIOB_ComputerExtended[] scl = Channel.GetCMIOB_ComputerExtendedList();

                DebugOut(" if GetCMIOB_ComputerExtendedList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_ComputerExtendedList catch " + e.Message);
                return (Channel.GetCMIOB_ComputerExtendedList());
            }
        }


        public CMIOB_Connection[] GetCMIOB_ConnectionList()
        {
            try
            {
                CMIOB_Connection[] scl = Channel.GetCMIOB_ConnectionList();

                DebugOut(" if GetCMIOB_ConnectionList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_ConnectionList catch " + e.Message);
                return (Channel.GetCMIOB_ConnectionList());
            }
        }


        public CMIOB_TR64Router[] GetCMIOB_TR64RouterList()
        {
            try
            {
                CMIOB_TR64Router[] scl = Channel.GetCMIOB_TR64RouterList();

                DebugOut(" if GetCMIOB_TR64RouterList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_TR64RouterList catch " + e.Message);
                return (Channel.GetCMIOB_TR64RouterList());
            }
        }

        public CMIOB_RASEntry[] GetCMIOB_RASEntryList()
        {
            try
            {
                CMIOB_RASEntry[] scl = Channel.GetCMIOB_RASEntryList();

                DebugOut(" if GetCMIOB_RASEntryList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_RASEntryList catch " + e.Message);
                return (Channel.GetCMIOB_RASEntryList());
            }
        }

        public CMIOB_WLanBssid[] GetCMIOB_WLanBssidList()
        {
            try
            {
                CMIOB_WLanBssid[] scl = Channel.GetCMIOB_WLanBssidList();

                DebugOut(" if GetCMIOB_WLanBssidList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_WLanBssidList catch " + e.Message);
                return (Channel.GetCMIOB_WLanBssidList());
            }
        }

        public CMIOB_WLanProfile[] GetCMIOB_WLanProfileList()
        {
            try
            {
                CMIOB_WLanProfile[] scl = Channel.GetCMIOB_WLanProfileList();

                DebugOut(" if GetCMIOB_WLanProfileList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_WLanProfileList catch " + e.Message);
                return (Channel.GetCMIOB_WLanProfileList());
            }
        }

        public CMIOB_UPnPDevice[] GetCMIOB_UPnPDeviceList()
        {
            try
            {
                CMIOB_UPnPDevice[] scl = Channel.GetCMIOB_UPnPDeviceList();

                DebugOut(" if GetCMIOB_UPnPDeviceList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_UPnPDeviceList catch " + e.Message);
                return (Channel.GetCMIOB_UPnPDeviceList());
            }
        }

        public CMIOB_MedienCenter[] GetCMIOB_MedienCenterList()
        {
            try
            {
                CMIOB_MedienCenter[] scl = Channel.GetCMIOB_MedienCenterList();

                DebugOut(" if GetCMIOB_MedienCenterList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_MedienCenterList catch " + e.Message);
                return (Channel.GetCMIOB_MedienCenterList());
            }
        }

        public CMIOB_MBDevice[] GetCMIOB_MBDeviceList()
        {
            try
            {
                CMIOB_MBDevice[] scl = Channel.GetCMIOB_MBDeviceList();

                DebugOut(" if GetCMIOB_MBDeviceList <GetList> #" + scl.Length.ToString());

                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return (scl);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetCMIOB_UPnPDeviceList catch " + e.Message);
                return (Channel.GetCMIOB_MBDeviceList());
            }
        }



        public void SetUserInfos(Guid id, Guid BaseObID, CMIOBObjectType Type, UserInfo UserInfo)
        {
            DebugOut(string.Format("SetUserInfos; {0},.. {1}, {2}",
                    id.ToString(), Type.ToString(), UserInfo.ToString()));

            try
            {
                Channel.SetUserInfos(id, BaseObID, Type, UserInfo);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetUserInfos catch " + e.Message);
                Channel.SetUserInfos(id, BaseObID, Type, UserInfo);
            }
        }

        public void SetMedienCenterInfos(string userName, Fendavel.MSystemHlp.WebDAVDriveInfo info)
        {
            DebugOut(string.Format("SetMedienCenterInfos({0}, available: {1}, used: {2})",
                info.DisplayName, info.QuotaAvailable, info.QuotaUsed));

            try
            {
                Channel.SetMedienCenterInfos(userName, info);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetUserInfos catch " + e.Message);
                Channel.SetMedienCenterInfos(userName, info);
            }
        }

        public void SetUserProxy(Guid id, Fendavel.MSystemHlp.Web.InternetProxySettings UserProxySettings)
        {
            DebugOut(string.Format("SetUserProxy; {0}, {1}", id.ToString(), UserProxySettings.ToString()));

            try
            {
                Channel.SetUserProxy(id, UserProxySettings);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetUserProxy catch " + e.Message);
                Channel.SetUserProxy(id, UserProxySettings);
            }
        }

        public void SetUserRasPhonebook(Guid id, String User, String PhoneBookPath)
        {
            DebugOut(string.Format("SetUserRasPhonebook; {0}, {1}, {2}",
                id.ToString(), User, PhoneBookPath));

            try
            {
                Channel.SetUserRasPhonebook(id, User, PhoneBookPath);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetUserRasPhonebook catch " + e.Message);
                Channel.SetUserRasPhonebook(id, User, PhoneBookPath);
            }
        }

        /// <summary>
        /// This method and SeobleNorCheckParams, StartLEASpeedportFWUpgrade, SetalvoZoOverrideUrl
        /// and SetRouterCredentials neither log the request nor call SignalRequestAlive.
        /// </summary>
        public void SetHotspotSsids(Guid id, Dictionary<string, List<string>> HotspotSsidsWhispr, Dictionary<string, List<string>> HotspotSsidsManual)
        {
            try
            {
                Channel.SetHotspotSsids(id, HotspotSsidsWhispr, HotspotSsidsManual);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetHotspotSsids catch " + e.Message);
                Channel.SetHotspotSsids(id, HotspotSsidsWhispr, HotspotSsidsManual);
            }
        }

        public void SeobleNorCheckParams(Guid id, String onlineCheckURI, int onlineCheckInterval)
        {
            try
            {
                Channel.SeobleNorCheckParams(id, onlineCheckURI, onlineCheckInterval);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetHotspotSsids catch " + e.Message);
                Channel.SeobleNorCheckParams(id, onlineCheckURI, onlineCheckInterval);
            }
        }



        public void IsAlive(Guid id)
        {
            DebugOut(string.Format("IsAlive; {0}", id.ToString()));

            // Counts every call, including the ones skipped below during unload.
            iCounter++;

            try
            {
                // Returns before touching Channel while the AppDomain is unloading and running
                // finalizers. This keeps a new proxy or a replay from starting during teardown.
                if (AppDomain.CurrentDomain.IsFinalizingForUnload())
                {
                    return;
                }
                Channel.IsAlive(id);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("IsAlive catch " + e.Message);
                Channel.IsAlive(id);
            }
        }


        /// <summary>
        /// Returns the service state, or the retry's answer after a faulted proxy; the retry path
        /// sends no alive signal.
        /// </summary>
        public ServiceState GetServiceState(Guid id)
        {
            DebugOut(string.Format("GetServiceState; {0}", id.ToString()));
            
            try
            {
                ServiceState state = Channel.GetServiceState(id);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
                return state;
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("GetServiceState catch " + e.Message);
                return Channel.GetServiceState(id);
            }

        }


        public void Command(Guid id, ServiceCmd cmd, string Param1, string Param2)
        {
            DebugOut(string.Format("Command; {0}, {1}, {2}, {3}", id.ToString(), cmd.ToString(), Param1, Param2));

            try
            {
                Channel.Command(id, cmd, Param1, Param2);
                _IMInfraISSerivceWatcher.SignalRequestAlive();
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("Command catch " + e.Message);
                Channel.Command(id, cmd, Param1, Param2);
            }
        }


        public void StartLEASpeedportFWUpgrade(Guid id, Fendavel.MSystemHlp.Container.MACAddress mac, Fendavel.MSystemHlp.Container.MACAddress adapterMac, string FWPath)
        {
            try
            {
                Channel.StartLEASpeedportFWUpgrade(id, mac, adapterMac, FWPath);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("StartLEASpeedportFWUpgrade catch " + e.Message);
                Channel.StartLEASpeedportFWUpgrade(id, mac, adapterMac, FWPath);
            }
        }

        /// <summary>
        /// Unlike the other methods it never retries; a faulted proxy is logged and ServerFault is
        /// returned, and the next call through Channel gets a new proxy. For an old server it
        /// answers VersionNotSupported locally and leaves _mask unchanged.
        /// </summary>
        public CommonReturn SelectMask(Guid id, CMIOBObjectMask mask)
        {
            CommonReturn ret = Fendavel.MInfraIS2.CommonReturn.ServerFault;

            try
            {
                if (_oldserver)
                {
                    ret = Fendavel.MInfraIS2.CommonReturn.VersionNotSupported; 
                }
                else
                {
                    // Stored before the call, so a reopen replays this mask even when the service
                    // rejects it or the call faults.
                    _mask = mask;
                    ret = Channel.SelectMask(id, mask);
                }
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SelectMask catch " + e.Message);
            }
            return (ret);
        }


        public void SetalvoZoOverrideUrl(Guid id, string MobileOverrideUrl, bool forceReload, bool INETOFFL)
        {
            try
            {
                Channel.SetalvoZoOverrideUrl(id, MobileOverrideUrl, forceReload, INETOFFL);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetalvoZoOverrideUrl catch " + e.Message);
                Channel.SetalvoZoOverrideUrl(id, MobileOverrideUrl, forceReload, INETOFFL);
            }
        }

        public void SetRouterCredentials(string RtrMac, RouterCredentials Cred)
        {
            try
            {
                Channel.SetRouterCredentials(RtrMac, Cred);
            }
            catch (CommunicationObjectFaultedException e)
            {
                DebugOut("SetRouterCredentials catch " + e.Message);
                Channel.SetRouterCredentials(RtrMac, Cred);
            }
        }

        #endregion


        /// <summary>
        /// Calls are compiled in only where DEBUG_OUT is defined, as it is at the top of this file.
        /// Removing that define also drops the evaluation of every argument expression, such as the
        /// string.Format calls and ToString on the parameters.
        /// </summary>
        [Conditional("DEBUG_OUT")]
        private void DebugOut(string str)
        {
            OutputHelper.WriteLine("cic: " + str);
        }

    }
}
