using NMAppAdmin;

namespace OnlineManager.Uninstall
{
  /// <summary>
  /// Start of the uninstall helper: one task from the command line, its UninstallStatus as the exit code.
  /// </summary>
  public static class Program
  {
    public static int Main (string[] args)
    {
      OMAppAdminTasks task = CommandSwitches.Parse (args);
      if (task == OMAppAdminTasks.InvalidCmdLine)
      {
        UninstallSettings.Log ("invalid command line: {0}", string.Join (" ", args ?? new string[0]));
        return (int)UninstallStatus.Aborted;
      }
      return (int)UninstallSettings.Run (task);
    }
  }
}
