namespace OnlineManager.Uninstall
{
  /// <summary>
  /// Static-only helper; the public constructor is never needed to call its members.
  /// </summary>
  internal class StreamHelper
  {
    public StreamHelper ()
    {
    }
  }
}
