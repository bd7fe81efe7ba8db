/*
 * Works out window and notification positions across the monitors reported by the Windows Forms
 * Screen class. The taskbar side is inferred by comparing the taskbar rectangle with the bounds of
 * the first screen it intersects, falling back to the primary screen. Notification placement first
 * computes a pixel position beside the taskbar. GetNotificationSystemPositionDIP then converts
 * that to device-independent units (96 per inch), applies fixed offsets and adds the systray icon
 * centre. The other helpers centre, shift or clamp WPF Rect values against a screen's working
 * area, or convert screen bounds between pixels and DIPs. All members are static and keep no
 * state.
 */
namespace MWindowsFormsHlp
{
  using System;
  using System.Drawing;
  using System.Windows;
  using System.Windows.Forms;

  public class ScreenHelper
  {
    /// <summary>
    /// Result of GetNotificationSystemPositionDIP, with points in DIPs. The setters are internal,
    /// so only this assembly fills it.
    /// </summary>
    public class NotificationSystemPosition
    {
      /// <summary>
      /// Top Left corner of the popup in Screen Pixels.
      /// </summary>
      public PointF TopLeft
      {
        get;
        internal set;
      }

      /// <summary>
      /// The position of the taskbar on the current screen
      /// </summary>
      public TaskbarPos TaskBarPos
      {
        get;
        internal set;
      }

      /// <summary>
      /// The position of the systray icon
      /// </summary>
      public PointF SystrayIconPos
      {
        get;
        internal set;
      }
    }

    /// <summary>
    /// TOP means the taskbar shares the screen's X, Y and width. LEFT means it shares X, Y and
    /// height. RIGHT means it shares Y and height but has a different X. Anything else counts as
    /// BOTTOM. Example: screen 0,0,1920x1080 and taskbar 0,1040,1920x40 have different Y values, so
    /// the result is BOTTOM. TOP is tested first, so a taskbar the size of the whole screen counts
    /// as TOP.
    /// </summary>
    private static TaskbarPos GetTaskBarPosition(ref Rectangle taskbarRect, ref Rectangle screenRect)
    {
      TaskbarPos result = TaskbarPos.BOTTOM;
      if (taskbarRect.X == screenRect.X && taskbarRect.Y == screenRect.Y && taskbarRect.Width == screenRect.Width)
      {
        result = TaskbarPos.TOP;
      }
      else if (taskbarRect.X == screenRect.X && taskbarRect.Y == screenRect.Y && taskbarRect.Height == screenRect.Height)
      {
        result = TaskbarPos.LEFT;
      }
      else if (taskbarRect.X != screenRect.X && taskbarRect.Y == screenRect.Y && taskbarRect.Height == screenRect.Height)
      {
        result = TaskbarPos.RIGHT;
      }
      return result;
    }

    /// <summary>
    /// Chooses the first screen whose bounds intersect the taskbar, or the primary screen if none
    /// do, then applies the same side rules as the private overload.
    /// </summary>
    public static TaskbarPos GetTaskBarPosition(ref Rectangle taskbarRect)
    {
      Screen screen = null;
      foreach (var screenLoop in Screen.AllScreens)
      {
        if (taskbarRect.IntersectsWith(screenLoop.Bounds))
        {
          screen = screenLoop;
          break;
        }
      }

      if (screen == null)
      {
        screen = Screen.PrimaryScreen;
      }

      Rectangle screenRect = screen.Bounds;
      TaskbarPos result = TaskbarPos.BOTTOM;
      if (taskbarRect.X == screenRect.X && taskbarRect.Y == screenRect.Y && taskbarRect.Width == screenRect.Width)
      {
        result = TaskbarPos.TOP;
      }
      else if (taskbarRect.X == screenRect.X && taskbarRect.Y == screenRect.Y && taskbarRect.Height == screenRect.Height)
      {
        result = TaskbarPos.LEFT;
      }
      else if (taskbarRect.X != screenRect.X && taskbarRect.Y == screenRect.Y && taskbarRect.Height == screenRect.Height)
      {
        result = TaskbarPos.RIGHT;
      }
      return result;
    }

    /// <summary>
    /// Writes the top-left pixel position of a notification placed against the taskbar, next to the
    /// far end of the working area. Sizes are truncated to whole pixels. Example for BOTTOM:
    /// working area 0,0,1920x1040, taskbar top 1040 and a 300x200 notification give x = 1620 and y
    /// = 840.
    /// </summary>
    public static void GetNotificationSystemPositionPixels(Rectangle taskbarRect, double notificationWidth, double notificationHeight, ref double xpos, ref double ypos)
    {
      Screen screen = null;
      foreach (Screen screenLoop in Screen.AllScreens)
      {
        if (taskbarRect.IntersectsWith(screenLoop.Bounds))
        {
          screen = screenLoop;
          break;
        }
      }

      if (screen == null)
      {
        screen = Screen.PrimaryScreen;
      }

      Rectangle screenRect = screen.Bounds;

      var taskbarPos = GetTaskBarPosition(ref taskbarRect, ref screenRect);
      if (taskbarPos == TaskbarPos.BOTTOM)
      {
        xpos = screen.WorkingArea.X + screen.WorkingArea.Width - (int)notificationWidth;
        ypos = taskbarRect.Top - (int)notificationHeight;
      }
      else if (taskbarPos == TaskbarPos.TOP)
      {
        // We can decide what to do in this case. This is a bit trickier
        xpos = screen.WorkingArea.X + screen.WorkingArea.Width - (int)notificationWidth;
        // Places the notification just below the taskbar's bottom edge.
        ypos = taskbarRect.Top + taskbarRect.Height;
      }
      else if (taskbarPos == TaskbarPos.LEFT)
      {
        // We can decide what to do in this case. This is a bit trickier
        xpos = taskbarRect.Left + taskbarRect.Width;
        // Places the notification just right of the taskbar, bottom-aligned in the working area.
        ypos = screen.WorkingArea.Y + screen.WorkingArea.Height - (int)notificationHeight;
      }
      else if (taskbarPos == TaskbarPos.RIGHT)
      {
        // We can decide what to do in this case. This is a bit trickier
        xpos = taskbarRect.Left - (int)notificationWidth;
        ypos = screen.WorkingArea.Y + screen.WorkingArea.Height - (int)notificationHeight;
      }
    }
	
    /// <summary>
    /// Calculates the position where the notification composer should appear, near the systray area,
    /// based on the D.P.I.
    /// </summary>
    /// <param name="icon">The systray icon, may be null</param>
    /// <param name="taskbarRect">The taskbar location.</param>
    /// <param name="dpiX">Horizontal D.P.I.</param>
    /// <param name="dpiY">Vertical D.P.I.</param>
    /// <param name="notificationWidth">Notification's width, in DIPs</param>
    /// <param name="notificationHeight">Notification's height, in DIPs</param>
    /// <returns>The position where the notification should appear.</returns>
    public static NotificationSystemPosition GetNotificationSystemPositionDIP(
      MWindowsFormsHlp.Systray.INotifyIcon icon,
      Rectangle taskbarRect, double dpiX, double dpiY, double notificationWidth, double notificationHeight)
    {
      // Converts DIPs to pixels. At 144 dpi a 300 DIP width becomes 450 px.
      double notificationWidthInPixels = notificationWidth * dpiX / 96.0;
      double notificationHeightInPixels = notificationHeight * dpiY / 96.0;

      double xpos = 0.0d;
      double ypos = 0.0d;

      GetNotificationSystemPositionPixels(taskbarRect, notificationWidthInPixels, notificationHeightInPixels,
        ref xpos, ref ypos);
        
      // Selects the screen the same way as GetNotificationSystemPositionPixels, so it yields the
      // same side it used.
      var taskbarPos = GetTaskBarPosition(ref taskbarRect);

      // Assume that the taskbar is 36 pixels high.
      double cHeightOfTaskBar = 36;
      // Both offsets are in DIPs and are applied after the conversion back.
      double cGapBetweenNotifyAndTaskbar = 12;

      // Save the notification position, before modifying it
      double xposSaved = xpos * (96 / dpiX);
      // Converts pixels to DIPs. At 144 dpi, 1620 px becomes 1080 DIP.
      double yposSaved = ypos * (96 / dpiY);

      if (taskbarPos == TaskbarPos.BOTTOM)
      {
        xposSaved = xposSaved - cHeightOfTaskBar;
        // For BOTTOM the point moves 36 left and 24 up (−36 + 12). For example, 1080,560 becomes
        // 1044,536.
        yposSaved = yposSaved - cHeightOfTaskBar + cGapBetweenNotifyAndTaskbar;
      }
      else if (taskbarPos == TaskbarPos.TOP)
      {
        xposSaved = xposSaved - cHeightOfTaskBar;
        yposSaved = yposSaved + cHeightOfTaskBar - cGapBetweenNotifyAndTaskbar;
      }
      else if (taskbarPos == TaskbarPos.LEFT)
      {
        // For LEFT the point moves 24 right (36 − 12) and 36 up.
        xposSaved = xposSaved + cHeightOfTaskBar - cGapBetweenNotifyAndTaskbar;
        yposSaved = yposSaved - cHeightOfTaskBar;
      }
      else if (taskbarPos == TaskbarPos.RIGHT)
      {
        // For RIGHT the point moves 24 left and 36 up.
        xposSaved = xposSaved - cHeightOfTaskBar + cGapBetweenNotifyAndTaskbar;
        yposSaved = yposSaved - cHeightOfTaskBar;
      }

      double xposIconSaved = 0;
      double yposIconSaved = 0;
      // With a null icon, SystrayIconPos stays at (0,0). Otherwise it is the centre of the icon
      // rectangle, scaled to DIPs like TopLeft.
      if (icon != null)
      {
        try
        {
          var iconRectPixels = icon.GetIconRect();
          xposIconSaved = iconRectPixels.X + iconRectPixels.Width / 2;
          yposIconSaved = iconRectPixels.Y + iconRectPixels.Height / 2;

          xposIconSaved *= 96 / dpiX;
          yposIconSaved *= 96 / dpiY;
        }
        catch (Exception)
        {
          // The icon position cannot always be read; the icon position stays at (0,0) then.
        }
      }

      // D.I.P.
      NotificationSystemPosition nsp = new NotificationSystemPosition()
      {
        TopLeft = new PointF((float)xposSaved, (float)yposSaved),
        TaskBarPos = taskbarPos,
        SystrayIconPos = new PointF((float)xposIconSaved, (float)yposIconSaved)
      };

      return nsp;
    }

    /// <summary>
    /// Uses only the primary working area's width and height, not its X/Y, so the result is
    /// relative to the screen origin.
    /// </summary>
    public static void GetPopupScreenPosition(double popupwidth, double popupheight, ref int xpos, ref int ypos)
    {
      xpos = Screen.PrimaryScreen.WorkingArea.Width - (int)popupwidth;
      ypos = Screen.PrimaryScreen.WorkingArea.Height - (int)popupheight;
    }

    /// <summary>
    /// Returns false with the rect unchanged when it fits, after truncation to ints, inside the
    /// primary working area. Otherwise it returns true with the rect centred in a WorkArea-sized
    /// area starting at (0,0). Height is capped at the area height, and width is kept between
    /// minWidth and the area width.
    /// </summary>
    public static bool GetCenteredRectOnPrimaryScreen(Rect rect, double minWidth, out Rect rectNewPos)
    {
      bool ret = false;
      rectNewPos = rect;

      Rectangle rectVal = new Rectangle((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);

      if (Screen.PrimaryScreen.WorkingArea.Contains(rectVal))
      {
        return ret;
      }

      ret = true;

      double cScreenHeight = SystemParameters.WorkArea.Height;
      double cScreenWidth = SystemParameters.WorkArea.Width;

      double height = Math.Min(rectVal.Height, cScreenHeight);
      // Example: area 1920x1040, rect 2000x500 and minWidth 800 give width 1920, X 0, height 500
      // and Y 270.
      double width = Math.Max(Math.Min(rectVal.Width, cScreenWidth), minWidth);
      rectNewPos.X = (cScreenWidth - width) / 2;
      // minWidth can exceed the area width, which would make X negative. Y needs no clamp because
      // height never exceeds the area height.
      rectNewPos.X = rectNewPos.X < 0 ? 0 : rectNewPos.X;
      rectNewPos.Y = (cScreenHeight - height) / 2;
      rectNewPos.Height = height;
      rectNewPos.Width = width;

      return ret;
    }

    /// <summary>
    /// Returns true, if the topleft point of the window position is located on the screen.
    /// </summary>
    public static bool IsTopLeftOnScreen(int top, int left)
    {
      // Tests working areas, so a point lying on a taskbar counts as off-screen.
      foreach (Screen screen in Screen.AllScreens)
      {
        System.Drawing.Point topLeft = new System.Drawing.Point(left, top);
        if (screen.WorkingArea.Contains(topLeft))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns false when the rect already fits in the working area of its screen. Otherwise it
    /// returns true and moves the rect inside that area without resizing it. Example: area
    /// 0,0,1920x1040 and rect 1800,100,300x200 give a right edge of 2100, so left becomes 1620.
    /// </summary>
    public static bool IsRectOutOfScreen(Rect rect, out Rect rectNewPos)
    {
      rectNewPos = rect;

      Rectangle rectVal = new Rectangle((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);

      Screen screen = Screen.FromRectangle(rectVal);
      if (screen.WorkingArea.Contains(rectVal))
      {
        return false;
      }

      int top = rectVal.Top;
      int left = rectVal.Left;
      int right = rectVal.Left + rectVal.Width;
      int bottom = rectVal.Top + rectVal.Height;

      // The left edge wins over the right and the top over the bottom, so a rect larger than the
      // area is aligned to its left or top.
      if (rectVal.Left < screen.WorkingArea.X)
      {
        left = screen.WorkingArea.X;
      }
      else if (right > (screen.WorkingArea.Width + screen.WorkingArea.X))
      {
        left = screen.WorkingArea.Width + screen.WorkingArea.X - rectVal.Width;
      }

      if (rectVal.Top < screen.WorkingArea.Y)
      {
        top = screen.WorkingArea.Y;
      }
      else if (bottom > (screen.WorkingArea.Height + screen.WorkingArea.Y))
      {
        top = screen.WorkingArea.Height + screen.WorkingArea.Y - rectVal.Height;
      }

      rectNewPos = new Rect(left, top, rectVal.Width, rectVal.Height);

      return true;
    }

    /// <summary>
    /// Keeps the size and places the rect at the top right of its screen's working area, inset by
    /// xOffset from the right and yOffset from the top. Example: area 0,0,1920x1040, width 300,
    /// xOffset 10 and yOffset 20 give 1610,20.
    /// </summary>
    public static bool GetInitialPositionForMiniNM(Rect rectCurrent, out Rect rectNewPos, double xOffset, double yOffset)
    {
      bool ret = false;
      rectNewPos = rectCurrent;

      Rectangle rectVal = new Rectangle((int)rectCurrent.Left, (int)rectCurrent.Top, (int)rectCurrent.Width, (int)rectCurrent.Height);

      Screen screen = Screen.FromRectangle(rectVal);
      if (screen != null)
      {
        rectNewPos = new Rect(screen.WorkingArea.X + (screen.WorkingArea.Width - rectVal.Width) - xOffset, screen.WorkingArea.Top + yOffset, rectVal.Width, rectVal.Height);
        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Moves the rect to the working area's top or left edge when it is too tall or wide, or lies
    /// above or left of the area. It then caps the size to the area. Overflow past the right or
    /// bottom edge is not shifted back.
    /// </summary>
    public static bool GetNewPositionForWindow(Rect rectCurrent, out Rect rectNewPos)
    {
      bool ret = false;
      rectNewPos = rectCurrent;

      Screen screen = Screen.FromRectangle(new Rectangle((int)rectCurrent.Left, (int)rectCurrent.Top, (int)rectCurrent.Width, (int)rectCurrent.Height));
      if (screen != null)
      {
        double x = rectCurrent.Left;
        double y = rectCurrent.Top;

        if (rectCurrent.Height >= screen.WorkingArea.Height || y < screen.WorkingArea.Top)
        {
          y = screen.WorkingArea.Top;
        }
        if (rectCurrent.Width >= screen.WorkingArea.Width || x < screen.WorkingArea.Left)
        {
          x = screen.WorkingArea.Left;
        }

        rectNewPos = new Rect(x, y, rectCurrent.Width, rectCurrent.Height);

        double newWidth = rectNewPos.Width;
        double newHeight = rectNewPos.Height;

        if (rectNewPos.Width > screen.WorkingArea.Width)
        {
          newWidth = screen.WorkingArea.Width;
        }
        if (rectNewPos.Height > screen.WorkingArea.Height)
        {
          newHeight = screen.WorkingArea.Height;
        }

        rectNewPos = new Rect(x, y, newWidth, newHeight);

        ret = true;
      }

      return ret;
    }

    /// <summary>
    /// Converts the DIP rect to pixels only to choose the screen, then returns that screen's full
    /// bounds, not its working area, in pixels. At 144 dpi a 100 DIP width becomes 150 px.
    /// </summary>
    public static void GetNearestScreen(Rect rectWindowDIP, double dpiX, double dpiY, out Rect rectScreenPixels)
    {
      Screen screen = Screen.FromRectangle(new Rectangle((int)(rectWindowDIP.Left * dpiX / 96), (int)(rectWindowDIP.Top * dpiY / 96), (int)(rectWindowDIP.Width * dpiX / 96), (int)(rectWindowDIP.Height * dpiY / 96)));
      Rectangle screenBounds = screen.Bounds;
      rectScreenPixels = new Rect(screenBounds.X, screenBounds.Y, screenBounds.Width, screenBounds.Height);
    }

    /// <summary>
    /// Same screen choice as GetNearestScreen, with its pixel bounds scaled back to DIPs by 96/dpi.
    /// </summary>
    public static void GetNearestScreenDIP(Rect rectWindowDIP, double dpiX, double dpiY, out Rect rectScreenDIP)
    {
      GetNearestScreen(rectWindowDIP, dpiX, dpiY, out rectScreenDIP);
      rectScreenDIP.X = rectScreenDIP.X * (96 / dpiX);
      rectScreenDIP.Y = rectScreenDIP.Y * (96 / dpiY);
      rectScreenDIP.Width = rectScreenDIP.Width * (96 / dpiX);
      rectScreenDIP.Height = rectScreenDIP.Height * (96 / dpiY);
    }

    /// <summary>
    /// Takes the union of all screen bounds. The extremes start at 0, so the union always includes
    /// the origin. Example: screens 0,0,1920x1080 and −1280,0,1280x1024 give left −1280, width 3200
    /// and height 1080 in pixels, which are then scaled to DIPs.
    /// </summary>
    public static void GetFullScreenValues(double dpiX, double dpiY, out double topDip, out double leftDip, out double widthDip, out double heightDip)
    {
      double retTopPixels = 0;
      double retLeftPixels = 0;
      double retBottomPixels = 0;
      double retRightPixels = 0;
      foreach (Screen screen in Screen.AllScreens)
      {
        if (screen.Bounds.Top < retTopPixels)
        {
          retTopPixels = screen.Bounds.Top;
        }
        if (screen.Bounds.Left < retLeftPixels)
        {
          retLeftPixels = screen.Bounds.Left;
        }
        if (screen.Bounds.Bottom > retBottomPixels)
        {
          retBottomPixels = screen.Bounds.Bottom;
        }
        if (screen.Bounds.Right > retRightPixels)
        {
          retRightPixels = screen.Bounds.Right;
        }
      }

      double retHeightPixels = retBottomPixels - retTopPixels; 
      double retWidthPixels = retRightPixels - retLeftPixels;

      topDip = retTopPixels * (96 / dpiX);
      leftDip = retLeftPixels * (96 / dpiY);
      heightDip = retHeightPixels * (96 / dpiY);
      widthDip = retWidthPixels * (96 / dpiX);
    }
  }
}
