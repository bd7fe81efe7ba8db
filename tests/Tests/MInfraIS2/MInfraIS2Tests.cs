using System;
using System.IO;
using System.Runtime.Serialization;
using System.Threading;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.Info;
using Fendavel.MInfraIS2.Proxy;
using Fendavel.MSystemHlp.Container;
using Xunit;

namespace Tests.MInfraIS2
{
    // The data objects the agents signal, merge into the service database and send
    // to the clients, their keys, the wire format and the callback-to-event adapters.
    public class MInfraIS2Tests
    {
        [Fact]
        public void Merge_TakesChangedValuesAndReportsThem()
        {
            var stored = new CMIOB_TR64Router("SN1") { Modelname = "Speedport", IsWANConnected = false };
            var signaled = new CMIOB_TR64Router("SN1") { Modelname = "Speedport", IsWANConnected = true, WANIpAddr = "192.0.2.7" };

            Assert.Equal(2, stored.Merge(signaled));
            Assert.True(stored.IsWANConnected);
            Assert.Equal("192.0.2.7", stored.WANIpAddr);
            Assert.True(stored.isDirty);
        }

        [Fact]
        public void Merge_EqualValuesReportNoChange()
        {
            var stored = new CMIOB_Connection(ConnectionType.WLAN, "00:1A:2B:3C:4D:5E|dev1") { WLANSSID = "home", WLANConnectedState = WlanConnectionState.Connected, WLANRssi = -60 };
            var signaled = new CMIOB_Connection(ConnectionType.WLAN, "00:1A:2B:3C:4D:5E|dev1") { WLANSSID = "home", WLANConnectedState = WlanConnectionState.Connected, WLANRssi = -60 };

            Assert.Equal(0, stored.Merge(signaled));
            Assert.False(stored.isDirty);
        }

        [Fact]
        public void Merge_NullStringFromSourceClearsTheValue()
        {
            var stored = new CMIOB_RASEntry(Guid.NewGuid()) { EntryName = "dial-up", User = "me" };
            var signaled = new CMIOB_RASEntry(stored.Guid) { EntryName = "dial-up", User = null };

            Assert.Equal(1, stored.Merge(signaled));
            Assert.Null(stored.User);
        }

        // An IP/MAC object that came without an adapter list (as from a cloudplug) gets the one of
        // the adapter it was last seen on.
        [Fact]
        public void IPMac_DBInitWithoutAdapterListBuildsIt()
        {
            string adapter = "{8C1B4A56-2F3D-4E5A-9B6C-7D8E9F0A1B2C}";
            var ipMac = new CMIOB_IPMac(new MACAddress(new byte[] { 0, 1, 2, 3, 4, 5 }), MACAddress.Null) { DeviceIDAdapterLastSeen_Ref = adapter, Adapter_RefList = null };

            ipMac.DBInit();
            Assert.Equal(adapter, Assert.Single(ipMac.Adapter_RefList.adapters).DeviceIDAdapterLastSeen_Ref);
        }

        [Fact]
        public void Connection_KeyOfEachTypeRoundTripsThroughTheDatabaseConstructor()
        {
            var wlan = new CMIOB_Connection(ConnectionType.WLAN, "00:1A:2B:3C:4D:5E|dev1");
            Assert.Equal("00:1A:2B:3C:4D:5E", wlan.WLANBSSID_Key.ToString());
            Assert.Equal("dev1", wlan.WLANorRtrDeviceID);
            Assert.Equal("00:1A:2B:3C:4D:5E|dev1", wlan.GetIdentifier4eConnectionType());

            Guid entry = Guid.NewGuid();
            var ras = new CMIOB_Connection(ConnectionType.RAS, entry.ToString());
            Assert.Equal(entry, ras.RASGuidEntry_Key);

            var online = new CMIOB_Connection(ConnectionType.WAN, "OnlineState");
            Assert.Equal("OnlineState", online.RtrSerialnumber_Key);
            Assert.True(online.DBEqual(new CMIOB_Connection(ConnectionType.WAN, "OnlineState")));
            Assert.False(online.DBEqual(new CMIOB_Connection(ConnectionType.LAN, "OnlineState")));
        }

        [Fact]
        public void DataContract_RouterCrossesTheWireWithItsValues()
        {
            var router = new CMIOB_TR64Router("SN9")
            {
                Modelname = "Speedport Hybrid",
                MacAddressRtr = MACAddress.Parse("00:1A:2B:3C:4D:5E"),
                Connection_Status = RTR_CONNECTION_STATUS.CONNECTED,
                LTE_Data = new LTE_Data { CellID = "42" },
                HostEntryList = new[] { new HostEntry { HostName = "pc", IPAddress = "192.0.2.2" } },
            };
            router.Visibility = Visibility.Detected;

            var serializer = new DataContractSerializer(typeof(CMIOB_TR64Router));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, router);
            stream.Position = 0;
            var copy = (CMIOB_TR64Router)serializer.ReadObject(stream);

            Assert.Equal("SN9", copy.Serialnumber);
            Assert.Equal(router.MacAddressRtr, copy.MacAddressRtr);
            Assert.Equal(RTR_CONNECTION_STATUS.CONNECTED, copy.Connection_Status);
            Assert.Equal("42", copy.LTE_Data.CellID);
            Assert.Equal("pc", copy.HostEntryList[0].HostName);
            Assert.Equal(Visibility.Detected, copy.Visibility);
            Assert.True(copy.IsHybrid());
        }

        [Fact]
        public void Router_ProvisioningCodeGivesItsAccessCodeDigit()
        {
            Assert.Equal(4, CMIOB_TR64Router.DecodeProvisioningCodeConfigured(new CMIOB_TR64Router { ProvisioningCode = "000.044.004.000" }));
            Assert.Equal(1, CMIOB_TR64Router.DecodeProvisioningCodeConfigured(new CMIOB_TR64Router { ProvisioningCode = "000.041.000.000" }));
            Assert.Equal(0, CMIOB_TR64Router.DecodeProvisioningCodeConfigured(new CMIOB_TR64Router { ProvisioningCode = "000.04" }));
            Assert.Equal(0, CMIOB_TR64Router.DecodeProvisioningCodeConfigured(null));
        }

        [Fact]
        public void CB2Events_CallbacksRaiseTheirEvents()
        {
            var ras = new AgentRasCB2Events();
            CMIOB_RASEntry[] received = null;
            ras.EntryListReceivedEvent.Add((s, e) => received = e.EntryListReceived);
            var entries = new[] { new CMIOB_RASEntry(Guid.NewGuid()) };
            ((IAgentRasCallback)ras).EntryListReceived(entries);
            Assert.Same(entries, received);

            var stateChanged = new ManualResetEventSlim();
            StateChange state = null;
            ras.StateChangedEvent.Add((s, e) => { state = e.StateChange; stateChanged.Set(); });
            ((IAgentBaseCallback)ras).StateChanged(new StateChange { actState = AgentState.TaskRunning, lastState = AgentState.Idle });
            Assert.True(stateChanged.Wait(5000));
            Assert.Equal(AgentState.TaskRunning, state.actState);

            var manag = new ManagAdapterCB2Events();
            var modeChanged = new ManualResetEventSlim();
            ManagAdapterCB2Events.SignalAdapterActionModeChangedEventArgs mode = null;
            manag.SignalAdapterActionModeChangedEvent.Add((s, e) => { mode = e; modeChanged.Set(); });
            ((IManagAdapterCallback)manag).SignalAdapterActionModeChanged("dev1", new AdapterActionModeParams("BlockWLanScan:3"), true);
            Assert.True(modeChanged.Wait(5000));
            Assert.Equal("dev1", mode.DeviceID);
            Assert.Equal(ActionMode.BlockWLanScan, mode.ActionModeParams.Action);
            Assert.True(mode.MasterSetNotInSync);
        }

        [Fact]
        public void SystemNetworkCB2Events_ReportsHowManySyncEventsCameBeforeAllFired()
        {
            var events = new AgentSystemNetworkCB2Events();
            int synced = 0, count = -1;
            AgentSystemNetworkCB2Events.SyncEventEventHandler onSync = (s, e) => synced++;
            AgentSystemNetworkCB2Events.AllSyncEventsFiredEventHandler onAll = (s, e) => count = e.Count;
            events.SyncEventEvent += onSync;
            events.SyncEventEvent += onSync;
            events.AllSyncEventsFiredEvent += onAll;

            events.SyncEvent(new Fendavel.MSystemHlp.SystemNetwork.AdapterInfo { Name = "eth0" });
            events.SyncEvent(new Fendavel.MSystemHlp.SystemNetwork.AdapterInfo { Name = "wlan0" });
            events.AllSyncEventsFired();
            Assert.Equal(2, synced);
            Assert.Equal(2, count);

            events.AllSyncEventsFired();
            Assert.Equal(0, count);
            events.SyncEventEvent -= onSync;
            events.AllSyncEventsFiredEvent -= onAll;
        }

        [Fact]
        public void SystemNetworkCB2Events_AHandlerThatUnsubscribesDoesNotSkipTheOthers()
        {
            var events = new AgentSystemNetworkCB2Events();
            int synced = 0;
            AgentSystemNetworkCB2Events.SyncEventEventHandler once = null;
            once = (s, e) => events.SyncEventEvent -= once;
            events.SyncEventEvent += once;
            events.SyncEventEvent += (s, e) => synced++;

            events.SyncEvent(new Fendavel.MSystemHlp.SystemNetwork.AdapterInfo { Name = "eth0" });
            events.SyncEvent(new Fendavel.MSystemHlp.SystemNetwork.AdapterInfo { Name = "wlan0" });
            Assert.Equal(2, synced);
        }

        [Fact]
        public void CommandParams_ParseWhatToStringWrites()
        {
            var action = new AdapterActionModeParams("BlockWLanScan:3");
            Assert.Equal(3, action.MaxIPMacScans);
            Assert.Equal("BlockWLanScan:3", action.ToString());
            Assert.Throws<IndexOutOfRangeException>(() => new AdapterActionModeParams("BlockWLanScan"));

            var scan = new ServiceScanModeParams { ScanMode = ScanningModus.IPMacOnDemandLow, OnDemandRepeatCount = 5 };
            ServiceScanModeParams parsed;
            bool now;
            Assert.True(ClientCommandWrapper.TryParse_ScanningMode(scan.ToString(), "True", out parsed, out now));
            Assert.Equal(ScanningModus.IPMacOnDemandLow, parsed.ScanMode);
            Assert.Equal(5, parsed.OnDemandRepeatCount);
            Assert.True(now);

            Assert.False(ClientCommandWrapper.TryParse_ScanningMode("NoSuchMode,1", "True", out parsed, out now));
            Assert.Equal(ScanningModus.undefined, parsed.ScanMode);
            Assert.False(now);
        }
    }
}
