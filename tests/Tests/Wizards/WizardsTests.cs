using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.SystemNetwork;
using Fendavel.MSystemHlp.Ras;
using Repeater;
using WizAccessErrorNS.Shared.Model;
using WizAccessErrorNS.Shared.View.Helper;
using WizFWUpdateNS.Shared.Model;
using Xunit;

namespace Tests.Wizards {
  /// <summary>
  /// Firmware update: the repeater is flashed as VMLPageRepeaterInfo does it — the repeater update handler of
  /// FMS with a RepeaterFlashConfig whose steps are RepeaterFWUpgradeHandler's, over HTTP against the repeater stand-in.
  /// </summary>
  public class RepeaterUpdateTests : IDisposable {
    readonly string _dir = Path.Combine(Path.GetTempPath(), "wiz-repeater-" + Guid.NewGuid().ToString("N"));
    readonly RepeaterServer _repeater;

    public RepeaterUpdateTests() {
      Directory.CreateDirectory(_dir);
      RepeaterFWUpgradeHandler.RestartDelay = TimeSpan.Zero;
      RepeaterFWUpgradeHandler.RetryInterval = TimeSpan.FromMilliseconds(200);
      _repeater = new RepeaterServer(FreePort(), "S1", "1.0", Path.Combine(_dir, "images"));
      _repeater.RestartTime = TimeSpan.FromSeconds(1);
      _repeater.Start();
    }

    public void Dispose() {
      _repeater.Dispose();
      Directory.Delete(_dir, true);
    }

    static int FreePort() {
      var l = new TcpListener(IPAddress.Loopback, 0);
      l.Start();
      int port = ((IPEndPoint)l.LocalEndpoint).Port;
      l.Stop();
      return port;
    }

    class Repeater100 : IFirmwareDescriptor {
      public string ProductClass { get { return "Repeater"; } }
      public string ModelName { get { return "Speedport W 100 Repeater"; } }
      public string FirmwareVersion { get { return "1.0"; } }
    }

    class Download : IDownloadResult {
      public Download(string path) { FirmwarePath = path; }
      public DownloadResultCode ResultCode { get { return DownloadResultCode.SuccessOnline; } }
      public string FirmwarePath { get; private set; }
    }

    FlashResultCodes Flash(string address, string serial, string image) {
      string file = Path.Combine(_dir, "w100.bin");
      File.WriteAllText(file, image);
      var upgradeHandler = new RepeaterFWUpgradeHandler(null);
      var flashConfig = new RepeaterFlashConfig(upgradeHandler.StartRepeaterSpeedportFWUpgrade, address, serial,
        upgradeHandler.CheckFinishRepeaterSpeedportFWUpgrade);
      upgradeHandler.RepeaterSpeedportFWUpgrade_Changed += flashConfig.FireUpdateProgress;
      upgradeHandler.RepeaterSpeedportFWCheckFinish_Changed += flashConfig.FireCheckFinishProgress;
      var handler = new HUAWEIRepeaterUpdateHandler(new Repeater100());
      return handler.FlashFirmware(flashConfig, new Download(file), null, null, null).ResultCode;
    }

    [Fact]
    public void TheRepeaterIsFlashedAndRunsTheNewFirmwareAfterItsRestart() {
      Assert.Equal(FlashResultCodes.SuccessOnline, Flash(_repeater.Address, "S1", "version=2.0\nimage"));
      Assert.True(File.Exists(Path.Combine(_dir, "images", "w100.bin")));
      Assert.Equal("2.0", _repeater.FirmwareVersion);
    }

    [Fact]
    public void ARepeaterWithAnotherSerialNumberGetsNoImage() {
      Assert.Equal(FlashResultCodes.DeviceNotFound, Flash(_repeater.Address, "S2", "version=2.0\nimage"));
      Assert.False(Directory.Exists(Path.Combine(_dir, "images")));
      Assert.Equal("1.0", _repeater.FirmwareVersion);
    }

    [Fact]
    public void NoRepeaterAtTheAddressIsNoSuccess() {
      Assert.NotEqual(FlashResultCodes.SuccessOnline, Flash("127.0.0.1:" + FreePort(), "S1", "image"));
    }
  }

  /// <summary>Which device is updated next (HomePlug2UpdateSelector, Repeater2UpdateSelector).</summary>
  public class UpdateSelectorTests {
    static CMIOB_IPMac Plug(string mac, string nmk, PlcStatus status) {
      var ipmac = new CMIOB_IPMac(MACAddress.Parse(mac), MACAddress.Parse(mac));
      ipmac.HomePlugInfo = new HomePlugInfo();
      ipmac.HomePlugInfo.PlcInfo = new PlcInfo { nmk = nmk };
      ipmac.HomePlugInfo.PlcVersion = new PlcVersion { status = status };
      return ipmac;
    }

    [Fact]
    public void RemoteAdaptersOfTheSelectedNetworkComeBeforeTheLocalOneThenTheNextNetwork() {
      var local = Plug("00:11:22:33:44:01", "A", PlcStatus.LocalDevice);
      var remote = Plug("00:11:22:33:44:02", "A", PlcStatus.RemoteDevice);
      var other = Plug("00:11:22:33:44:03", "B", PlcStatus.LocalDevice);
      var selector = new HomePlug2UpdateSelector();
      selector.SetAvailableUpdateableDevices(new List<CMIOB_IPMac> { local, remote, other });
      Assert.True(selector.SetSelectedDevice(local.MacAddress));

      Assert.Same(remote, selector.GetNextDevice2Update());
      selector.RemoveUpdatedDevice(remote.MacAddress);
      Assert.Same(local, selector.GetNextDevice2Update());
      selector.RemoveUpdatedDevice(local.MacAddress);
      Assert.Same(other, selector.GetNextDevice2Update());
      selector.RemoveUpdatedDevice(other.MacAddress);
      Assert.Null(selector.GetNextDevice2Update());
    }

    static CMIOB_IPMac Repeater(string mac, HTTPSpecialDetectType type) {
      var ipmac = new CMIOB_IPMac(MACAddress.Parse(mac), MACAddress.Parse(mac));
      ipmac.HttpInfo = new HttpInfo { IsSpecialDetect = true, SpecialType = type.ToString() };
      return ipmac;
    }

    [Fact]
    public void RepeatersOfTheSelectedTypeComeFirstThenTheNextType() {
      var w100a = Repeater("00:11:22:33:55:01", HTTPSpecialDetectType.Speedport_W_100_Repeater);
      var lte = Repeater("00:11:22:33:55:02", HTTPSpecialDetectType.Speedport_LTE);
      var w100b = Repeater("00:11:22:33:55:03", HTTPSpecialDetectType.Speedport_W_100_Repeater);
      var selector = new Repeater2UpdateSelector();
      selector.SetAvailableUpdateableDevices(new List<CMIOB_IPMac> { w100a, lte, w100b });
      Assert.True(selector.SetSelectedDevice(w100b.MacAddress));

      Assert.Same(w100a, selector.GetNextDevice2Update());
      selector.RemoveUpdatedDevice(w100a.MacAddress);
      Assert.Same(w100b, selector.GetNextDevice2Update());
      selector.RemoveUpdatedDevice(w100b.MacAddress);
      Assert.Same(lte, selector.GetNextDevice2Update());
    }
  }

  /// <summary>
  /// Error assistant: AccessErrorDiagnosisLogic gives each adapter of the service data one error code, and
  /// keeps the router, DSL and WLAN details the result and solution pages show with it.
  /// </summary>
  public class AccessErrorDiagnosisTests {
    static int _n;

    static CMIOB_Adapter Adapter(AdapterStateValues state, bool wlan, string gateway = null) {
      var a = new CMIOB_Adapter("{dev-" + (++_n) + "}");
      a.wmiGUID = Guid.NewGuid();
      a.NetwInterfaceType = wlan ? NetwInterfaceTypeValues.Ieee80211 : NetwInterfaceTypeValues.Ethernet;
      a.AdapterState = state;
      a.DefaultIPGatewayIPv4 = gateway == null ? new string[0] : new[] { gateway };
      return a;
    }

    static CMIOB_Connection Connection(CMIOB_Adapter a, bool online) {
      var c = new CMIOB_Connection { WLANorRtrDeviceID = a.DeviceID, bHttpINetAvailable = online, IsBestRoute = online };
      c.Visibility = Visibility.Detected;
      return c;
    }

    static CMIOB_TR64Router Router(CMIOB_Adapter a, RTR_CONNECTION_STATUS status, string provisioning = "0000004000") {
      var r = new CMIOB_TR64Router("SN-" + a.DeviceID) { DeviceIDAdapterLastSeen_Ref = a.DeviceID, Modelname = "Speedport Smart",
        Connection_Status = status, PhysicalLinkStatus = "Up", ProvisioningCode = provisioning, LocalIPAddr = "192.168.2.1" };
      r.Visibility = Visibility.Detected;
      return r;
    }

    [Fact]
    public void EachAdapterGetsTheCodeOfItsState() {
      var online = Adapter(AdapterStateValues.L3IP_Up, false, "192.168.2.1");
      var disabled = Adapter(AdapterStateValues.Disabled, false);
      var wlanKnown = Adapter(AdapterStateValues.L2MediaWLan_Down, true);
      var wlanNew = Adapter(AdapterStateValues.L2MediaWLan_Down, true);
      var weak = new CMIOB_WLanProfile("Home", wlanKnown.DeviceID) { Availability = true, Rssi = 20 };
      var strong = new CMIOB_WLanProfile("Office", wlanKnown.DeviceID) { Availability = true, Rssi = 60 };
      weak.Visibility = Visibility.Detected;
      strong.Visibility = Visibility.Detected;

      var logic = new AccessErrorDiagnosisLogic();
      Assert.True(logic.StartDiagnosis(new[] { online, disabled, wlanKnown, wlanNew }, new[] { Connection(online, true) },
        new CMIOB_TR64Router[0], new CMIOB_RASEntry[0], new[] { weak, strong }));

      Assert.Equal(ErrorCode.L0000, logic.GetLanErrorCode(online.DeviceID));
      Assert.True(logic.IsBestRoute(online.DeviceID));
      Assert.Equal("192.168.2.1", logic.GetGatewayIP(online.DeviceID));
      Assert.Equal(ErrorCode.L3000, logic.GetLanErrorCode(disabled.DeviceID));
      Assert.False(logic._IsNoSolutionAvailable);
      Assert.Equal(ErrorCode.W5310, logic.GetWLanErrorCode(wlanKnown.DeviceID));
      int count;
      Assert.Equal("Office", logic.GetExistingWLANProfile(wlanKnown.DeviceID, out count));
      Assert.Equal(2, count);
      Assert.Equal(ErrorCode.W5320C, logic.GetWLanErrorCode(wlanNew.DeviceID));
    }

    [Fact]
    public void TheRouterBehindAnAdapterWithoutInternetNamesTheFault() {
      var notConfigured = Adapter(AdapterStateValues.L3IP_Up, false, "192.168.2.1");
      var wrongLogin = Adapter(AdapterStateValues.L3IP_Up, false, "192.168.2.1");
      var noLine = Adapter(AdapterStateValues.L3IP_Up, true, "192.168.2.1");
      var login = Router(wrongLogin, RTR_CONNECTION_STATUS.DISCONNECTED);
      login.LastConnectionError = "ERROR_AUTHENTICATION_FAILURE";
      login.LastAuthErrorInfo = "PAP failed";
      var line = Router(noLine, RTR_CONNECTION_STATUS.DISCONNECTED);
      line.PhysicalLinkStatus = "Down";

      var logic = new AccessErrorDiagnosisLogic();
      logic.StartDiagnosis(new[] { notConfigured, wrongLogin, noLine }, new CMIOB_Connection[0],
        new[] { Router(notConfigured, RTR_CONNECTION_STATUS.UNCONFIGURED, "0000000000"), login, line }, null, null);

      Assert.Equal(ErrorCode.L9100, logic.GetLanErrorCode(notConfigured.DeviceID));
      Assert.Equal(ErrorCode.L9423, logic.GetLanErrorCode(wrongLogin.DeviceID));
      Assert.Equal("Speedport Smart", logic.GetRouterModelName(wrongLogin.DeviceID));
      Assert.Equal("PAP failed", logic.GetRouterLastAuthErrorInfo(wrongLogin.DeviceID));
      Assert.Equal(ErrorCode.W7000A, logic.GetWLanErrorCode(noLine.DeviceID));
    }

    [Fact]
    public void AModemWithoutRouterIsDialledThroughTheDslEntryOfThePC() {
      var modem = Adapter(AdapterStateValues.L3IP_Up, false, "10.0.0.1");
      var logic = new AccessErrorDiagnosisLogic();
      logic.StartDiagnosis(new[] { modem }, null, null, new CMIOB_RASEntry[0], null);
      Assert.Equal(ErrorCode.L6210, logic.GetLanErrorCode(modem.DeviceID));

      var entry = new CMIOB_RASEntry(Guid.NewGuid()) { EntryName = "DSL", dwType = RasEntryTypes.Broadband };
      entry.Visibility = Visibility.Detected;
      logic.StartDiagnosis(new[] { modem }, null, null, new[] { entry }, null);
      Assert.Equal(ErrorCode.L6220, logic.GetLanErrorCode(modem.DeviceID));
      int count;
      Assert.Equal("DSL", logic.GetExistingRASDSLConnection(out count));
      Assert.Equal(1, count);
    }

    [Fact]
    public void AFindingWithoutRemedyAndItsCategoryAndReset() {
      var online = Adapter(AdapterStateValues.L3IP_Up, false, "192.168.2.1");
      var logic = new AccessErrorDiagnosisLogic();
      logic.StartDiagnosis(new[] { online }, new[] { Connection(online, true) }, null, null, null);
      Assert.Equal(ErrorCode.L0000, logic.GetErrorCode(online.DeviceID));
      Assert.True(logic._IsNoSolutionAvailable);
      Assert.Equal("L9000", logic.GetErrorCodeCategory(ErrorCode.L9423));
      logic.ResetErrorCode(online.DeviceID);
      Assert.Equal(ErrorCode.L1000, logic.GetLanErrorCode(online.DeviceID));
    }
  }
}
