namespace MWindowsFormsHlp.Systray
{
  using System.Drawing;

  /// <summary>
  /// The tray icon as the notification popup sees it: where it is on the screen.
  /// </summary>
  public interface INotifyIcon
  {
    /// <summary>
    /// The icon's rectangle in screen pixels; throws when the shell cannot tell it.
    /// </summary>
    Rectangle GetIconRect();
  }
}
