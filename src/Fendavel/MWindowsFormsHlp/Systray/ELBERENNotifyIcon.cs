namespace MWindowsFormsHlp.Systray
{
  using System;
  using System.Drawing;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;

  /// <summary>
  /// The program's tray icon on a WinForms NotifyIcon: a traffic light (red, yellow, green) for the
  /// internet state, a tooltip, balloon tips, a context menu (open, settings, about, exit) and the
  /// left click.
  /// </summary>
  public class ELBERENNotifyIcon : INotifyIcon, IDisposable
  {
    private readonly NotifyIcon _notifyIcon;
    private Icon _currentIcon;

    public event EventHandler ContextMenuOpenClicked;
    public event EventHandler ContextMenuSettingsClicked;
    public event EventHandler ContextMenuAboutBoxClicked;
    public event EventHandler ContextMenuExitClicked;
    public event EventHandler MouseLeftClick;

    public ELBERENNotifyIcon()
    {
      _notifyIcon = new NotifyIcon();
      _notifyIcon.MouseClick += (sender, e) =>
      {
        if (e.Button == MouseButtons.Left)
          Raise(MouseLeftClick);
      };
      ShowAmpelRedIcon();
      _notifyIcon.Visible = true;
    }

    /// <summary>
    /// The tooltip; the shell shows at most 63 characters, so longer text is cut.
    /// </summary>
    public string Text
    {
      get { return _notifyIcon.Text; }
      set { _notifyIcon.Text = (value != null && value.Length > 63) ? value.Substring(0, 63) : value; }
    }

    /// <summary>
    /// Builds the context menu; the first entry opens the program named title.
    /// </summary>
    public void InitializeContextMenu(string title)
    {
      var menu = new ContextMenuStrip();
      var open = menu.Items.Add(title, null, (s, e) => Raise(ContextMenuOpenClicked));
      open.Font = new Font(open.Font, FontStyle.Bold);
      menu.Items.Add("Settings", null, (s, e) => Raise(ContextMenuSettingsClicked));
      menu.Items.Add("About", null, (s, e) => Raise(ContextMenuAboutBoxClicked));
      menu.Items.Add(new ToolStripSeparator());
      menu.Items.Add("Exit", null, (s, e) => Raise(ContextMenuExitClicked));
      var old = _notifyIcon.ContextMenuStrip;
      _notifyIcon.ContextMenuStrip = menu;
      if (old != null)
        old.Dispose();
    }

    public void ShowAmpelRedIcon()
    {
      SetIcon(Color.Red);
    }

    public void ShowAmpelGelbIcon()
    {
      SetIcon(Color.Gold);
    }

    public void ShowAmpelGruenIcon()
    {
      SetIcon(Color.LimeGreen);
    }

    public void ShowBalloonTip(int timeout, string title, string message, ELBERENToolTipIcon icon)
    {
      _notifyIcon.ShowBalloonTip(timeout, title, message, (ToolTipIcon)icon);
    }

    public Rectangle GetIconRect()
    {
      var id = new NOTIFYICONIDENTIFIER();
      id.cbSize = (uint)Marshal.SizeOf(typeof(NOTIFYICONIDENTIFIER));
      id.hWnd = GetNotifyIconWindow();
      id.uID = (uint)(int)typeof(NotifyIcon).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_notifyIcon);
      RECT rect;
      int hr = Shell_NotifyIconGetRect(ref id, out rect);
      Marshal.ThrowExceptionForHR(hr);
      return Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom);
    }

    public void Dispose()
    {
      _notifyIcon.Visible = false;
      if (_notifyIcon.ContextMenuStrip != null)
        _notifyIcon.ContextMenuStrip.Dispose();
      _notifyIcon.Dispose();
      if (_currentIcon != null)
        _currentIcon.Dispose();
    }

    private void Raise(EventHandler handler)
    {
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    /// <summary>
    /// A traffic-light lamp: a filled circle of the colour on a transparent 16x16 icon.
    /// </summary>
    private void SetIcon(Color color)
    {
      Icon icon;
      using (var bmp = new Bitmap(16, 16))
      {
        using (var g = Graphics.FromImage(bmp))
        using (var brush = new SolidBrush(color))
        {
          g.Clear(Color.Transparent);
          g.FillEllipse(brush, 1, 1, 14, 14);
        }
        IntPtr hIcon = bmp.GetHicon();
        icon = (Icon)Icon.FromHandle(hIcon).Clone();
        DestroyIcon(hIcon);
      }
      _notifyIcon.Icon = icon;
      if (_currentIcon != null)
        _currentIcon.Dispose();
      _currentIcon = icon;
    }

    /// <summary>
    /// The hidden window WinForms registers the icon with.
    /// </summary>
    private IntPtr GetNotifyIconWindow()
    {
      var window = (NativeWindow)typeof(NotifyIcon).GetField("window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_notifyIcon);
      return window.Handle;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct NOTIFYICONIDENTIFIER
    {
      public uint cbSize;
      public IntPtr hWnd;
      public uint uID;
      public Guid guidItem;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;
    }

    [DllImport("shell32.dll")]
    private static extern int Shell_NotifyIconGetRect([In] ref NOTIFYICONIDENTIFIER identifier, out RECT iconLocation);

    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(IntPtr handle);
  }
}
