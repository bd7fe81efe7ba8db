using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Fendavel.MInfraIS2.Info;
using Fendavel.MSystemHlp.Container;
using Fendavel.MSystemHlp.Ras;
using ObmeRia;
using ObmeRia.Model;
using ObmeRia.MView;
using ObmeRia.MView.Helper;
using ObmeRia.View.Controls;
using Xunit;

namespace Tests.ObmeRia {
  /// <summary>The WPF-free logic of the framework that runs under Mono.</summary>
  public class ObmeRiaTests {
    [Fact]
    public void ASubnetHoldsItsHostsAndNoOthers() {
      // as VMDNetworkDevice asks whether a device is in the subnet of the active adapter
      HelperIPSubnet net = new HelperIPSubnet(IPAddress.Parse("10.0.1.5"), IPAddress.Parse("255.255.252.0"));
      Assert.Equal(IPAddress.Parse("10.0.0.0"), net.Network);
      Assert.Equal(IPAddress.Parse("10.0.0.1"), net.HostMin);
      Assert.Equal(IPAddress.Parse("10.0.3.254"), net.HostMax);
      Assert.True(net.IsIPInCurrentRange(IPAddress.Parse("10.0.3.200")));
      Assert.False(net.IsIPInCurrentRange(IPAddress.Parse("10.0.4.1")));
      Assert.False(net.IsIPInCurrentRange(IPAddress.Parse("10.0.3.255")));
    }

    [Fact]
    public void TheErrorHistoryKeepsTheNewestEntriesInItsFile() {
      // as the error assistant logs each diagnosis and the diagnosis page reads it
      string dir = Path.Combine(Path.GetTempPath(), "obmeria-" + Guid.NewGuid().ToString("N"));
      string file = Path.Combine(dir, "errors.bin");
      try {
        PersistentErrorList<int> log = new PersistentErrorList<int>(2, file, dir);
        log.Add(new ErrorInformation<int>(DateTime.Now, 1, "first"));
        log.Add(new ErrorInformation<int>(DateTime.Now, 2, "second"));
        log.Add(new ErrorInformation<int>(DateTime.Now, 3, "third"));

        PersistentErrorList<int> reread = new PersistentErrorList<int>(2, file);
        Assert.Equal(new[] { 3, 2 }, reread.List.Select(e => e.errorCode).ToArray());
        Assert.Equal("third", reread.List.First.Value.errorMessage);
      }
      finally {
        Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void AnUnreadableErrorHistoryStartsEmpty() {
      string file = Path.GetTempFileName();
      try {
        File.WriteAllText(file, "no list");
        Assert.Empty(new PersistentErrorList<int>(5, file).List);
      }
      finally {
        File.Delete(file);
      }
    }

    [Fact]
    public void TheRefreshTimerFiresOnlyWhileARefreshIsNeeded() {
      // as the loading page moves its progress bar
      using (RefreshTimer timer = new RefreshTimer(20)) {
        int count = 0;
        AutoResetEvent fired = new AutoResetEvent(false);
        timer.Refresh += (s, e) => { Interlocked.Increment(ref count); fired.Set(); };
        timer.StartRefreshTimer();
        Thread.Sleep(100);
        Assert.Equal(0, count);

        timer.RefreshNeeded = true;
        Assert.True(fired.WaitOne(10000));
        Assert.False(timer.RefreshNeeded);
        Thread.Sleep(100);
        Assert.Equal(1, count);

        timer.StopRefreshTimer();
        timer.RefreshNeeded = true;
        Thread.Sleep(100);
        Assert.Equal(1, count);
      }
    }
    [Fact]
    public void TheProvidersAccessDataAreBuiltAndReadBack() {
      // as the connection wizard saves a DSL entry and reads it again
      UsernamePwInputDatabinding input = new UsernamePwInputDatabinding();
      input.Kennung.Value = "000333444555";
      input.MelroBexNr.Value = "999444888333";
      input.Suffix.Value = "0001";
      input.Kennwort.Value = "secret";
      RasCredentials creds = null;
      Assert.Equal(DialerHelper.BuildRasCredReturn.ok, DialerHelper.BuildRasCredentials(input, ref creds));
      Assert.Equal("000333444555#999444888333#0001@oblenor.de", creds.szUserName);
      Assert.Equal("secret", creds.szPassword);

      UsernamePwInputDatabinding read = new UsernamePwInputDatabinding();
      DialerHelper.AnalyzeRasCredentials(true, creds, ref read);
      Assert.True(read.IsBrirenixStyle.Value);
      Assert.Equal(new[] { "000333444555", "999444888333", "0001" }, new[] { read.Kennung.Value, read.MelroBexNr.Value, read.Suffix.Value });
      Assert.True(read.PasswordExists.Value);

      // an unchanged stored password is kept: it is not written again
      Assert.Equal(DialerHelper.BuildRasCredReturn.ok, DialerHelper.BuildRasCredentials(read, ref creds));
      Assert.Null(creds.szPassword);
    }

    [Theory]
    [InlineData("00033344455", "1", "1", "pw", DialerHelper.BuildRasCredReturn.anschlusskFalsch)]
    [InlineData("000333444555", "1234567890123", "1", "pw", DialerHelper.BuildRasCredReturn.zugangsnummerFalsch)]
    [InlineData("000333444555", "12", "12a", "pw", DialerHelper.BuildRasCredReturn.mitbenutzernummerFalsch)]
    [InlineData("000333444555", "12", "1", "", DialerHelper.BuildRasCredReturn.passwordMissing)]
    public void WrongProviderAccessDataAreRefused(string line, string access, string coUser, string password, DialerHelper.BuildRasCredReturn expected) {
      UsernamePwInputDatabinding input = new UsernamePwInputDatabinding();
      input.Kennung.Value = line;
      input.MelroBexNr.Value = access;
      input.Suffix.Value = coUser;
      input.Kennwort.Value = password;
      RasCredentials creds = null;
      Assert.Equal(expected, DialerHelper.BuildRasCredentials(input, ref creds));
      Assert.Null(creds);
    }

    [Fact]
    public void OtherAccessDataNeedUserNameAndPassword() {
      UsernamePwInputDatabinding read = new UsernamePwInputDatabinding();
      DialerHelper.AnalyzeRasCredentials(true, new RasCredentials { szUserName = "user@isp.example", szPassword = "" }, ref read);
      Assert.False(read.IsBrirenixStyle.Value);
      Assert.Equal("user@isp.example", read.UserName.Value);

      RasCredentials creds = null;
      Assert.Equal(DialerHelper.BuildRasCredReturn.passwordMissing, DialerHelper.BuildRasCredentials(read, ref creds));
      read.UserName.Value = " ";
      Assert.Equal(DialerHelper.BuildRasCredReturn.usernameMissing, DialerHelper.BuildRasCredentials(read, ref creds));
    }
    static MobileVolumeData Volume(PassStage stage) {
      return new MobileVolumeData {
        PassName = "Day Flat", PassStage = stage, HasOffers = true, RemainingTimeStr = "2 h", RemainingSeconds = 7200,
        UsedPercentage = 100, ValidityPeriod = ValidityPeriod.EndOfDay, UsedAt = new DateTime(2026, 3, 5, 10, 0, 0, DateTimeKind.Local),
        SessionState = SessionState.Normal, Subscriptions = new[] { "a", "b" }
      };
    }

    [Fact]
    public void TheMobileVolumeShowsItsStateFromTheServiceData() {
      // as the mobile volume card shows the data the service reports
      VMDMobileVolumeData reduced = new VMDMobileVolumeData(Volume(PassStage.ReducedSpeed));
      Assert.True(reduced.IsReducedSpeed());
      Assert.Equal(VMMobileVolumeState.StepDown, reduced.FindApolloState());
      Assert.Equal(new DateTime(2026, 3, 6), reduced.GetExpDate());

      Assert.Equal(VMMobileVolumeState.Normal, new VMDMobileVolumeData(Volume(PassStage.FullSpeed)).FindApolloState());
    }

    [Fact]
    public void AMobileVolumeChangeReachesTheView() {
      VMDMobileVolumeData shown = new VMDMobileVolumeData(Volume(PassStage.FullSpeed));
      Assert.True(shown.VMDViewRelevantEquals(shown.Clone()));

      MobileVolumeData changed = Volume(PassStage.FullSpeed);
      changed.Subscriptions = new[] { "a", "c" };
      Assert.False(shown.VMDViewRelevantEquals(new VMDMobileVolumeData(changed)));
      Assert.False(shown.VMDViewRelevantEquals(new VMDMobileVolumeData(Volume(PassStage.ReducedSpeed))));
    }

    [Fact]
    public void AScannedAccessPointWithoutProfileIsListedAsSuch() {
      // as the WLAN lists (WlanConnectionsHelper, the connection wizard's access point list) show a scan: the scanner sends no profile name
      CMIOB_WLanBssid scanned = new CMIOB_WLanBssid(new MACAddress(new byte[] { 2, 0, 0, 0, 0x0A, 1 }), "dev") { Ssid = "Cafe", ProfileName = null };
      VMDConnection conn = new VMDConnection();
      conn.FillFromCMIOB_WLanBssid(scanned);
      Assert.Equal("Cafe", conn.Name);
      Assert.False(conn.WLanProfileExists);

      VMDWLanBssid ap = new VMDWLanBssid();
      ap.FillFromCMIOB_WLanBssid(scanned);
      Assert.Equal("Cafe", ap.ProfileName);
      Assert.False(ap.ProfileExists);
    }

    [Fact]
    public void AMobileVolumeWithoutInitialVolumeHasNoPercentage() {
      MobileVolumeData data = Volume(PassStage.FullSpeed);
      data.UsedPercentage = -1;
      data.InitialVolume = 0;
      data.UsedVolume = 1024;
      Assert.Equal(-1, new VMDMobileVolumeData(data).GetUsedPercentage());
    }

    [Fact]
    public void ANewCutOffChargeReachesTheView() {
      // as the main state (VMLOM2bMainManagement) publishes a clone only when it differs from the shown state
      VMDMain_Managing shown = new VMDMain_Managing { IsCutOff = true, CutOff_LastPassName = "Day Flat", CutOff_TotalChargeStr = "4,95 EUR" };
      VMDMain_Managing next = shown.Clone();
      Assert.Equal("4,95 EUR", next.CutOff_TotalChargeStr);
      Assert.True(next.VMDViewRelevantEquals(shown));

      next.CutOff_TotalChargeStr = "9,90 EUR";
      Assert.False(next.VMDViewRelevantEquals(shown));
    }
  }
}
