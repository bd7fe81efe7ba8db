/*
 * Lists uninstall outcomes as integers: 0 to 2 for success, warning and skipped, values in the
 * 200s and 300s for failures of particular steps, and 500 for Aborted.
 */
namespace OnlineManager.Uninstall
{
  internal enum UninstallStatus
  {
    Success = 0,
    Warning = 1,
    Skipped = 2,
    StopServicesFailed = 200,
    RemoveDriverFailed = 201,
    DeleteFilesFailed = 202,
    UnregisterFailed = 203,
    CleanupFailed = 204,
    RebootRequired = 205,
    RegistryFailed = 300,
    ShortcutFailed = 301,
    FileLockFailed = 302,
    ProcessKillFailed = 303,
    DriverUnloadFailed = 304,
    ConfigFailed = 305,
    TimeoutFailed = 306,
    PermissionDenied = 307,
    ActiveUsersFailed = 308,
    UnknownFailure = 309,
    Aborted = 500
  }
}
