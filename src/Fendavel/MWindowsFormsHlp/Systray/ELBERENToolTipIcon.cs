namespace MWindowsFormsHlp.Systray
{
  /// <summary>
  /// The icon of a balloon tip of the tray icon; same values as System.Windows.Forms.ToolTipIcon.
  /// </summary>
  public enum ELBERENToolTipIcon
  {
    None,
    Info,
    Warning,
    Error
  }
}
