using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fendavel.MInfraIS2;
using Fendavel.MInfraIS2.HomePlug;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.WLAN;
using MInfraIS2Agents;
using MInfraIS2Agents.Helper;
using Xunit;

namespace Tests.ServiceAgents
{
    /// <summary>
    /// The WLAN and powerline agents: what a WLAN scan writes to the object database, the
    /// powerline device list, and both agents (and the firmware upgrade) where wlanapi and the
    /// powerline driver are missing, as here.
    /// </summary>
    public class WLanHomePlugAgentTests
    {
        static readonly Guid Adapter = new Guid("6a3f0c1e-0000-4000-8000-00000000a001");

        static WlanBssEntry Bss(string ssid, byte last, int rssi, ushort capability, uint kHz, params ushort[] rates)
        {
            return new WlanBssEntry
            {
                dot11Ssid = ssid,
                dot11Bssid = new byte[] { 0x02, 0, 0, 0, 0x0A, last },
                dot11BssType = Dot11BssType.Infrastructure,
                lRssi = rssi,
                usCapabilityInformation = capability,
                ulChCenterFrequency = kHz,
                usRateSet = rates,
            };
        }

        static WlanAvailableNetwork Net(string ssid, string profile, uint flags, bool secure, Dot11AuthAlgorithm auth, Dot11CipherAlgorithm cipher)
        {
            return new WlanAvailableNetwork
            {
                dot11Ssid = ssid,
                strProfileName = profile,
                dot11BssType = Dot11BssType.Infrastructure,
                dwFlags = flags,
                bSecurityEnabled = secure,
                dot11DefaultAuthAlgorithm = auth,
                dot11DefaultCipherAlgorithm = cipher,
            };
        }

        // an access point of the scan becomes the adapter's CMIOB_WLanBssid: signal, channel and
        // rates from the BSS entry, profile and encryption from the connected network of its SSID;
        // a hidden one has no match, an open one without a profile none to use.
        [Fact]
        public void ScannedAccessPointsBecomeBssidObjects()
        {
            WlanAvailableNetwork[] networks =
            {
                Net("Home", "", 0, true, Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK, Dot11CipherAlgorithm.CCMP),
                Net("Home", "Home-profile", WlanAvailableNetwork.FlagConnected | WlanAvailableNetwork.FlagHasProfile, true, Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK, Dot11CipherAlgorithm.CCMP),
                Net("Cafe", "", 0, false, Dot11AuthAlgorithm.DOT11_AUTH_ALGO_80211_OPEN, Dot11CipherAlgorithm.None),
            };

            var home = new CMIOB_WLanBssid(new MACAddress(new byte[] { 2, 0, 0, 0, 0x0A, 1 }), "dev");
            WLanScanner.FillBssid(home, Bss("Home", 1, -58, 0x11, 2437000, 0x8002, 0x006C), networks, Adapter, "Wireless");
            Assert.Equal("Home", home.Ssid);
            Assert.False(home.SsidUnknown);
            Assert.Equal(-58, home.Rssi);
            Assert.True(home.Privacy);
            Assert.Equal(new[] { 6 }, home.ChannelList);
            Assert.Equal(new[] { "1 True", "54 False" }, home.SupportedRates.Select(r => r.Rate + " " + r.IsBasic));
            Assert.Equal("Home-profile", home.ProfileName);
            Assert.Equal(WlanMatchType.UseProfileName, home.MatchingProfile);
            Assert.Equal(WL802Dot11EcryptType.WPA2, home.EncryptType);
            Assert.Equal(Adapter, home.AdapterGuid);
            Assert.Equal(Visibility.Detected, home.Visibility);

            var hidden = new CMIOB_WLanBssid(new MACAddress(new byte[] { 2, 0, 0, 0, 0x0A, 2 }), "dev");
            WLanScanner.FillBssid(hidden, Bss("", 2, -80, 0x11, 5180000), networks, Adapter, "Wireless");
            Assert.True(hidden.SsidUnknown);
            Assert.Equal(new[] { 36 }, hidden.ChannelList);
            Assert.Null(hidden.ProfileName);
            Assert.Equal(WlanMatchType.NoMatch, hidden.MatchingProfile);
            Assert.Equal(WL802Dot11EcryptType.Other, hidden.EncryptType);

            var cafe = new CMIOB_WLanBssid(new MACAddress(new byte[] { 2, 0, 0, 0, 0x0A, 3 }), "dev");
            WLanScanner.FillBssid(cafe, Bss("Cafe", 3, -70, 0x01, 2484000), networks, Adapter, "Wireless");
            Assert.Equal(new[] { 14 }, cafe.ChannelList);
            Assert.Equal(WlanMatchType.NoProfileExists, cafe.MatchingProfile);
            Assert.Equal(WL802Dot11EcryptType.None, cafe.EncryptType);
        }

        // a stored profile becomes the adapter's CMIOB_WLanProfile with its place in the list,
        // whether it is in reach and the best signal of its SSID; the key type follows the cipher.
        [Fact]
        public void StoredProfilesBecomeProfileObjects()
        {
            WlanAvailableNetwork[] networks = { Net("Home", "Home-profile", WlanAvailableNetwork.FlagHasProfile, true, Dot11AuthAlgorithm.DOT11_AUTH_ALGO_RSNA_PSK, Dot11CipherAlgorithm.CCMP) };
            WlanBssEntry[] bss = { Bss("Home", 1, -71, 0x11, 2412000), Bss("Home", 4, -55, 0x11, 2462000), Bss("Other", 5, -30, 0x11, 2412000) };

            var wpa = new CMIOB_WLanProfile("Home-profile", "dev");
            WLanScanner.FillProfile(wpa, new WLanProfile { Name = "Home-profile", SSID = "Home", Authentication = Dot11AuthAlgorithm.WPA2PSK, Encryption = Dot11CipherAlgorithm.CCMP, KeyMaterial = "a passphrase", ConnectionMode = WLanProfileConnectionMode.Auto },
                2, networks, bss, Adapter, "Wireless");
            Assert.Equal("Home", wpa.SSID);
            Assert.Equal(2, wpa.ProfilePosition);
            Assert.True(wpa.Availability);
            Assert.Equal(-55, wpa.Rssi);
            Assert.Equal(WLanKeyType.PassPhrase, wpa.SharedKeyType);
            Assert.Equal(WLanProfileConnectionMode.Auto, wpa.ConnectionMode);
            Assert.Equal(Adapter, wpa.DeviceGUID);
            Assert.Equal(Visibility.Detected, wpa.Visibility);

            var wep = new CMIOB_WLanProfile("Old", "dev");
            WLanScanner.FillProfile(wep, new WLanProfile { Name = "Old", SSID = "Old", Authentication = Dot11AuthAlgorithm.Open, Encryption = Dot11CipherAlgorithm.WEP, KeyMaterial = "12345" },
                0, networks, bss, Adapter, "Wireless");
            Assert.False(wep.Availability);
            Assert.Equal(-120, wep.Rssi);
            Assert.Equal(WLanKeyType.NetworkKey, wep.SharedKeyType);
        }

        // Where wlanapi is missing the scan is refused: the agent stays Idle with ERROR_NOT_SUPPORTED.
        [Fact]
        public void WLanAgentWithoutWlanApiRefusesTheScan()
        {
            var agent = new AgentWLanIF();
            try
            {
                Assert.Equal(AgentReturn.ErrorNotAllowed, agent.StartWLanScan(new AgentPrio(1), Adapter, true, "dev", "Wireless"));
                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentReturn.ErrorParameter, agent.StartWLanScan(new AgentPrio(1), Guid.Empty, true, "dev", "Wireless"));
                Assert.Equal(AgentReturn.NotSupported, agent.StartWLanScan(new AgentPrio(1), Adapter, true, "dev", "Wireless"));
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
                Assert.Equal((int)SystemErrorCodes.ERROR_NOT_SUPPORTED, agent.GetLastError());
                agent.SignalAdapterState(AdapterStateValues.L3IP_Up);
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
            }
            finally
            {
                agent.Cleanup();
                agent.Dispose();
            }
        }

        // a scan context that was disposed refuses Cleanup with NotPossible, as it refuses every
        // other operation.
        [Fact]
        public void DisposedScanContextRefusesCleanup()
        {
            var agent = new AgentWLanIF();
            var context = new WLanScanContext(agent);
            try
            {
                context.Dispose();
                Assert.Equal(AgentReturn.NotPossible, context.Cleanup());
            }
            finally
            {
                agent.Dispose();
            }
        }

        // Where the powerline driver is missing the search is refused the same way, and no list exists.
        [Fact]
        public void HomePlugAgentWithoutDriverRefusesTheSearch()
        {
            var agent = new AgentHomePlugIF();
            MACAddress mac = MACAddress.Parse("02:00:00:00:0C:01");
            try
            {
                Assert.Equal(AgentReturn.OK, agent.Init());
                Assert.Equal(AgentReturn.ErrorParameter, agent.StartDetect(new AgentPrio(1), "eth", MACAddress.Null, "/tmp"));
                Assert.Equal(AgentReturn.NotSupported, agent.StartDetect(new AgentPrio(1), "eth", mac, "/tmp"));
                Assert.Equal(AgentState.Idle, agent.GetState().actState);
                Assert.Equal((int)SystemErrorCodes.ERROR_NOT_SUPPORTED, agent.GetLastError());
                Assert.Null(agent.SearchHomePlugResult());
                Assert.Equal(AgentReturn.ErrorNotAllowed, agent.AdapterIPChanged("eth", "10.0.0.2", "255.255.255.0", mac));
                Assert.Equal(AgentReturn.ErrorParameter, agent.AdapterIPChanged("other", "10.0.0.2", "255.255.255.0", mac));
            }
            finally
            {
                agent.Cleanup();
                agent.Dispose();
            }
        }

        // the devices the driver lists become the adapter's list: local device first, no empty,
        // repeated or own address, each with its status.
        [Fact]
        public void DriverDeviceListBecomesTheHomePlugResult()
        {
            MACAddress adapter = MACAddress.Parse("02:00:00:00:0C:01");
            var found = new List<KeyValuePair<ulong, LEAPlcStatus>>
            {
                new KeyValuePair<ulong, LEAPlcStatus>(0x00000B3B0002UL, LEAPlcStatus.RemoteDevice),
                new KeyValuePair<ulong, LEAPlcStatus>(0x00000B3B0001UL, LEAPlcStatus.LocalDevice),
                new KeyValuePair<ulong, LEAPlcStatus>(0UL, LEAPlcStatus.RemoteDevice),
                new KeyValuePair<ulong, LEAPlcStatus>(0x020000000C01UL, LEAPlcStatus.RemoteDevice),
                new KeyValuePair<ulong, LEAPlcStatus>(0x00000B3B0002UL, LEAPlcStatus.UnreachableDevice),
            };

            HomePlugResult result = HomePlugScanner.BuildResult("eth", adapter, found);

            Assert.Equal("02:00:00:00:0C:01", result.AdapterMac);
            Assert.Equal(new[] { "00:00:0B:3B:00:01 LocalDevice", "00:00:0B:3B:00:02 RemoteDevice" },
                result.devices.Select(d => d.PlcMac + " " + d.PlcVersion.status));
            Assert.All(result.devices, d => Assert.Equal("eth", d.AdapterID));
        }

        // The firmware upgrade reports Started and then why it ends: no firmware image in the
        // folder, or (with one) the missing driver.
        [Fact]
        public void FirmwareUpgradeReportsWhyItFails()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hpfw-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                MACAddress plc = MACAddress.Parse("00:00:0B:3B:00:01");
                MACAddress adapter = MACAddress.Parse("02:00:00:00:0C:01");
                var steps = new List<string>();
                Action<HomeplugUpgradeProgress, SystemErrorCodes, LEAUpgradeResult, MACAddress> report =
                    (progress, ec, res, mac) => steps.Add(progress + " " + (uint)ec + " " + res + " " + mac);

                HomePlugFirmwareUpgrade.Run(plc, adapter, folder, report);
                Assert.Equal(new[] { "Started 0 Pending 00:00:0B:3B:00:01", "Finished 2 FirmwareRejected 00:00:0B:3B:00:01" }, steps);

                File.WriteAllText(Path.Combine(folder, "plc.nvm"), "image");
                File.WriteAllText(Path.Combine(folder, "plc.pib"), "parameters");
                steps.Clear();
                HomePlugFirmwareUpgrade.Run(plc, adapter, folder, report);
                Assert.Equal(new[] { "Started 0 Pending 00:00:0B:3B:00:01", "Uploading 0 Pending 00:00:0B:3B:00:01", "Finished 50 ConnectionFailed 00:00:0B:3B:00:01" }, steps);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
