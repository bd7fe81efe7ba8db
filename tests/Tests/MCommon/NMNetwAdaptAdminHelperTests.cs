using System;
using System.IO;
using MCommon.NMNetwAdaptAdminHelper;
using Xunit;

namespace Tests.MCommon {
  /// <summary>Tests that change process-wide state (PATH, static settings) run alone, after the others.</summary>
  [CollectionDefinition("ProcessWide", DisableParallelization = true)]
  public class ProcessWideCollection { }

  /// <summary>
  /// The caller side of the adapter admin helper: NMNetwAdaptAdminHelper starts the helper program by its name with one
  /// quoted switch per argument and reads its exit code as NMNetwAdaptAdmin_ReturnValues. A script under the
  /// helper's name, found on PATH, records the arguments it is given and exits with a chosen code.
  /// </summary>
  [Collection("ProcessWide")] // it puts the helper on the process-wide PATH
  public class NMNetwAdaptAdminHelperTests {
    static string[] RunWithHelper(int exitCode, Func<NMNetwAdaptAdmin_ReturnValues> call, out NMNetwAdaptAdmin_ReturnValues ret) {
      string dir = Path.Combine(Path.GetTempPath(), "nmadmin_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(dir);
      string args = Path.Combine(dir, "args.txt");
      string exe = Path.Combine(dir, "OnlineManager_Adapter_Verwaltung");
      File.WriteAllText(exe, "#!/bin/sh\nfor a in \"$@\"; do echo \"$a\" >> '" + args + "'; done\nexit " + exitCode + "\n");
      System.Diagnostics.Process.Start("chmod", "+x '" + exe + "'").WaitForExit();
      string path = Environment.GetEnvironmentVariable("PATH");
      Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
      try {
        ret = call();
      } finally {
        Environment.SetEnvironmentVariable("PATH", path);
      }
      string[] lines = File.Exists(args) ? File.ReadAllLines(args) : new string[0];
      Directory.Delete(dir, true);
      return lines;
    }

    [Fact]
    public void EnableNWAdapter_PassesSanitizedSwitches_AndMapsExitCode() {
      NMNetwAdaptAdmin_ReturnValues ret;
      string[] args = RunWithHelper(30, () => NMNetwAdaptAdminHelper.EnableNWAdapter(true, "{1234-\"AB\"}\\\\"), out ret);
      Assert.Equal(new[] { "/EnableNwAdapter", "/DeviceGuid:{1234-AB}", "/Activate:True" }, args);
      Assert.Equal(NMNetwAdaptAdmin_ReturnValues.ERROR_OPEN_FILES, ret);
    }

    [Fact]
    public void EnableDHCP_AndTcpIpDialog_BuildTheirOwnSwitches() {
      NMNetwAdaptAdmin_ReturnValues ret;
      string[] args = RunWithHelper(0, () => NMNetwAdaptAdminHelper.EnableNWAdapterDHCP(false, "{G}"), out ret);
      Assert.Equal(new[] { "/EnableDHCP", "/DeviceGuid:{G}" }, args);
      Assert.Equal(NMNetwAdaptAdmin_ReturnValues.Success, ret);

      args = RunWithHelper(26, () => NMNetwAdaptAdminHelper.OpenTCPIPPropertiesDialog("{G}", "4242"), out ret);
      Assert.Equal(new[] { "/OpenTcpIpPropertiesDlg", "/DeviceGuid:{G}", "/WindowHandle:4242" }, args);
      Assert.Equal(NMNetwAdaptAdmin_ReturnValues.InvalidCmdLine, ret);
    }

    [Fact]
    public void MissingHelper_GivesExeNotFound() {
      Assert.Equal(NMNetwAdaptAdmin_ReturnValues.ExeNotFound, NMNetwAdaptAdminHelper.EnableNWAdapter(false, "{G}"));
    }

    [Fact]
    public void HelperThatCannotStart_GivesUnknownFailure() {
      // the helper's name is found but cannot be run: the start fails with access denied
      string dir = Path.Combine(Path.GetTempPath(), "nmadmin_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(dir, "OnlineManager_Adapter_Verwaltung"));
      string path = Environment.GetEnvironmentVariable("PATH");
      Environment.SetEnvironmentVariable("PATH", dir + Path.PathSeparator + path);
      try {
        Assert.Equal(NMNetwAdaptAdmin_ReturnValues.Unknown_Failure, NMNetwAdaptAdminHelper.EnableNWAdapterDHCP(false, "{G}"));
      } finally {
        Environment.SetEnvironmentVariable("PATH", path);
        Directory.Delete(dir, true);
      }
    }
  }
}
