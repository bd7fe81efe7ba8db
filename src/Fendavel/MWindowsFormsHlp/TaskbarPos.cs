namespace MWindowsFormsHlp
{
  /// <summary>
  /// The screen edge the taskbar is docked at (ScreenHelper.GetTaskBarPosition).
  /// </summary>
  public enum TaskbarPos
  {
    BOTTOM,
    TOP,
    LEFT,
    RIGHT
  }
}
