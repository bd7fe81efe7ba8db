/*
 * Categories of download failure, one per exception kind plus a general fallback.
 */
namespace WizFWUpdateNS.Shared.MView
{
  public enum DownloadExceptions
  {
    PathTooLong,
    DirectoryNotFound,
    IO,
    UnauthorizedAccess,
    ArgumentNull,
    Argument,
    NotSupported,
    GenerellException,
  }
}
