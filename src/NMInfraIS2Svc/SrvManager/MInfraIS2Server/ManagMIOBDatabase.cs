namespace SrvManager.MInfraIS2Server
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Fendavel.MInfraIS2;
    using Fendavel.MInfraIS2.Info;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Container;

    /// <summary>
    /// The service's object database (IManagMIOBDatabase): one table per CMIOB type, keyed as the
    /// Find/GetOrCreate members name it. It is the one instance behind Managers.MioDatabase4Signal
    /// and behind the database host of the agents; SaveAllCMIOBs writes all tables to one XML file
    /// in the data root, and the constructor reads that file back.
    /// </summary>
    [ServiceBehavior(Namespace = "MInfraIS2AgentsUH", InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public sealed class ManagMIOBDatabase : IManagMIOBDatabase
    {
        /// <summary>What SaveAllCMIOBs writes.</summary>
        [DataContract(Namespace = "MInfraIS2AgentsUH")]
        public sealed class Snapshot
        {
            [DataMember] public CMIOB_Adapter[] Adapters;
            [DataMember] public CMIOB_IPMac[] IPMacs;
            [DataMember] public CMIOB_ComputerExtended[] ComputerExtended;
            [DataMember] public CMIOB_TR64Router[] TR64Routers;
            [DataMember] public CMIOB_Connection[] Connections;
            [DataMember] public CMIOB_RASEntry[] RASEntries;
            [DataMember] public CMIOB_WLanBssid[] WLanBssids;
            [DataMember] public CMIOB_WLanProfile[] WLanProfiles;
            [DataMember] public CMIOB_UPnPDevice[] UPnPDevices;
            [DataMember] public CMIOB_MedienCenter[] MedienCenters;
            [DataMember] public CMIOB_MBDevice[] MBDevices;
        }

        public const string FileName = "CMIOBs.xml";

        readonly object syncRoot = new object();
        readonly string filePath;
        ManagerState state = ManagerState.NotInit;

        readonly Dictionary<string, CMIOB_Adapter> adapters = new Dictionary<string, CMIOB_Adapter>();
        readonly Dictionary<string, CMIOB_IPMac> ipMacs = new Dictionary<string, CMIOB_IPMac>();
        readonly Dictionary<Guid, CMIOB_ComputerExtended> computerExtended = new Dictionary<Guid, CMIOB_ComputerExtended>();
        readonly Dictionary<string, CMIOB_TR64Router> routers = new Dictionary<string, CMIOB_TR64Router>();
        readonly Dictionary<string, CMIOB_Connection> connections = new Dictionary<string, CMIOB_Connection>();
        readonly Dictionary<Guid, CMIOB_RASEntry> rasEntries = new Dictionary<Guid, CMIOB_RASEntry>();
        readonly Dictionary<string, CMIOB_WLanBssid> bssids = new Dictionary<string, CMIOB_WLanBssid>();
        readonly Dictionary<string, CMIOB_WLanProfile> profiles = new Dictionary<string, CMIOB_WLanProfile>();
        readonly Dictionary<string, CMIOB_UPnPDevice> upnpDevices = new Dictionary<string, CMIOB_UPnPDevice>();
        readonly Dictionary<string, CMIOB_MedienCenter> medienCenters = new Dictionary<string, CMIOB_MedienCenter>();
        readonly Dictionary<string, CMIOB_MBDevice> mbDevices = new Dictionary<string, CMIOB_MBDevice>();

        /// <param name="dataRootPath">Folder of the database file; null keeps the database in memory only.</param>
        public ManagMIOBDatabase(string dataRootPath)
        {
            if (!string.IsNullOrEmpty(dataRootPath))
            {
                filePath = Path.Combine(dataRootPath, FileName);
                Load();
            }
            state = ManagerState.Init;
        }

        static string Key(MACAddress a, MACAddress b)
        {
            return (a == null ? "" : a.ToString()) + "|" + (b == null ? "" : b.ToString());
        }

        static string Key(MACAddress a, string b)
        {
            return (a == null ? "" : a.ToString()) + "|" + b;
        }

        static string Key(string a, string b)
        {
            return a + "|" + b;
        }

        static string Key(ConnectionType t, string id)
        {
            return ((int)t).ToString() + "|" + id;
        }

        T Find<K, T>(Dictionary<K, T> table, K key) where T : class
        {
            if (key == null)
                return null;
            lock (syncRoot)
            {
                T found;
                return table.TryGetValue(key, out found) ? found : null;
            }
        }

        T GetOrCreate<K, T>(Dictionary<K, T> table, K key, Func<T> create) where T : CMIOB_BaseOb
        {
            lock (syncRoot)
            {
                T found;
                if (!table.TryGetValue(key, out found))
                {
                    found = create();
                    if (found.ID == Guid.Empty)
                        found.ID = Guid.NewGuid();
                    found.FirstSeenDateTime = DateTime.Now;
                    found.isDatabaseEntry = true;
                    table.Add(key, found);
                }
                return found;
            }
        }

        T[] List<K, T>(Dictionary<K, T> table)
        {
            lock (syncRoot)
                return table.Values.ToArray();
        }

        public CMIOB_IPMac GetOrCreateCMIOB_IPMac(MACAddress MacAddress, MACAddress MACAddressNBUnitID)
        {
            return GetOrCreate(ipMacs, Key(MacAddress, MACAddressNBUnitID), () => new CMIOB_IPMac(MacAddress, MACAddressNBUnitID));
        }

        public CMIOB_IPMac FindCMIOB_IPMac(MACAddress MacAddress, MACAddress MACAddressNBUnitID)
        {
            return Find(ipMacs, Key(MacAddress, MACAddressNBUnitID));
        }

        public CMIOB_IPMac[] GetCMIOB_IPMacList()
        {
            return List(ipMacs);
        }

        public CMIOB_IPMac[] FindCMIOB_IPMac4IP(string Ip)
        {
            lock (syncRoot)
                return ipMacs.Values.Where(x => x.IPAddress == Ip).ToArray();
        }

        public CMIOB_Adapter GetOrCreateCMIOB_Adapter(string DeviceID)
        {
            return GetOrCreate(adapters, DeviceID, () => new CMIOB_Adapter(DeviceID));
        }

        public CMIOB_Adapter FindCMIOB_Adapter(string DeviceID)
        {
            return Find(adapters, DeviceID);
        }

        public CMIOB_Adapter FindCMIOB_Adapter2Guid(Guid guid)
        {
            lock (syncRoot)
                return adapters.Values.FirstOrDefault(x => x.wmiGUID == guid);
        }

        public CMIOB_Adapter[] GetCMIOB_AdapterList()
        {
            return List(adapters);
        }

        public CMIOB_ComputerExtended GetOrCreateCMIOB_ComputerExtended(Guid Guid)
        {
            return GetOrCreate(computerExtended, Guid, () => new CMIOB_ComputerExtended(Guid));
        }

        public CMIOB_ComputerExtended FindCMIOB_ComputerExtended(Guid Guid)
        {
            return Find(computerExtended, Guid);
        }

        public CMIOB_ComputerExtended[] GetCMIOB_ComputerExtendedList()
        {
            return List(computerExtended);
        }

        public CMIOB_TR64Router GetOrCreateCMIOB_TR64Router(string Serialnumber)
        {
            return GetOrCreate(routers, Serialnumber, () => new CMIOB_TR64Router(Serialnumber));
        }

        public CMIOB_TR64Router FindCMIOB_TR64Router(string Serialnumber)
        {
            return Find(routers, Serialnumber);
        }

        public CMIOB_TR64Router[] GetCMIOB_TR64RouterList()
        {
            return List(routers);
        }

        public CMIOB_Connection GetOrCreateCMIOB_Connection(ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
        {
            return GetOrCreate(connections, Key(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid), () => new CMIOB_Connection(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid));
        }

        public CMIOB_Connection FindCMIOB_Connection(ConnectionType eConnectionType, string SerialnumberOrBSSIDOrMACOrGuid)
        {
            return Find(connections, Key(eConnectionType, SerialnumberOrBSSIDOrMACOrGuid));
        }

        public CMIOB_Connection[] GetCMIOB_ConnectionList()
        {
            return List(connections);
        }

        public CMIOB_RASEntry GetOrCreateCMIOB_RASEntry(Guid Guid)
        {
            return GetOrCreate(rasEntries, Guid, () => new CMIOB_RASEntry(Guid));
        }

        public CMIOB_RASEntry FindCMIOB_RASEntry(Guid Guid)
        {
            return Find(rasEntries, Guid);
        }

        public CMIOB_RASEntry[] GetCMIOB_RASEntryList()
        {
            return List(rasEntries);
        }

        public CMIOB_WLanBssid GetOrCreateCMIOB_WLanBssid(MACAddress Bssid, string AdapterDeviceID)
        {
            return GetOrCreate(bssids, Key(Bssid, AdapterDeviceID), () => new CMIOB_WLanBssid(Bssid, AdapterDeviceID));
        }

        public CMIOB_WLanBssid FindCMIOB_WLanBssid(MACAddress Bssid, string AdapterDeviceID)
        {
            return Find(bssids, Key(Bssid, AdapterDeviceID));
        }

        public CMIOB_WLanBssid[] GetCMIOB_WLanBssidList()
        {
            return List(bssids);
        }

        public CMIOB_WLanProfile GetOrCreateCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID)
        {
            return GetOrCreate(profiles, Key(ProfileName, AdapterDeviceID), () => new CMIOB_WLanProfile(ProfileName, AdapterDeviceID));
        }

        public CMIOB_WLanProfile FindCMIOB_WLanProfile(string ProfileName, string AdapterDeviceID)
        {
            return Find(profiles, Key(ProfileName, AdapterDeviceID));
        }

        public CMIOB_WLanProfile[] GetCMIOB_WLanProfileList()
        {
            return List(profiles);
        }

        public CMIOB_UPnPDevice GetOrCreateCMIOB_UPnPDevice(string UDN)
        {
            return GetOrCreate(upnpDevices, UDN, () => new CMIOB_UPnPDevice(UDN));
        }

        public CMIOB_UPnPDevice FindCMIOB_UPnPDevice(string UDN)
        {
            return Find(upnpDevices, UDN);
        }

        public CMIOB_UPnPDevice[] GetCMIOB_UPnPDeviceList()
        {
            return List(upnpDevices);
        }

        public CMIOB_MedienCenter GetOrCreateCMIOB_MedienCenter(string userName)
        {
            return GetOrCreate(medienCenters, userName, () => new CMIOB_MedienCenter(userName));
        }

        public CMIOB_MedienCenter FindCMIOB_MedienCenter(string userName)
        {
            return Find(medienCenters, userName);
        }

        public CMIOB_MedienCenter[] GetCMIOB_MedienCenterList()
        {
            return List(medienCenters);
        }

        public CMIOB_MBDevice GetOrCreateCMIOB_MBDevice(string userName)
        {
            return GetOrCreate(mbDevices, userName, () => new CMIOB_MBDevice(userName));
        }

        public CMIOB_MBDevice FindCMIOB_MBDevice(string userName)
        {
            return Find(mbDevices, userName);
        }

        public CMIOB_MBDevice[] GetCMIOB_MBDeviceList()
        {
            return List(mbDevices);
        }

        public void SaveAllCMIOBs()
        {
            if (filePath == null)
                return;

            Snapshot snap;
            lock (syncRoot)
            {
                snap = new Snapshot
                {
                    Adapters = adapters.Values.ToArray(),
                    IPMacs = ipMacs.Values.ToArray(),
                    ComputerExtended = computerExtended.Values.ToArray(),
                    TR64Routers = routers.Values.ToArray(),
                    Connections = connections.Values.ToArray(),
                    RASEntries = rasEntries.Values.ToArray(),
                    WLanBssids = bssids.Values.ToArray(),
                    WLanProfiles = profiles.Values.ToArray(),
                    UPnPDevices = upnpDevices.Values.ToArray(),
                    MedienCenters = medienCenters.Values.ToArray(),
                    MBDevices = mbDevices.Values.ToArray()
                };
            }

            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            string tmp = filePath + ".tmp";
            using (FileStream fs = File.Create(tmp))
                new DataContractSerializer(typeof(Snapshot)).WriteObject(fs, snap);
            if (File.Exists(filePath))
                File.Delete(filePath);
            File.Move(tmp, filePath);
        }

        void Load()
        {
            if (!File.Exists(filePath))
                return;

            Snapshot snap;
            try
            {
                using (FileStream fs = File.OpenRead(filePath))
                    snap = (Snapshot)new DataContractSerializer(typeof(Snapshot)).ReadObject(fs);
            }
            catch (SerializationException ex)
            {
                // A damaged file is not fatal: the scan rebuilds the objects.
                OutputHelper.WriteLine("ManagMIOBDatabase: " + filePath + " unreadable: " + ex.Message);
                return;
            }

            Fill(adapters, snap.Adapters, x => x.DeviceID);
            Fill(ipMacs, snap.IPMacs, x => Key(x.MacAddress, x.MACAddressNBUnitID));
            Fill(computerExtended, snap.ComputerExtended, x => x.Guid);
            Fill(routers, snap.TR64Routers, x => x.Serialnumber);
            Fill(connections, snap.Connections, x => Key(x.eConnectionType, x.GetIdentifier4eConnectionType()));
            Fill(rasEntries, snap.RASEntries, x => x.Guid);
            Fill(bssids, snap.WLanBssids, x => Key(x.Bssid, x.DeviceID));
            Fill(profiles, snap.WLanProfiles, x => Key(x.Name, x.DeviceID));
            Fill(upnpDevices, snap.UPnPDevices, x => x.UDN);
            Fill(medienCenters, snap.MedienCenters, x => x.userName);
            Fill(mbDevices, snap.MBDevices, x => x.InterfaceID);
        }

        static void Fill<K, T>(Dictionary<K, T> table, T[] items, Func<T, K> key) where T : CMIOB_BaseOb
        {
            if (items == null)
                return;
            foreach (T item in items)
            {
                K k = key(item);
                if (k != null)
                {
                    // Nothing is signaled until an agent reports the object again.
                    item.isSignaled = false;
                    table[k] = item;
                }
            }
        }

        public void CleanUp()
        {
            lock (syncRoot)
            {
                adapters.Clear(); ipMacs.Clear(); computerExtended.Clear(); routers.Clear();
                connections.Clear(); rasEntries.Clear(); bssids.Clear(); profiles.Clear();
                upnpDevices.Clear(); medienCenters.Clear(); mbDevices.Clear();
            }
        }

        /// <summary>
        /// With WithCallback the caller's callback channel (when the call came over WCF) gets an
        /// IsAlive back.
        /// </summary>
        public ManagerState GetAlive(bool WithCallback)
        {
            if (WithCallback && (OperationContext.Current != null))
            {
                try
                {
                    OperationContext.Current.GetCallbackChannel<IManagMIOBDatabaseCallback>().IsAlive();
                }
                catch (CommunicationException ex)
                {
                    OutputHelper.WriteLine("ManagMIOBDatabase.GetAlive: " + ex.Message);
                }
            }
            return state;
        }

        public ManagerState GetState()
        {
            return state;
        }
    }
}
