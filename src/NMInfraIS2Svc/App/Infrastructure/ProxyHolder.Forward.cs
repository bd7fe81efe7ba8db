using System;

namespace App.Infrastructure
{
    /// <summary>
    /// The other half of ProxyHolder: start and stop, the statistics line and the
    /// members of the database and signal contracts, each passed on to the proxy of its host.
    /// As callback object of both proxies it takes their IsInited and IsAlive notices.
    /// </summary>
    internal sealed partial class ProxyHolder
    {
        private Fendavel.MInfraIS2.ManagerState lastInitedState = Fendavel.MInfraIS2.ManagerState.NotInit;

        /// <summary>
        /// Starts the holder for the agent named by label: both proxies are built at once, so the
        /// first report does not wait for the channel.
        /// </summary>
        public void Start(string label)
        {
            lock (syncRoot)
            {
                Host = label;
                requestOpenProxyCountHost++;
            }
            requestOpenProxyCount += (Proxy != null) ? 1 : 0;
            requestOpenProxyCountSignal += (proxyMIOBClient != null) ? 1 : 0;
        }

        /// <summary>
        /// True when the database host answers that it is initialised.
        /// </summary>
        public bool IsDatabaseInited()
        {
            Fendavel.MInfraIS2.IManagMIOBDatabase db = Proxy;
            if (db == null)
                return false;
            try
            {
                return Fendavel.MInfraIS2.ManagerState.Init == db.GetState();
            }
            catch (System.ServiceModel.CommunicationException)
            {
                requestOpenProxyRetrys++;
                return false;
            }
        }

        /// <summary>
        /// Stops the holder: both proxies are closed and dropped.
        /// </summary>
        public void Stop()
        {
            Fendavel.MInfraIS2.IManagMIOBDatabase db;
            Fendavel.MInfraIS2.IManagMIOBSignals signals;
            lock (syncRoot)
            {
                db = _ClientDB_Proxy;
                signals = _Signals_Proxy;
                _ClientDB_Proxy = null;
                _Signals_Proxy = null;
            }
            // closed with a short timeout, aborted when the host does not answer in time
            MInfraIS2Core.InProcFactory.CloseProxy(db);
            MInfraIS2Core.InProcFactory.CloseProxy(signals);
        }

        /// <summary>
        /// One line of counters: proxies opened and rebuilt, and the last state the hosts reported.
        /// </summary>
        public string GetStatistics()
        {
            return string.Format("{0}: open {1}/{2}/{3}, retries {4}, reset db {5}, reset signals {6}, state {7}",
                Host, requestOpenProxyCountHost, requestOpenProxyCount, requestOpenProxyCountSignal,
                requestOpenProxyRetrys, nProxyResetDatabase, nProxyReset, lastInitedState);
        }

        #region IManagMIOBDatabaseCallback, IManagMIOBSignalsCallback
        public void IsInited(Fendavel.MInfraIS2.ManagerState State)
        {
            lastInitedState = State;
        }

        public void IsAlive()
        {
            proxyStatCounter1++;
        }
        #endregion

        public void SaveAllCMIOBs()
        {
            Proxy.SaveAllCMIOBs();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_IPMac GetOrCreateCMIOB_IPMac(Fendavel.MSystemHlp.Container.MACAddress MacAddress, Fendavel.MSystemHlp.Container.MACAddress MACAddressNBUnitID)
        {
            return Proxy.GetOrCreateCMIOB_IPMac(MacAddress, MACAddressNBUnitID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_IPMac FindCMIOB_IPMac(Fendavel.MSystemHlp.Container.MACAddress MacAddress, Fendavel.MSystemHlp.Container.MACAddress MACAddressNBUnitID)
        {
            return Proxy.FindCMIOB_IPMac(MacAddress, MACAddressNBUnitID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_IPMac[] GetCMIOB_IPMacList()
        {
            return Proxy.GetCMIOB_IPMacList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_IPMac[] FindCMIOB_IPMac4IP(string Ip)
        {
            return Proxy.FindCMIOB_IPMac4IP(Ip);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Adapter GetOrCreateCMIOB_Adapter(string DeviceID)
        {
            return Proxy.GetOrCreateCMIOB_Adapter(DeviceID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Adapter FindCMIOB_Adapter(string DeviceID)
        {
            return Proxy.FindCMIOB_Adapter(DeviceID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Adapter FindCMIOB_Adapter2Guid(Guid guid)
        {
            return Proxy.FindCMIOB_Adapter2Guid(guid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Adapter[] GetCMIOB_AdapterList()
        {
            return Proxy.GetCMIOB_AdapterList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended GetOrCreateCMIOB_ComputerExtended(Guid Guid)
        {
            return Proxy.GetOrCreateCMIOB_ComputerExtended(Guid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended FindCMIOB_ComputerExtended(Guid Guid)
        {
            return Proxy.FindCMIOB_ComputerExtended(Guid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended[] GetCMIOB_ComputerExtendedList()
        {
            return Proxy.GetCMIOB_ComputerExtendedList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_TR64Router GetOrCreateCMIOB_TR64Router(string Serialnumber)
        {
            return Proxy.GetOrCreateCMIOB_TR64Router(Serialnumber);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_TR64Router FindCMIOB_TR64Router(string Serialnumber)
        {
            return Proxy.FindCMIOB_TR64Router(Serialnumber);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_TR64Router[] GetCMIOB_TR64RouterList()
        {
            return Proxy.GetCMIOB_TR64RouterList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Connection GetOrCreateCMIOB_Connection(Fendavel.MInfraIS2.Info.ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
        {
            return Proxy.GetOrCreateCMIOB_Connection(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Connection FindCMIOB_Connection(Fendavel.MInfraIS2.Info.ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
        {
            return Proxy.FindCMIOB_Connection(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_Connection[] GetCMIOB_ConnectionList()
        {
            return Proxy.GetCMIOB_ConnectionList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_RASEntry GetOrCreateCMIOB_RASEntry(Guid Guid)
        {
            return Proxy.GetOrCreateCMIOB_RASEntry(Guid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_RASEntry FindCMIOB_RASEntry(Guid Guid)
        {
            return Proxy.FindCMIOB_RASEntry(Guid);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_RASEntry[] GetCMIOB_RASEntryList()
        {
            return Proxy.GetCMIOB_RASEntryList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_WLanBssid GetOrCreateCMIOB_WLanBssid(Fendavel.MSystemHlp.Container.MACAddress Bssid, string AdapterDeviceID)
        {
            return Proxy.GetOrCreateCMIOB_WLanBssid(Bssid, AdapterDeviceID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_WLanBssid FindCMIOB_WLanBssid(Fendavel.MSystemHlp.Container.MACAddress Bssid, string AdapterDeviceID)
        {
            return Proxy.FindCMIOB_WLanBssid(Bssid, AdapterDeviceID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_WLanBssid[] GetCMIOB_WLanBssidList()
        {
            return Proxy.GetCMIOB_WLanBssidList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_WLanProfile GetOrCreateCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID)
        {
            return Proxy.GetOrCreateCMIOB_WLanProfile(ProfileName, AdapterDeviceID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_WLanProfile FindCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID)
        {
            return Proxy.FindCMIOB_WLanProfile(ProfileName, AdapterDeviceID);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_WLanProfile[] GetCMIOB_WLanProfileList()
        {
            return Proxy.GetCMIOB_WLanProfileList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice GetOrCreateCMIOB_UPnPDevice(string UDN)
        {
            return Proxy.GetOrCreateCMIOB_UPnPDevice(UDN);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice FindCMIOB_UPnPDevice(string UDN)
        {
            return Proxy.FindCMIOB_UPnPDevice(UDN);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice[] GetCMIOB_UPnPDeviceList()
        {
            return Proxy.GetCMIOB_UPnPDeviceList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_MedienCenter GetOrCreateCMIOB_MedienCenter(string userName)
        {
            return Proxy.GetOrCreateCMIOB_MedienCenter(userName);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_MedienCenter FindCMIOB_MedienCenter(string userName)
        {
            return Proxy.FindCMIOB_MedienCenter(userName);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_MedienCenter[] GetCMIOB_MedienCenterList()
        {
            return Proxy.GetCMIOB_MedienCenterList();
        }

        public Fendavel.MInfraIS2.Info.CMIOB_MBDevice GetOrCreateCMIOB_MBDevice(string userName)
        {
            return Proxy.GetOrCreateCMIOB_MBDevice(userName);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_MBDevice FindCMIOB_MBDevice(string userName)
        {
            return Proxy.FindCMIOB_MBDevice(userName);
        }

        public Fendavel.MInfraIS2.Info.CMIOB_MBDevice[] GetCMIOB_MBDeviceList()
        {
            return Proxy.GetCMIOB_MBDeviceList();
        }

        public void CleanUp()
        {
            Proxy.CleanUp();
        }

        public Fendavel.MInfraIS2.ManagerState GetAlive(bool WithCallback)
        {
            return Proxy.GetAlive(WithCallback);
        }

        public Fendavel.MInfraIS2.ManagerState GetState()
        {
            return Proxy.GetState();
        }

        public void InfoCMIOB_AdapterChange(Fendavel.MInfraIS2.Info.CMIOB_Adapter CMIOB_Adapter)
        {
            proxyMIOBClient.InfoCMIOB_AdapterChange(CMIOB_Adapter);
        }

        public void InfoCMIOB_IPMacChange(Fendavel.MInfraIS2.Info.CMIOB_IPMac CMIOB_IPMac)
        {
            proxyMIOBClient.InfoCMIOB_IPMacChange(CMIOB_IPMac);
        }

        public void InfoCMIOB_ComputerExtendedChange(Fendavel.MInfraIS2.Info.CMIOB_ComputerExtended CMIOB_ComputerExtended)
        {
            proxyMIOBClient.InfoCMIOB_ComputerExtendedChange(CMIOB_ComputerExtended);
        }

        public void InfoCMIOB_ConnectionChange(Fendavel.MInfraIS2.Info.CMIOB_Connection CMIOB_Connection)
        {
            proxyMIOBClient.InfoCMIOB_ConnectionChange(CMIOB_Connection);
        }

        public void InfoCMIOB_TR64RouterChange(Fendavel.MInfraIS2.Info.CMIOB_TR64Router CMIOB_TR64Router)
        {
            proxyMIOBClient.InfoCMIOB_TR64RouterChange(CMIOB_TR64Router);
        }

        public void InfoCMIOB_RASEntryChange(Fendavel.MInfraIS2.Info.CMIOB_RASEntry CMIOB_RASEntry)
        {
            proxyMIOBClient.InfoCMIOB_RASEntryChange(CMIOB_RASEntry);
        }

        public void InfoCMIOB_WLanBssidChange(Fendavel.MInfraIS2.Info.CMIOB_WLanBssid CMIOB_WLanBssid)
        {
            proxyMIOBClient.InfoCMIOB_WLanBssidChange(CMIOB_WLanBssid);
        }

        public void InfoCMIOB_WLanProfileChange(Fendavel.MInfraIS2.Info.CMIOB_WLanProfile CMIOB_WLanProfile)
        {
            proxyMIOBClient.InfoCMIOB_WLanProfileChange(CMIOB_WLanProfile);
        }

        public void InfoCMIOB_UPnPDeviceChange(Fendavel.MInfraIS2.Info.CMIOB_UPnPDevice CMIOB_UPnPDevice)
        {
            proxyMIOBClient.InfoCMIOB_UPnPDeviceChange(CMIOB_UPnPDevice);
        }

        public void InfoCMIOB_MedienCenterChange(Fendavel.MInfraIS2.Info.CMIOB_MedienCenter CMIOB_MedienCenter)
        {
            proxyMIOBClient.InfoCMIOB_MedienCenterChange(CMIOB_MedienCenter);
        }

        Fendavel.MInfraIS2.ManagerState Fendavel.MInfraIS2.IManagMIOBSignals.GetAlive(bool WithCallback, Fendavel.MInfraIS2.ServiceState ServiceState)
        {
            return proxyMIOBClient.GetAlive(WithCallback, ServiceState);
        }

        public void InfoCMIOB_MBDeviceChange(Fendavel.MInfraIS2.Info.CMIOB_MBDevice CMIOB_MBDevice)
        {
            proxyMIOBClient.InfoCMIOB_MBDeviceChange(CMIOB_MBDevice);
        }
    }
}
