namespace SrvManager.MInfraIS2Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Principal;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.OS;
    using Fendavel.MSystemHlp.Web;
    using Fendavel.MSystemHlp.Container;
    using Fendavel.MSystemHlp.SELROLIA.Firmware;

    /// <summary>
    /// The client side of the management (Managers.SrvManagSignals and Managers.SrvManagSignalsCB):
    /// keeps the registered clients with their callback handlers and masks, the shared
    /// ServiceState, and hands scan requests, settings and commands to the scan manager
    /// (IManagAdapter). As IClientInfoCallback it passes each notice on to every registered client
    /// whose mask selects it.
    /// </summary>
    public sealed class SrvManagSignalsImpl : ISrvManagSignals, IClientInfoCallback
    {
        sealed class Client
        {
            public Guid ID;
            public string SessionID;
            public string ShortSessionID;
            public IClientInfoCallback Callback;
            public ClientType Type;
            public string Version;
            public string User;
            public bool Internal;
            public bool Scanning;
            public int Prio;
            public CMIOBObjectMask Mask = CMIOBObjectMask.All;
        }

        readonly object syncRoot = new object();
        readonly List<Client> clients = new List<Client>();
        readonly ServiceState serviceState = new ServiceState();
        WindowsIdentity starter;

        public SrvManagSignalsImpl(IManagAdapter scanManager)
        {
            ScanManager = scanManager;
            serviceState.RouterCredentials = new Dictionary<string, RouterCredentials>();
        }

        /// <summary>Runs the scans (the agents); null while no scan manager is set up.</summary>
        public IManagAdapter ScanManager { get; set; }

        #region registration

        public ClientRegisterReturn Register(Guid id, IClientInfoCallback InfoCallbackHandler, ClientType clientType, string version, string user, string sessionID, IClientInfo client, string ShortSessionID)
        {
            // A client that names no version cannot be matched against the interface it expects.
            if (string.IsNullOrEmpty(version))
                return ClientRegisterReturn.VersionNotSupported;

            return Add(id, InfoCallbackHandler, clientType, version, user, sessionID, ShortSessionID, false);
        }

        public ClientRegisterReturn RegisterInternally(Guid id, IClientInfoCallback InfoCallbackHandler, ClientType clientType, string version, string user, string sessionID, IClientInfo client, string ShortSessionID)
        {
            return Add(id, InfoCallbackHandler, clientType, version, user, sessionID, ShortSessionID, true);
        }

        ClientRegisterReturn Add(Guid id, IClientInfoCallback cb, ClientType clientType, string version, string user, string sessionID, string shortSessionID, bool isInternal)
        {
            if (id == Guid.Empty)
                return ClientRegisterReturn.InvalidGuid;

            ClientRegisterReturn ret;
            Client other = null;
            lock (syncRoot)
            {
                Client known = clients.FirstOrDefault(c => c.ID == id);
                if (known == null)
                {
                    clients.Add(new Client { ID = id, SessionID = sessionID, ShortSessionID = shortSessionID, Callback = cb, Type = clientType, Version = version, User = user, Internal = isInternal });
                    ret = ClientRegisterReturn.OK;
                }
                else if (known.SessionID == sessionID)
                {
                    // The same session registers again: its registration is renewed.
                    known.Callback = cb;
                    known.Type = clientType;
                    known.Version = version;
                    known.User = user;
                    ret = ClientRegisterReturn.AlreadyRegistered;
                }
                else
                {
                    // A second instance of the same application: the first one is asked to show
                    // itself, the second is refused.
                    other = known;
                    ret = string.Equals(known.User, user, StringComparison.OrdinalIgnoreCase)
                        ? ClientRegisterReturn.DuplicateInstance
                        : ClientRegisterReturn.DuplicateInstanceOtherUser;
                }
                serviceState.ClientCount = clients.Count(c => !c.Internal);
            }

            if ((other != null) && (other.Callback != null) && (ret == ClientRegisterReturn.DuplicateInstance))
                SafeCall(other, c => c.ClientCommand(id, Fendavel.MInfraIS2.ClientCommand.ShowInstance, null, null));
            if (ret == ClientRegisterReturn.OK)
                InfoServiceState(SignalTyp.Update, serviceState);

            return ret;
        }

        public void UnRegister(Guid id, string sessionID, IClientInfoCallback InfoCallbackHandler, string ShortSessionID)
        {
            Remove(id, sessionID);
        }

        public void UnRegisterInternally(Guid id, string sessionID, IClientInfoCallback InfoCallbackHandler)
        {
            Remove(id, sessionID);
        }

        void Remove(Guid id, string sessionID)
        {
            bool removed;
            lock (syncRoot)
            {
                removed = clients.RemoveAll(c => c.ID == id && c.SessionID == sessionID) > 0;
                serviceState.ClientCount = clients.Count(c => !c.Internal);
            }
            if (removed)
            {
                // A client that goes away stops the scan it started.
                UpdateScan();
                InfoServiceState(SignalTyp.Update, serviceState);
            }
        }

        Client Find(Guid id)
        {
            lock (syncRoot)
                return clients.FirstOrDefault(c => c.ID == id);
        }

        Client Find(Guid id, string sessionID)
        {
            lock (syncRoot)
                return clients.FirstOrDefault(c => c.ID == id && c.SessionID == sessionID);
        }

        #endregion

        #region scanning

        public void StartScan(Guid id, string sessionID, int Prio, StartScanParams StartScanParams)
        {
            Client client = Find(id, sessionID);
            if (client == null)
                return;

            if (StartScanParams != null)
            {
                lock (syncRoot)
                {
                    serviceState.UserProxySettings = StartScanParams.UserProxySettings;
                    serviceState.HotspotSsidsWhispr = StartScanParams.HotspotSsidsWhispr;
                    serviceState.HotspotSsidsManual = StartScanParams.HotspotSsidsManual;
                    serviceState.OnlineCheckURI = StartScanParams.OnlineCheckURI;
                    serviceState.OnlineCheckInterval = StartScanParams.OnlineCheckInterval;
                    serviceState.MobileOverrideUrl = StartScanParams.MobileOverrideUrl;
                    if (StartScanParams.RouterCredentials != null)
                        foreach (var cred in StartScanParams.RouterCredentials)
                            serviceState.RouterCredentials[cred.Key] = cred.Value;
                    if (StartScanParams.ScanningMode != null)
                        serviceState.ScanningState.ScanModeParams = StartScanParams.ScanningMode;
                }
                if (ScanManager != null)
                    ScanManager.Init(StartScanParams.ClientDataRootPath, StartScanParams.ScanningMode);
            }

            client.Prio = Prio;
            client.Scanning = true;
            UpdateScan();
        }

        public void StopScan(Guid id, string sessionID)
        {
            Client client = Find(id, sessionID);
            if (client == null)
                return;
            client.Scanning = false;
            UpdateScan();
        }

        /// <summary>
        /// The scan runs while at least one client wants it, with the highest priority asked for.
        /// </summary>
        void UpdateScan()
        {
            bool wanted;
            int prio;
            bool changed = false;
            lock (syncRoot)
            {
                wanted = clients.Any(c => c.Scanning);
                prio = wanted ? clients.Where(c => c.Scanning).Max(c => c.Prio) : 0;

                if (wanted && !serviceState.ScanActive)
                {
                    serviceState.ScanActive = true;
                    serviceState.ScanningSince = DateTime.Now;
                    changed = true;
                }
                else if (!wanted && serviceState.ScanActive)
                {
                    serviceState.ScanActive = false;
                    serviceState.LastScanDuration = DateTime.Now - serviceState.ScanningSince;
                    changed = true;
                }
            }

            if (ScanManager != null)
            {
                if (changed && wanted)
                    ScanManager.Start();
                else if (changed)
                    ScanManager.Stop();
                if (wanted)
                    ScanManager.ChangePrio(prio);
            }
            if (changed)
                InfoServiceState(SignalTyp.Update, serviceState);
        }

        public void ChangePrio(Guid id, int prio)
        {
            Client client = Find(id);
            if (client == null)
                return;
            client.Prio = prio;
            UpdateScan();
        }

        public void AutoScan(Guid id, bool On)
        {
            if (Find(id) == null)
                return;
            lock (syncRoot)
                serviceState.AutoScan = On;
            InfoServiceState(SignalTyp.Update, serviceState);
        }

        /// <summary>
        /// Scanning stops before the machine sleeps; the clients' requests stay, so the next
        /// StartScan or Resume carries on.
        /// </summary>
        public void StopScanOnPowerSuspend(DateTime stopTime)
        {
            bool wasActive;
            lock (syncRoot)
            {
                wasActive = serviceState.ScanActive;
                if (wasActive)
                {
                    serviceState.ScanActive = false;
                    serviceState.LastScanDuration = stopTime - serviceState.ScanningSince;
                }
                foreach (Client c in clients)
                    c.Scanning = false;
            }
            if (wasActive)
            {
                if (ScanManager != null)
                    ScanManager.Stop();
                InfoServiceState(SignalTyp.Update, serviceState);
            }
        }

        #endregion

        #region settings

        public void SetUserInfos(Guid id, Guid BaseObID, CMIOBObjectType Type, UserInfo UserInfo)
        {
            if (Find(id) == null)
                return;

            IManagMIOBDatabase db = MInfraIS2Mgmt.Managers.MioDatabase4Signal;
            CMIOB_BaseOb ob = null;
            switch (Type)
            {
                case CMIOBObjectType.Adapter: ob = db.GetCMIOB_AdapterList().FirstOrDefault(x => x.ID == BaseObID); break;
                case CMIOBObjectType.IPMac: ob = db.GetCMIOB_IPMacList().FirstOrDefault(x => x.ID == BaseObID); break;
                case CMIOBObjectType.ComputerExtended: ob = db.GetCMIOB_ComputerExtendedList().FirstOrDefault(x => x.ID == BaseObID); break;
                case CMIOBObjectType.WlanBssid: ob = db.GetCMIOB_WLanBssidList().FirstOrDefault(x => x.ID == BaseObID); break;
                case CMIOBObjectType.TR64Router: ob = db.GetCMIOB_TR64RouterList().FirstOrDefault(x => x.ID == BaseObID); break;
                case CMIOBObjectType.Connection: ob = db.GetCMIOB_ConnectionList().FirstOrDefault(x => x.ID == BaseObID); break;
                default:
                    ob = db.GetCMIOB_RASEntryList().Cast<CMIOB_BaseOb>()
                        .Concat(db.GetCMIOB_WLanProfileList()).Concat(db.GetCMIOB_UPnPDeviceList())
                        .Concat(db.GetCMIOB_MedienCenterList()).Concat(db.GetCMIOB_MBDeviceList())
                        .FirstOrDefault(x => x.ID == BaseObID);
                    break;
            }
            if (ob == null)
                return;

            ob.UserInfo = UserInfo;
            ob.LastModifiedDateTime = DateTime.Now;
            Signal(SignalTyp.Update, ob);
        }

        public void SetMedienCenterInfos(string userName, WebDAVDriveInfo info)
        {
            if (string.IsNullOrEmpty(userName) || (info == null))
                return;
            MInfraIS2Mgmt.Managers.ManagMIOBSignalsImplSigleton.InfoCMIOB_MedienCenterChange(new CMIOB_MedienCenter(userName)
            {
                displayName = info.DisplayName,
                quotaAvailable = (ulong)info.QuotaAvailable,
                quotaUsed = (ulong)info.QuotaUsed,
                isValid = true
            });
        }

        public void SetMBDeviceInfos(string DeviceId, string FrienlyName)
        {
            CMIOB_MBDevice device = MInfraIS2Mgmt.Managers.MioDatabase4Signal.GetCMIOB_MBDeviceList().FirstOrDefault(x => x.DeviceID == DeviceId);
            if ((device == null) || (device.FriendlyName == FrienlyName))
                return;
            device.FriendlyName = FrienlyName;
            device.LastModifiedDateTime = DateTime.Now;
            Signal(SignalTyp.Update, device);
        }

        public void SetUserProxy(Guid id, string sessionID, InternetProxySettings UserProxySettings)
        {
            if (Find(id, sessionID) == null)
                return;
            lock (syncRoot)
                serviceState.UserProxySettings = UserProxySettings;
            InfoServiceState(SignalTyp.Update, serviceState);
            SettingsChanged(false, null, null);
        }

        public void SetalvoZoOverrideUrl(Guid id, string MobileOverrideUrl, bool forceReload, bool INETOFFL)
        {
            if (Find(id) == null)
                return;
            lock (syncRoot)
            {
                serviceState.MobileOverrideUrl = MobileOverrideUrl;
                serviceState.INETOFFL = INETOFFL;
            }
            InfoServiceState(SignalTyp.Update, serviceState);
            SettingsChanged(forceReload, null, null);
        }

        public void SeobleNorCheckParams(Guid id, string onlineCheckURI, int onlineCheckInterval)
        {
            if (Find(id) == null)
                return;
            lock (syncRoot)
            {
                serviceState.OnlineCheckURI = onlineCheckURI;
                serviceState.OnlineCheckInterval = onlineCheckInterval;
            }
            InfoServiceState(SignalTyp.Update, serviceState);
            SettingsChanged(false, null, null);
        }

        public void SetUserRasPhonebook(Guid id, string User, string PhoneBookPath)
        {
            Client client = Find(id);
            if (client == null)
                return;
            lock (RasPhonebooks)
                RasPhonebooks[User ?? string.Empty] = PhoneBookPath;
            SettingsChanged(false, User ?? string.Empty, PhoneBookPath);
        }

        /// <summary>Hands the changed settings on to the agents the scan manager runs.</summary>
        void SettingsChanged(bool forceReload, string rasUser, string rasPhonebook)
        {
            ManagAdapter scanManager = ScanManager as ManagAdapter;
            if (scanManager != null)
                scanManager.SettingsChanged(serviceState, forceReload, rasUser, rasPhonebook);
        }

        /// <summary>The RAS phone book path of each user, as the clients set them.</summary>
        public readonly Dictionary<string, string> RasPhonebooks = new Dictionary<string, string>();

        public void SetHotspotSsids(Guid id, Dictionary<string, List<string>> HotspotSsidsWhispr, Dictionary<string, List<string>> HotspotSsidsManual)
        {
            if (Find(id) == null)
                return;
            lock (syncRoot)
            {
                serviceState.HotspotSsidsWhispr = HotspotSsidsWhispr;
                serviceState.HotspotSsidsManual = HotspotSsidsManual;
            }
            InfoServiceState(SignalTyp.Update, serviceState);
        }

        public void SetRouterCredentials(string RtrMac, RouterCredentials Cred)
        {
            if (string.IsNullOrEmpty(RtrMac))
                return;
            lock (syncRoot)
            {
                if (Cred == null)
                    serviceState.RouterCredentials.Remove(RtrMac);
                else
                    serviceState.RouterCredentials[RtrMac] = Cred;
            }
        }

        public void IsAlive(Guid id)
        {
            Client client = Find(id);
            if (client != null)
                SafeCall(client, c => c.RequestAlive(serviceState));
        }

        public ServiceState GetServiceState(Guid id)
        {
            return serviceState;
        }

        public void Command(Guid id, ServiceCmd cmd, string Param1, string Param2)
        {
            if ((Find(id) != null) && (ScanManager != null))
                ScanManager.Command(cmd, Param1, Param2);
        }

        public void SetStarter(WindowsIdentity callerWindowsIdentity)
        {
            starter = callerWindowsIdentity;
        }

        public WindowsIdentity GetStarter()
        {
            return starter;
        }

        public void StartLEASpeedportFWUpgrade(Guid id, MACAddress mac, MACAddress adapterMac, string FWPath)
        {
            if ((Find(id) != null) && (ScanManager != null))
                ScanManager.StartLEASpeedportFWUpgrade(mac, adapterMac, FWPath);
        }

        public CommonReturn SelectMask(Guid id, string sessionID, CMIOBObjectMask mask)
        {
            Client client = Find(id, sessionID);
            if (client == null)
                return CommonReturn.InvalidCall;
            client.Mask = mask;
            return CommonReturn.OK;
        }

        #endregion

        #region IClientInfoCallback (fan-out)

        void SafeCall(Client client, Action<IClientInfoCallback> call)
        {
            try
            {
                call(client.Callback);
            }
            catch (Exception ex)
            {
                // A broken client must not stop the others; it is dropped when its session ends.
                OutputHelper.WriteLine("SrvManagSignals: client " + client.ID + " " + client.ShortSessionID + ": " + ex.Message);
            }
        }

        void Fan(CMIOBObjectMask bit, Action<IClientInfoCallback> call)
        {
            Client[] targets;
            lock (syncRoot)
                targets = clients.Where(c => (c.Callback != null) && ((c.Mask & bit) == bit)).ToArray();
            foreach (Client c in targets)
                SafeCall(c, call);
        }

        void Signal(SignalTyp typ, CMIOB_BaseOb ob)
        {
            if (ob is CMIOB_Adapter) InfoCMIOB_Adapter(typ, (CMIOB_Adapter)ob);
            else if (ob is CMIOB_IPMac) InfoCMIOB_IPMac(typ, (CMIOB_IPMac)ob);
            else if (ob is CMIOB_ComputerExtended) InfoCMIOB_ComputerExtended(typ, (CMIOB_ComputerExtended)ob);
            else if (ob is CMIOB_Connection) InfoCMIOB_Connection(typ, (CMIOB_Connection)ob);
            else if (ob is CMIOB_TR64Router) InfoCMIOB_TR64Router(typ, (CMIOB_TR64Router)ob);
            else if (ob is CMIOB_RASEntry) InfoCMIOB_RASEntry(typ, (CMIOB_RASEntry)ob);
            else if (ob is CMIOB_WLanBssid) InfoCMIOB_WLanBssid(typ, (CMIOB_WLanBssid)ob);
            else if (ob is CMIOB_WLanProfile) InfoCMIOB_WLanProfile(typ, (CMIOB_WLanProfile)ob);
            else if (ob is CMIOB_UPnPDevice) InfoCMIOB_UPnPDevice(typ, (CMIOB_UPnPDevice)ob);
            else if (ob is CMIOB_MedienCenter) InfoCMIOB_MedienCenter(typ, (CMIOB_MedienCenter)ob);
            else if (ob is CMIOB_MBDevice) InfoCMIOB_MBDevice(typ, (CMIOB_MBDevice)ob);
        }

        public void InfoCMIOB_Adapter(SignalTyp typ, CMIOB_Adapter ob) { Fan(CMIOBObjectMask.Adapter, c => c.InfoCMIOB_Adapter(typ, ob)); }
        public void InfoCMIOB_IPMac(SignalTyp typ, CMIOB_IPMac ob) { Fan(CMIOBObjectMask.IPMac, c => c.InfoCMIOB_IPMac(typ, ob)); }
        public void InfoCMIOB_ComputerExtended(SignalTyp typ, CMIOB_ComputerExtended ob) { Fan(CMIOBObjectMask.ComputerExtended, c => c.InfoCMIOB_ComputerExtended(typ, ob)); }
        public void InfoCMIOB_Connection(SignalTyp typ, CMIOB_Connection ob) { Fan(CMIOBObjectMask.Connection, c => c.InfoCMIOB_Connection(typ, ob)); }
        public void InfoCMIOB_TR64Router(SignalTyp typ, CMIOB_TR64Router ob) { Fan(CMIOBObjectMask.TR64Router, c => c.InfoCMIOB_TR64Router(typ, ob)); }
        public void InfoCMIOB_RASEntry(SignalTyp typ, CMIOB_RASEntry ob) { Fan(CMIOBObjectMask.RASEntry, c => c.InfoCMIOB_RASEntry(typ, ob)); }
        public void InfoCMIOB_WLanBssid(SignalTyp typ, CMIOB_WLanBssid ob) { Fan(CMIOBObjectMask.WlanBssid, c => c.InfoCMIOB_WLanBssid(typ, ob)); }
        public void InfoCMIOB_WLanProfile(SignalTyp typ, CMIOB_WLanProfile ob) { Fan(CMIOBObjectMask.WLANProfile, c => c.InfoCMIOB_WLanProfile(typ, ob)); }
        public void InfoCMIOB_UPnPDevice(SignalTyp typ, CMIOB_UPnPDevice ob) { Fan(CMIOBObjectMask.UPnPDevice, c => c.InfoCMIOB_UPnPDevice(typ, ob)); }
        public void InfoCMIOB_MedienCenter(SignalTyp typ, CMIOB_MedienCenter ob) { Fan(CMIOBObjectMask.MedienCenter, c => c.InfoCMIOB_MedienCenter(typ, ob)); }
        public void InfoCMIOB_MBDevice(SignalTyp typ, CMIOB_MBDevice ob) { Fan(CMIOBObjectMask.MBDevice, c => c.InfoCMIOB_MBDevice(typ, ob)); }
        public void RequestAlive(ServiceState state) { Fan(CMIOBObjectMask.RequestAlive, c => c.RequestAlive(state)); }
        public void InfoServiceState(SignalTyp typ, ServiceState state) { Fan(CMIOBObjectMask.ServiceState, c => c.InfoServiceState(typ, state)); }
        public void LEASpeedportFWUpgrade(HomeplugUpgradeProgress progress, SystemErrorCodes ec, LEAUpgradeResult res, MACAddress mac) { Fan(CMIOBObjectMask.SpFWUp, c => c.LEASpeedportFWUpgrade(progress, ec, res, mac)); }

        /// <summary>A client command goes to the client it names.</summary>
        public void ClientCommand(Guid guid, ClientCommand cmd, string param1, string param2)
        {
            Client client = Find(guid);
            if ((client != null) && (client.Callback != null))
                SafeCall(client, c => c.ClientCommand(guid, cmd, param1, param2));
        }

        #endregion
    }
}
