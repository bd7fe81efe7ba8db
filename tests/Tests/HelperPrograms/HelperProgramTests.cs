using System;
using System.IO;
using System.Threading;
using System.Xml;
using BELVOLIA.Shared.Settings;
using BELVOLIA.Shared.View.Helper;
using Tests.App;
using Xunit;

namespace Tests.HelperPrograms {
  /// <summary>The adapter admin helper as NMNetwAdaptAdminHelper starts it.</summary>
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

  /// <summary>The uninstall helper with its switches.</summary>
  public class OnlineManagerUninstallTests {
    const int Success = 0, Aborted = 500;

    [Theory]
    [InlineData("")]
    [InlineData("/uninstall")]
    [InlineData("/init|all")]
    [InlineData("/cleanup|some")]
    public void AnInvalidCommandLineIsAborted(string args) {
      Assert.Equal(Aborted, OnlineManager.Uninstall.Program.Main(args.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)));
    }

    /// <summary>Runs the built program in its own process.</summary>
    static int RunUninstall(string args) {
      string exe = new Uri(typeof(OnlineManager.Uninstall.Program).Assembly.CodeBase).LocalPath; // not the shadow copy
      bool mono = Type.GetType("Mono.Runtime") != null;
      var start = new System.Diagnostics.ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + args) { UseShellExecute = false };
      using (var process = System.Diagnostics.Process.Start(start)) {
        Assert.True(process.WaitForExit(60000));
        return process.ExitCode;
      }
    }

    static void SaveSettings() {
      ConfigUser.NumberOfOnlineManagerStarts = 7;
      ConfigUser.LastActivePageIDAppStack = new[] { PageIDApp.PageOM2b_main, PageIDApp.PageOM2b_Security };
    }

    static void ReadSettings() {
      PageIDApp[] stack = ConfigUser.LastActivePageIDAppStack;
      AppDomain.CurrentDomain.SetData("read", ConfigUser.NumberOfOnlineManagerStarts + " " + (stack == null ? "-" : string.Join(",", stack)));
    }

    [Fact]
    public void CleanupResetsTheSavedPageStackAndCleanupAllRemovesTheConfiguration() {
      // the user's configuration as the program's storage writes it, in the data folder the helper reads
      string file = Path.Combine(Fendavel.MSystemHlp.Config.AppDataBaseFolder, "user_" + System.Environment.UserName.ToLower().Replace('.', '_') + ".config");
      File.Delete(file);
      try {
        StorageTests.InProgram(SaveSettings);
        Assert.Equal("7 PageOM2b_main,PageOM2b_Security", StorageTests.InProgram(ReadSettings));

        Assert.Equal(Success, RunUninstall("/cleanup"));
        var doc = new XmlDocument();
        doc.Load(file);
        Assert.Equal("PageConnOverview", doc.SelectSingleNode("/LastUsedPages/LastActivePageIDAppStack").InnerXml.Replace("<String>", "").Replace("</String>", ""));
        // a page this version doesn't know: the program starts on its first page; the other settings stay
        Assert.Equal("7 -", StorageTests.InProgram(ReadSettings));

        Assert.Equal(Success, RunUninstall("/CLEANUP all"));
        Assert.False(File.Exists(file));
        Assert.Equal("0 ", StorageTests.InProgram(ReadSettings)); // defaults, no page stack
      }
      finally {
        File.Delete(file);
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
