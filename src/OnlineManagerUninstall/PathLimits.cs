/*
 * Holds MaxPathLength, which is 260, the Windows MAX_PATH character limit.
 */
namespace OnlineManager.Uninstall
{
  /// <exclude /> 
  internal class PathLimits
  {
    internal const int MaxPathLength = 260;

    #pragma warning disable 1591

    public PathLimits ()
    {
    }
  }
}
