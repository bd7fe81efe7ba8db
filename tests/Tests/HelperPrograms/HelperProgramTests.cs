using System;
using System.IO;
using System.Threading;
using System.Xml;
using Xunit;

namespace Tests.HelperPrograms {
  /// <summary>The adapter admin helper (020) as 026 NMNetwAdaptAdminHelper starts it.</summary>
  public class NMNetwAdaptAdminTests {
    const string Guid = "/DeviceGuid:{4D36E972-E325-11CE-BFC1-08002BE10318}";
    const int InvalidCmdLine = 26;

    [Fact]
    public void EachSwitchSetOfTheCallerIsAcceptedAndRunsItsTask() {
      // the WMI/shell task itself fails on this machine, but not as an invalid command line
      Assert.NotEqual(InvalidCmdLine, NMNetwAdaptAdmin.Program.Main(new[] { "/EnableNwAdapter", Guid, "/Activate:True" }));
      Assert.NotEqual(InvalidCmdLine, NMNetwAdaptAdmin.Program.Main(new[] { "/EnableDHCP", Guid }));
      Assert.NotEqual(InvalidCmdLine, NMNetwAdaptAdmin.Program.Main(new[] { "/OpenTcpIpPropertiesDlg", Guid, "/WindowHandle:1234" }));
    }

    [Theory]
    [InlineData("")]
    [InlineData("/EnableNwAdapter|" + Guid)] // no /Activate:
    [InlineData("/EnableDHCP|" + Guid + "|/Activate:True")] // a value the task doesn't take
    [InlineData("/EnableDHCP|/DeviceGuid:x' OR 1=1 --")] // not a GUID
    [InlineData("/EnableDHCP|/EnableNwAdapter|" + Guid + "|/Activate:True")] // two tasks
    [InlineData("/OpenTcpIpPropertiesDlg|" + Guid + "|/WindowHandle:abc")]
    public void AnInvalidCommandLineGivesItsExitCode(string args) {
      Assert.Equal(InvalidCmdLine, NMNetwAdaptAdmin.Program.Main(args.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)));
    }
  }

  /// <summary>The uninstall helper (033) with its switches.</summary>
  public class OnlineManagerUninstallTests {
    const int Success = 0, Skipped = 2, Aborted = 500;

    [Theory]
    [InlineData("")]
    [InlineData("/uninstall")]
    [InlineData("/init|all")]
    [InlineData("/cleanup|some")]
    public void AnInvalidCommandLineIsAborted(string args) {
      Assert.Equal(Aborted, OnlineManager.Uninstall.Program.Main(args.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)));
    }

    /// <summary>Runs the built program in its own process, its data folder under <paramref name="dataHome"/>.</summary>
    static int RunUninstall(string dataHome, string args) {
      string exe = new Uri(typeof(OnlineManager.Uninstall.Program).Assembly.CodeBase).LocalPath; // not the shadow copy
      bool mono = Type.GetType("Mono.Runtime") != null;
      var start = new System.Diagnostics.ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + args) { UseShellExecute = false };
      start.EnvironmentVariables["XDG_DATA_HOME"] = dataHome;
      start.EnvironmentVariables["LOCALAPPDATA"] = dataHome;
      using (var process = System.Diagnostics.Process.Start(start)) {
        Assert.True(process.WaitForExit(60000));
        return process.ExitCode;
      }
    }

    [Fact]
    public void CleanupResetsTheSavedPageStackAndCleanupAllRemovesTheConfiguration() {
      string data = Path.Combine(Path.GetTempPath(), "om-uninstall-" + System.Guid.NewGuid().ToString("N"));
      // the program's data folder below the user's local application data
      string relative = Fendavel.MSystemHlp.Config.AppDataBaseFolder.Substring(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).Length).TrimStart(Path.DirectorySeparatorChar);
      string configFolder = Path.Combine(Path.Combine(data, relative), "config");
      try {
        Directory.CreateDirectory(configFolder);
        string file = Path.Combine(configFolder, "user.config");
        File.WriteAllText(file, "<Configuration><LastActivePageIDAppStack><PageID>PageSettings</PageID><PageID>PageWizard</PageID></LastActivePageIDAppStack><Other>kept</Other></Configuration>");

        Assert.Equal(Success, RunUninstall(data, "/cleanup"));
        var doc = new XmlDocument();
        doc.Load(file);
        var pages = doc.SelectNodes("/Configuration/LastActivePageIDAppStack/PageID");
        Assert.Equal(1, pages.Count);
        Assert.Equal("PageConnOverview", pages[0].InnerText);
        Assert.Equal("kept", doc.SelectSingleNode("/Configuration/Other").InnerText);

        Assert.Equal(Success, RunUninstall(data, "/CLEANUP all"));
        Assert.False(Directory.Exists(configFolder));
        Assert.Equal(Skipped, RunUninstall(data, "/cleanup"));
      }
      finally {
        if (Directory.Exists(data)) Directory.Delete(data, true);
      }
    }

    [Fact]
    public void ForceShutdownSignalsTheEventTheMainProgramWaitsOn() {
      bool createdNew;
      using (var wait = new EventWaitHandle(false, EventResetMode.AutoReset, @"Global\OnlineManagerShutdownMtx", out createdNew)) {
        Assert.Equal(Success, OnlineManager.Uninstall.Program.Main(new[] { "/forceshutdown" }));
        Assert.True(wait.WaitOne(0));
      }
    }
  }
}
