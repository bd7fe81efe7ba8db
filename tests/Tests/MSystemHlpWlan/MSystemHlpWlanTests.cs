using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.OS;
using Fendavel.MSystemHlp.SELROLIA.Firmware;
using Fendavel.MSystemHlp.WLAN;
using Tests.MSystemHlp;
using Xunit;

namespace Tests.MSystemHlpWlan {
  /// <summary>Key checks of the WLAN key entry (VMLWlanHelper, router WLAN pages).</summary>
  public class WlanKeyConverterValidatorTests {
    [Theory]
    [InlineData("1234567", WPAWPA2KeyValidationState.E_WPA_PSK_TooShort)]
    [InlineData("12345678", WPAWPA2KeyValidationState.E_WPA_PSK_AsciiOK)]
    [InlineData("pass phrase with 63 chars ............................. ......", WPAWPA2KeyValidationState.E_WPA_PSK_AsciiOK)]
    [InlineData("0123456789abcdef0123456789ABCDEF0123456789abcdef0123456789abcdef", WPAWPA2KeyValidationState.E_WPA_PSK_HexOK)]
    [InlineData("0123456789abcdef0123456789ABCDEF0123456789abcdef0123456789abcdeg", WPAWPA2KeyValidationState.LongKeyDoesNotContainsOnlyHexDigits)]
    [InlineData("0123456789abcdef0123456789ABCDEF0123456789abcdef0123456789abcdef0", WPAWPA2KeyValidationState.E_WPA_PSK_TooLong)]
    [InlineData("umlaut-\u00fc-key", WPAWPA2KeyValidationState.E_WPA_PSK_AsciiNonStandardChars)]
    public void WpaKeysAreJudgedByLengthAndCharacters(string key, WPAWPA2KeyValidationState expected) {
      Assert.Equal(expected, WlanKeyConverterValidator.IsWpaOrWpa2Key(key));
    }

    [Fact]
    public void WepKeysAreFiveOrThirteenCharactersOrTenOrTwentySixHexDigits() {
      Assert.True(WlanKeyConverterValidator.IsWepKey("abcde"));
      Assert.True(WlanKeyConverterValidator.IsWepKey("0123456789"));
      Assert.False(WlanKeyConverterValidator.IsWepKey("012345678g"));
      Assert.False(WlanKeyConverterValidator.IsWepKey("abcdef"));
      Assert.True(WlanKeyConverterValidator.IsWepKey128Bit("abcdefghijklm"));
      Assert.True(WlanKeyConverterValidator.IsWepKey128Bit("0123456789abcdef0123456789"));
      Assert.False(WlanKeyConverterValidator.IsWepKey128Bit("abcde"));
      Assert.False(WlanKeyConverterValidator.IsWepKeyAscii("0123456789"));
    }

    [Fact]
    public void WepKeysConvertBetweenTextAndHex() {
      Assert.Equal("616263642D", WlanKeyConverterValidator.AsciiToHex("abcd-"));
      Assert.Equal("abcd-", WlanKeyConverterValidator.HexToAscii("616263642d"));
      Assert.Equal(string.Empty, WlanKeyConverterValidator.HexToAscii("6162x3"));
      Assert.Equal(string.Empty, WlanKeyConverterValidator.HexToAscii("616"));
    }
  }

  /// <summary>The WLANProfile XML that WlanApiHelper.WlanSetProfile writes and WlanGetProfile reads.</summary>
  public class WlanProfileXmlTests {
    [Fact]
    public void AWpa2ProfileSurvivesTheRoundTrip() {
      var profile = new WLanProfile {
        Name = "Home", SSID = "Home WLAN", NonBroadcast = true, ConnectionMode = WLanProfileConnectionMode.Auto,
        Authentication = Dot11AuthAlgorithm.WPA2PSK, Encryption = Dot11CipherAlgorithm.CCMP, KeyMaterial = "secret key 1"
      };
      string xml = WlanProfileXMLConverter.ProfileToXML(profile);
      Assert.Contains("<keyType>passPhrase</keyType>", xml);
      WLanProfile read = null;
      Assert.True(WlanProfileXMLConverter.XMLToProfile(xml, ref read));
      Assert.Equal("Home", read.Name);
      Assert.Equal("Home WLAN", read.SSID);
      Assert.True(read.NonBroadcast);
      Assert.Equal(WLanProfileConnectionMode.Auto, read.ConnectionMode);
      Assert.Equal(Dot11AuthAlgorithm.WPA2PSK, read.Authentication);
      Assert.Equal(Dot11CipherAlgorithm.CCMP, read.Encryption);
      Assert.Equal("secret key 1", read.KeyMaterial);
    }

    [Fact]
    public void WepAndOpenProfilesGetTheirKeyElementsOrNone() {
      var wep = new WLanProfile { Name = "w", SSID = "w", Authentication = Dot11AuthAlgorithm.Open, Encryption = Dot11CipherAlgorithm.WEP, KeyMaterial = "abcde", KeyIndex = 2 };
      string xml = WlanProfileXMLConverter.ProfileToXML(wep);
      Assert.Contains("<keyType>networkKey</keyType>", xml);
      WLanProfile read = null;
      Assert.True(WlanProfileXMLConverter.XMLToProfile(xml, ref read));
      Assert.Equal(2, read.KeyIndex);
      Assert.Equal(Dot11CipherAlgorithm.WEP, read.Encryption);

      string open = WlanProfileXMLConverter.ProfileToXML(new WLanProfile { Name = "o", SSID = "o", Encryption = Dot11CipherAlgorithm.None });
      Assert.DoesNotContain("sharedKey", open);
      Assert.Contains("<authentication>open</authentication>", open);
      Assert.Contains("<connectionMode>manual</connectionMode>", open);
    }

    [Fact]
    public void XmlThatIsNoProfileLeavesTheProfileUnchanged() {
      var keep = new WLanProfile { Name = "keep" };
      Assert.False(WlanProfileXMLConverter.XMLToProfile("<WLANProfile><name>x</name>", ref keep));
      Assert.False(WlanProfileXMLConverter.XMLToProfile("<Other xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\"><name>x</name></Other>", ref keep));
      Assert.Equal("keep", keep.Name);
    }
  }

  /// <summary>The router WLAN profile file that the wizard exports and imports (WlanSet/GetObleNorProfile).</summary>
  public class RouterWlanProfileFileTests : IDisposable {
    readonly string _dir = Path.Combine(Path.GetTempPath(), "fms2-wlan-" + Guid.NewGuid().ToString("N"));
    public RouterWlanProfileFileTests() { Directory.CreateDirectory(_dir); }
    public void Dispose() { Directory.Delete(_dir, true); }

    [Fact]
    public void AnExportedWepProfileIsImportedWithItsKeyAsText() {
      var export = new WlanObleNorProfile { SSID = "Router", SSIDHide = true, Encryption = WLanObleNorEncryption.WEP, KeyIndex = 1, WepKeyMode = WlanObleNorWepKeyMode.Hexadecimal };
      export.WepKeyMaterial[1] = WlanKeyConverterValidator.AsciiToHex("abcdefghijklm");
      string file = Path.Combine(_dir, "router.bin");
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, WlanApiHelper.WlanSetObleNorProfile(file, export));

      WlanObleNorProfile import = null;
      Assert.Equal(SystemErrorCodes.ERROR_SUCCESS, WlanApiHelper.WlanGetObleNorProfile(file, ref import));
      Assert.Equal("Router", import.SSID);
      Assert.True(import.SSIDHide);
      Assert.Equal(WLanObleNorEncryption.Open_WEP, import.Encryption);
      Assert.Equal("abcdefghijklm", import.ActiveWepKeyAscii);
    }

    [Fact]
    public void AMissingOrForeignFileIsReportedAndGivesNoProfile() {
      WlanObleNorProfile import = null;
      Assert.Equal(SystemErrorCodes.ERROR_FILE_NOT_FOUND, WlanApiHelper.WlanGetObleNorProfile(Path.Combine(_dir, "none.bin"), ref import));
      string foreign = Path.Combine(_dir, "foreign.bin");
      File.WriteAllText(foreign, "not xml at all");
      Assert.Equal(SystemErrorCodes.ERROR_BAD_PROFILE, WlanApiHelper.WlanGetObleNorProfile(foreign, ref import));
      File.WriteAllText(foreign, "<RouterWlanProfile><SSID>x</SSID><Encryption>Quantum</Encryption></RouterWlanProfile>");
      Assert.Equal(SystemErrorCodes.ERROR_BAD_PROFILE, WlanApiHelper.WlanGetObleNorProfile(foreign, ref import));
      Assert.Null(import);
    }
  }

  /// <summary>The firmware Manager as CallWizFWUpdate and the firmware update wizard use it: update check, download, flash.</summary>
  public class FirmwareManagerTests : IDisposable {
    class Device : IFirmwareDescriptor {
      public string ProductClass { get; set; }
      public string ModelName { get; set; }
      public string FirmwareVersion { get; set; }
    }

    readonly string _dir = Path.Combine(Path.GetTempPath(), "fms2-fw-" + Guid.NewGuid().ToString("N"));
    readonly Manager _manager;

    public FirmwareManagerTests() {
      var locations = new Manager.Locations(_dir);
      Directory.CreateDirectory(Manager.Locations.GetUpdateDirectory(locations));
      _manager = new Manager(Manager.CreateDefaultFactory(), locations);
    }
    public void Dispose() { Directory.Delete(_dir, true); }

    void WriteInformation(string url) {
      File.WriteAllText(Path.Combine(_dir, "Firmware", Manager.InformationFileName),
        "<FirmwareInformation>" +
        "<Firmware ProductClass=\"PLC\" ModelName=\"LEA 500\" Version=\"2.10.1\" Url=\"" + url + "fw/lea.zip\" />" +
        "<Firmware ProductClass=\"PLC\" Version=\"1.5\" Url=\"" + url + "fw/plc.bin\" FileName=\"plc.bin\" />" +
        "<Firmware ProductClass=\"Repeater\" ModelName=\"W100\" Version=\"1.0\" Url=\"" + url + "missing\" FileName=\"w100.bin\" />" +
        "</FirmwareInformation>");
    }

    [Fact]
    public void ANewerFirmwareIsFoundByNumberAndKeepsItsInstance() {
      WriteInformation("http://127.0.0.1/");
      string version, url;
      Firmware first, second;
      Assert.True(_manager.hasFirmwareUpdate(new Device { ProductClass = "PLC", ModelName = "LEA 500", FirmwareVersion = "2.9.7" }, out version, out url, out first));
      Assert.Equal("2.10.1", version);
      Assert.True(_manager.hasFirmwareUpdate(new Device { ProductClass = "plc", ModelName = "lea 500", FirmwareVersion = "2.1" }, out version, out url, out second));
      Assert.Same(first, second);
      Assert.False(_manager.hasFirmwareUpdate(new Device { ProductClass = "PLC", ModelName = "LEA 500", FirmwareVersion = "2.10.1" }, out version, out url, out first));
      Assert.False(_manager.hasFirmwareUpdate(new Device { ProductClass = "PLC", ModelName = "LEA 500", FirmwareVersion = "V2.11.0" }, out version, out url, out first));
      // a model without its own entry takes the entry of its product class
      Assert.True(_manager.hasFirmwareUpdate(new Device { ProductClass = "PLC", ModelName = "Other", FirmwareVersion = "1.4.9" }, out version, out url, out first));
      Assert.Equal("1.5", first.Version);
    }

    [Fact]
    public void AnUnknownDeviceHasNoUpdateAndGetsNoHandler() {
      WriteInformation("http://127.0.0.1/");
      string version, url;
      Firmware fw;
      var unknown = new Device { ProductClass = "Router", ModelName = "X", FirmwareVersion = "1" };
      Assert.False(_manager.hasFirmwareUpdate(unknown, out version, out url, out fw));
      Assert.Null(fw);
      Assert.Throws<InvalidOperationException>(() => _manager.CreateUpdateHandler<LeaUpdateHandler>(unknown));
    }

    [Fact]
    public void APowerlineFirmwareIsDownloadedUnpackedFlashedAndCleanedUp() {
      var zip = new MemoryStream();
      using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
      using (var w = new StreamWriter(archive.CreateEntry("lea/image.nvm").Open()))
        w.Write("firmware image");
      using (var server = new LoopbackServer((req, body) => req.Url.AbsolutePath == "/fw/lea.zip"
          ? Tuple.Create(200, zip.ToArray()) : Tuple.Create(404, Encoding.UTF8.GetBytes("no")))) {
        WriteInformation(server.Prefix);
        var device = new Device { ProductClass = "PLC", ModelName = "LEA 500", FirmwareVersion = "1.0" };
        string version, url;
        Firmware fw;
        Assert.True(_manager.hasFirmwareUpdate(device, out version, out url, out fw));
        IUpdateHandler handler = _manager.CreateUpdateHandler<LeaUpdateHandler>(device);
        DownloadConfig config = _manager.GetDefaultDownloadConfigAndCreateDirectories(handler);
        var steps = new List<string>();
        IDownloadResult download = handler.DownloadFirmware(config, fw, p => steps.Add("pre " + p), p => steps.Add("dl " + p), p => steps.Add("post " + p));
        Assert.Equal(DownloadResultCode.SUCCESS, download.ResultCode);
        Assert.Equal("firmware image", File.ReadAllText(Path.Combine(download.FirmwarePath, "lea", "image.nvm")));
        Assert.Contains("post UNZIP_END", steps);

        // the service reports progress for the adapter that the start named
        var adapter = MACAddress.Parse("00:11:22:33:44:55");
        string started = null;
        LeaFlashConfig flash = null;
        flash = new LeaFlashConfig((mac, eth, path) => {
          started = path;
          flash.FireUpdateProgress(this, new LEASpeedportFWUpgradeEventArgs(HomeplugUpgradeProgress.Flashing, SystemErrorCodes.ERROR_SUCCESS, LEAUpgradeResult.Pending, MACAddress.Parse("66:11:22:33:44:55")));
          flash.FireUpdateProgress(this, new LEASpeedportFWUpgradeEventArgs(HomeplugUpgradeProgress.Finished, SystemErrorCodes.ERROR_SUCCESS, LEAUpgradeResult.Success, mac));
        }, adapter, MACAddress.Parse("00:11:22:33:44:56"));
        var flashSteps = new List<FlashProgress>();
        IFlashResult result = handler.FlashFirmware(flash, download, p => { }, p => flashSteps.Add(p), p => { });
        Assert.Equal(FlashResultCodes.SUCCESS, result.ResultCode);
        Assert.Equal(download.FirmwarePath, started);
        Assert.Equal(FlashProgress.END, flashSteps[flashSteps.Count - 1]);
        Assert.DoesNotContain(FlashProgress.IP_FLASH_PROGRESSING, flashSteps);

        _manager.CleanUp(handler);
        Assert.False(Directory.Exists(Path.GetDirectoryName(config.DownloadDirectory)));
      }
    }

    [Fact]
    public void AFailedDownloadOrFlashEndsWithTheCodeOfItsStep() {
      using (var server = new LoopbackServer((req, body) => Tuple.Create(404, Encoding.UTF8.GetBytes("no")))) {
        WriteInformation(server.Prefix);
        var device = new Device { ProductClass = "Repeater", ModelName = "W100", FirmwareVersion = "0.9" };
        string version, url;
        Firmware fw;
        Assert.True(_manager.hasFirmwareUpdate(device, out version, out url, out fw));
        IUpdateHandler handler = _manager.CreateUpdateHandler<HUAWEIRepeaterUpdateHandler>(device);
        IDownloadResult download = handler.DownloadFirmware(_manager.GetDefaultDownloadConfigAndCreateDirectories(handler), fw, null, null, null);
        Assert.Equal(DownloadResultCode.BEGIN, download.ResultCode);

        var repeater = new RepeaterFlashConfig((ip, serial, file) => { }, "127.0.0.1", "S1", (ip, serial) => { });
        Assert.Equal(FlashResultCodes.UploadStationNotInitialized, handler.FlashFirmware(repeater, download, null, null, null).ResultCode);
        Assert.Throws<ArgumentException>(() => handler.FlashFirmware(new LeaFlashConfig((a, b, c) => { }, null, null), download, null, null, null));
      }
    }

    [Fact]
    public void ARepeaterFlashReportsTheUploadAndTheSearchAfterTheRestart() {
      string file = Path.Combine(_dir, "w100.bin");
      File.WriteAllText(file, "image");
      var handler = new HUAWEIRepeaterUpdateHandler(new Device { ProductClass = "Repeater" });
      var download = new Download(file);
      RepeaterFlashConfig config = null;
      var calls = new List<string>();
      config = new RepeaterFlashConfig((ip, serial, f) => { calls.Add("upload " + ip + " " + f); config.FireUpdateProgress(RepeaterUpgradeResult.Success); },
        "192.0.2.7", "S1", (ip, serial) => { calls.Add("check " + serial); config.FireCheckFinishProgress(RepeaterUpgradeResult.RepeaterNotDetectedBySerial); });
      Assert.Equal(FlashResultCodes.AdapterNotDetectedBySerial, handler.FlashFirmware(config, download, null, null, null).ResultCode);
      Assert.Equal(new[] { "upload 192.0.2.7 " + file, "check S1" }, calls);
    }

    class Download : IDownloadResult {
      public Download(string path) { FirmwarePath = path; }
      public DownloadResultCode ResultCode { get { return DownloadResultCode.SUCCESS; } }
      public string FirmwarePath { get; private set; }
    }
  }

  /// <summary>The routing of the WLAN notifications into the WLAN dial engine (IWLanNotifY of WLanDialEngine).</summary>
  public class WLanNotificationDecoderTests {
    class Recorder : IWLanNotifY {
      public readonly List<string> Calls = new List<string>();
      public void SignalACM_AutoconfEnabled(Guid InterfaceGuid) { Calls.Add("SignalACM_AutoconfEnabled"); }
      public void SignalACM_AutoconfDisabled(Guid InterfaceGuid) { Calls.Add("SignalACM_AutoconfDisabled"); }
      public void SignalACM_BackgroundScanEnabled(Guid InterfaceGuid) { Calls.Add("SignalACM_BackgroundScanEnabled"); }
      public void SignalACM_BackgroundScanDisabled(Guid InterfaceGuid) { Calls.Add("SignalACM_BackgroundScanDisabled"); }
      public void SignalACM_BssTypeChange(Guid InterfaceGuid, WlanAcmBssTypeNotificationData notify) { Calls.Add("SignalACM_BssTypeChange"); }
      public void SignalACM_PowerSettingChange(Guid InterfaceGuid, WlanAcmPowerSettingNotificationData notify) { Calls.Add("SignalACM_PowerSettingChange"); }
      public void SignalACM_ScanComplete(Guid InterfaceGuid) { Calls.Add("SignalACM_ScanComplete"); }
      public void SignalACM_ScanFail(Guid InterfaceGuid, WlanAcmScanFailNotificationData notify) { Calls.Add("SignalACM_ScanFail"); }
      public void SignalACM_ConnectionStart(Guid InterfaceGuid, WlanConnectionNotificationData notify) { Calls.Add("SignalACM_ConnectionStart" + " " + (uint)notify.wlanReasonCode); }
      public void SignalACM_ConnectionComplete(Guid InterfaceGuid, WlanConnectionNotificationData? notify) { Calls.Add("SignalACM_ConnectionComplete" + " " + (uint)notify.Value.wlanReasonCode); }
      public void SignalACM_ConnectionAttemptFail(Guid InterfaceGuid, WlanConnectionNotificationData notify) { Calls.Add("SignalACM_ConnectionAttemptFail" + " " + (uint)notify.wlanReasonCode); }
      public void SignalACM_FilterListChange(Guid InterfaceGuid) { Calls.Add("SignalACM_FilterListChange"); }
      public void SignalACM_InterfaceArrival(Guid InterfaceGuid) { Calls.Add("SignalACM_InterfaceArrival"); }
      public void SignalACM_InterfaceRemoval(Guid InterfaceGuid) { Calls.Add("SignalACM_InterfaceRemoval"); }
      public void SignalACM_ProfileChange(Guid InterfaceGuid) { Calls.Add("SignalACM_ProfileChange"); }
      public void SignalACM_ProfileNameChange(Guid InterfaceGuid, WlanAcmProfileNameNotificationData notify) { Calls.Add("SignalACM_ProfileNameChange"); }
      public void SignalACM_ProfilesExhausted(Guid InterfaceGuid) { Calls.Add("SignalACM_ProfilesExhausted"); }
      public void SignalACM_NetworkNotAvailable(Guid InterfaceGuid) { Calls.Add("SignalACM_NetworkNotAvailable"); }
      public void SignalACM_NetworkAvailable(Guid InterfaceGuid) { Calls.Add("SignalACM_NetworkAvailable"); }
      public void SignalACM_Disconnecting(Guid InterfaceGuid, WlanConnectionNotificationData notify) { Calls.Add("SignalACM_Disconnecting" + " " + (uint)notify.wlanReasonCode); }
      public void SignalACM_Disconnected(Guid InterfaceGuid, WlanConnectionNotificationData? notify) { Calls.Add("SignalACM_Disconnected" + " " + (uint)notify.Value.wlanReasonCode); }
      public void SignalACM_AdhocNetworkStateChange(Guid InterfaceGuid, WlanAcmAdhocNetworkStateNotificationData notify) { Calls.Add("SignalACM_AdhocNetworkStateChange"); }
      public void SignalACM_ProfileUnblocked(Guid InterfaceGuid) { Calls.Add("SignalACM_ProfileUnblocked"); }
      public void SignalACM_ScreenPowerChange(Guid InterfaceGuid, WlanAcmScreenPowerNotificationData notify) { Calls.Add("SignalACM_ScreenPowerChange"); }
      public void SignalACM_ProfileBlocked(Guid InterfaceGuid) { Calls.Add("SignalACM_ProfileBlocked"); }
      public void SignalACM_ScanListRefresh(Guid InterfaceGuid) { Calls.Add("SignalACM_ScanListRefresh"); }
      public void SignalMSM_Start(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Start" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Associating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Associating" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Associated(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Associated" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Authenticating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Authenticating" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Connected(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Connected" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Roaming_start(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Roaming_start" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Roaming_end(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Roaming_end" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_RadioStateChange(Guid interfaceGuid, WlanPhyRadioState notifyData) { Calls.Add("SignalMSM_RadioStateChange"); }
      public void SignalMSM_SignalQualityChange(Guid interfaceGuid, WlanMsmSignalQualityNotificationData notifyData) { Calls.Add("SignalMSM_SignalQualityChange"); }
      public void SignalMSM_Disassociating(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Disassociating" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_Disconnected(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_Disconnected" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_PeerJoin(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_PeerJoin" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_PeerLeave(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_PeerLeave" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_AdapterRemoval(Guid interfaceGuid, WlanMsmNotificationData notifyData) { Calls.Add("SignalMSM_AdapterRemoval" + " " + (notifyData == null ? "null" : notifyData.strProfileName)); }
      public void SignalMSM_AdapterOperationModeChange(Guid interfaceGuid, WlanMsmAdapterOperationModeNotificationData notifyData) { Calls.Add("SignalMSM_AdapterOperationModeChange"); }
    }

    [Fact]
    public void EachNotificationReachesTheMethodOfItsSourceAndCodeWithItsData() {
      var r = new Recorder();
      var adapter = Guid.NewGuid();
      var failed = new WlanConnectionNotificationData { wlanReasonCode = WlanReasonCode.KEY_MISMATCH };
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(8, 10, adapter, new WlanConnectionNotificationData()), r);
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(8, 11, adapter, failed), r);
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(8, 13, adapter, null), r);
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(0x10, 4, adapter, new WlanMsmNotificationData { strProfileName = "Home" }), r);
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(0x10, 10, adapter, new WlanMsmNotificationData { strProfileName = "Home" }), r);
      // other sources (e.g. security, 0x20) and unknown codes go nowhere
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(0x20, 4, adapter, null), r);
      WLanNotificationDecoder.DecodeEventArgs(new WlanConnectionNotificationVistaExEventArgs(8, 99, adapter, null), r);
      Assert.Equal(new[] {
        "SignalACM_ConnectionComplete 0", "SignalACM_ConnectionAttemptFail " + (uint)WlanReasonCode.KEY_MISMATCH,
        "SignalACM_InterfaceArrival", "SignalMSM_Connected Home", "SignalMSM_Disconnected Home" }, r.Calls);
    }
  }
}
