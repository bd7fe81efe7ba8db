/*
 * Turns command-line arguments into an OMAppAdminTasks value. The first argument picks the task
 * without regard to case, and an optional second argument "all" picks the All form of unregister
 * or cleanup. Any other shape of input yields InvalidCmdLine, whose value is 0.
 */
namespace OnlineManager.Uninstall
{
  /// <exclude /> 
  internal static class CommandSwitches
  {
    private const string InitSwitch = "/init";
    private const string RegisterSwitch = "/register";
    private const string UnregisterSwitch = "/unregister";
    private const string CleanupSwitch = "/cleanup";
    private const string ForceShutdownSwitch = "/forceshutdown";
    private const string AllArgument = "all";

    /// <summary>
    /// One switch, optionally followed by "all" where the task has an "All" form; anything else is an
    /// invalid command line.
    /// </summary>
    internal static NMAppAdmin.OMAppAdminTasks Parse (string[] args)
    {
      // A null, empty or over-long array is rejected before any element is read, so args[0] exists
      // in the switch below.
      if (args == null || args.Length == 0 || args.Length > 2)
        return NMAppAdmin.OMAppAdminTasks.InvalidCmdLine;
      bool all = args.Length == 2;
      // The match is ordinal and ignores case, so ALL and All pass while alls does not.
      if (all && !string.Equals (args[1], AllArgument, System.StringComparison.OrdinalIgnoreCase))
        return NMAppAdmin.OMAppAdminTasks.InvalidCmdLine;
      // Invariant lower-casing lets /CLEANUP match /cleanup, but a null first element throws here
      // instead of giving InvalidCmdLine.
      switch (args[0].ToLowerInvariant ())
      {
        case InitSwitch:
          return all ? NMAppAdmin.OMAppAdminTasks.InvalidCmdLine : NMAppAdmin.OMAppAdminTasks.Init;
        case RegisterSwitch:
          return all ? NMAppAdmin.OMAppAdminTasks.InvalidCmdLine : NMAppAdmin.OMAppAdminTasks.Register;
        case UnregisterSwitch:
          // "/unregister all" gives UnregisterAll, and "/unregister" alone gives Unregister.
          return all ? NMAppAdmin.OMAppAdminTasks.UnregisterAll : NMAppAdmin.OMAppAdminTasks.Unregister;
        case CleanupSwitch:
          return all ? NMAppAdmin.OMAppAdminTasks.CleanupAll : NMAppAdmin.OMAppAdminTasks.Cleanup;
        case ForceShutdownSwitch:
          return all ? NMAppAdmin.OMAppAdminTasks.InvalidCmdLine : NMAppAdmin.OMAppAdminTasks.ForceShutdown;
        default:
          return NMAppAdmin.OMAppAdminTasks.InvalidCmdLine;
      }
    }
  }
}

namespace NMAppAdmin
{
  /// <summary>
  /// Backed by uint: Parse returns 1 to 7 for a valid task and 0 for a rejected command line.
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
