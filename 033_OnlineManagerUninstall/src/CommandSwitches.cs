namespace OnlineManager.Uninstall
{
  /// <exclude /> 
  internal static class CommandSwitches
  {
    /// <summary>
    /// Switches are matched as literal strings, including the leading slash.
    /// </summary>
    private const string InitSwitch = "/init";
    private const string RegisterSwitch = "/register";
    private const string UnregisterSwitch = "/unregister";
    private const string CleanupSwitch = "/cleanup";
    private const string ForceShutdownSwitch = "/forceshutdown";
    /// <summary>
    /// Goes after /unregister or /cleanup to choose the "All" task values.
    /// </summary>
    private const string AllArgument = "all";
  }
}

namespace NMAppAdmin
{
  /// <summary>
  /// Zero is the fallback for a command line that matches no switch.
  /// </summary>
  public enum OMAppAdminTasks : uint
  {

    InvalidCmdLine = 0u,

    Init = 1u,

    Register = 2u,

    Unregister = 3u,

    UnregisterAll = 4u,

    Cleanup = 5u,

    CleanupAll = 6u,

    ForceShutdown = 7u
  }
}
