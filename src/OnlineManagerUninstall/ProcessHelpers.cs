#pragma warning disable 1591


namespace OnlineManager.Uninstall
{
  /// <summary>
  /// Holds only the constructor shown here.
  /// </summary>
  internal class ProcessHelpers
  {
    public ProcessHelpers ()
    {
    }
  }
}
